/*
 * Loads another scene when the Player enters this trigger, acting on the trigger's own name. An
 * end-of-level trigger records progress and uploads the score, a level portal opens only once the
 * previous level is done, and any other name loads directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScene : MonoBehaviour
{
    [SerializeField]
    private string newLevel;

    [SerializeField]
    private GameObject caricamento;

    void Awake()  {
        caricamento.SetActive(false);
    }

    void Start()  {
        // The portal's level number is everything from the fifteenth character of its name on, and
        // it must parse as an integer. A portal for level N is unlocked when LivelloMaggiore is at
        // least N-1. For example, with LivelloMaggiore 2 the level 3 portal works and the level 4
        // portal is hidden.
        if (gameObject.name.Contains("PortaleLivello"))  {
            string portaleFine = gameObject.name;
            int livelloUno = int.Parse(portaleFine.Substring(14));
            if (InfoProtagonista.LivelloMaggiore < livelloUno-1)  {
                Debug.Log("Livello " + livelloUno + " disattivato");
                // Only the tilemap renderer is disabled, so the portal is invisible, but entering
                // it still runs the same unlock check.
                GetComponent<UnityEngine.Tilemaps.TilemapRenderer>().enabled = false;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collider)  {
        if (collider.CompareTag("Player")) {
            
            // FineLivello
            if (gameObject.name == "FineLivello")  {
                Debug.Log("Fine Livello");
                string scena = SceneManager.GetActiveScene().name;
                int livelloScena = int.Parse(scena.Substring(8)); // Dal nome della scena troviamo il livello corrente
                InfoProtagonista.IncrementaLivelloMaggiore(livelloScena);
                
                // Carica il punteggio su classifica ed esegui la scena successiva e attiva scena cartello iniziale
                Classifica.CaricaPunteggio(InfoProtagonista.Nome, InfoProtagonista.PuntiEsperienza, InfoProtagonista.NomeScuola);
                caricamento.SetActive(true);
                SceneManager.LoadScene(newLevel);
            }
            else if (gameObject.name.Contains("PortaleLivello"))  {

                string livelloStr = gameObject.name;
                int livelloArrivo = int.Parse(livelloStr.Substring(14));

                if (InfoProtagonista.LivelloMaggiore >= livelloArrivo-1)  {
                    caricamento.SetActive(true);
                    SceneManager.LoadScene(newLevel);
                }
                else
                    Debug.Log("Fai prima i livelli precedenti! Hai fatto il livello: " + InfoProtagonista.LivelloMaggiore);
            }
            // Tutorial
            else  {
                caricamento.SetActive(true);
                SceneManager.LoadScene(newLevel);
            }
        }
    }
}
