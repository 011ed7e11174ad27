/*
 * When the continue button is pressed, this reads the level number from the scene name and maps it
 * to an enemy count. Spawna then scales health and attack with the level and instantiates and
 * places each enemy. Every tenth level gets a single boss, and each unjustified absence beyond the
 * base count adds a stronger enemy.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnNemici : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabNemico;
    [SerializeField]
    private GameObject prefabBoss;
    
    [SerializeField]
    private Button buttonProsegui;
    [SerializeField]
    private GameObject protagonista;

    private Transform tranNemico;
    private Transform tranBoss;

    private void Awake()  {
        // Buttons Task
        buttonProsegui.onClick.AddListener(() => {
            TaskProsegui();
        });
        protagonista.SetActive(false);
    }

    private void Spawna(int livelloScena, int numeroNemici)   {

        int VITA = 1000;
        int ATTACCO = 300;

        // Each level above 1 adds 40%, truncated at each step. At level 3, health goes 1000, 1400,
        // 1960 and attack goes 300, 420, 588.
        for (int i=0; i<livelloScena-1; i++) {

            // Calcoliamo la formula per le vite e la forza
            VITA += (int)(VITA*0.4);
            ATTACCO += (int)(ATTACCO*0.4);
        }
        for (int i = 0; i < numeroNemici; i++)  {
            
            GameObject nemico = Instantiate(prefabNemico);

            nemico.name = "Nemico_" + i;
            // Caso boss
            if (livelloScena%10 == 0)  {
                nemico.GetComponent<SpriteRenderer>().sprite = prefabBoss.GetComponent<SpriteRenderer>().sprite;
                nemico.GetComponent<StatisticheNemico>().VitaAttacco(VITA*numeroNemici, ATTACCO*numeroNemici);
                break;
            }
            // Caso nemici normali
            tranNemico = nemico.transform;
            nemico.GetComponent<StatisticheNemico>().VitaAttacco(VITA, ATTACCO);
            // GameObject.Find returns only active objects, so without an active spawnNemici the
            // enemy is placed at the origin.
            if (GameObject.Find("spawnNemici"))  {
                Transform spawnNemici = GameObject.Find("spawnNemici").transform;
                tranNemico.position = spawnNemici.position;
            }
            else  {
                tranNemico.position = new Vector2(0,0);
            }

        }
        // In base al numero di assenze dal registro si spawnano nemici aggiuntivi
        int assenze = InfoProtagonista.AssenzeIngiustificate;
        int VITA2 = VITA;
        int ATTACCO2 = ATTACCO;
        // Each absence above the base count adds one enemy, and each compounds another 40%. For
        // example, with 2 enemies and 4 absences, Nemico_2 and Nemico_3 get about 1.4 and 1.96
        // times the level stats; with absences at or below the count, none is added.
        for (int i=numeroNemici; i<assenze; i++)   {
            VITA2 += (int)(VITA2*0.4);
            ATTACCO2 += (int)(ATTACCO2*0.4);

            GameObject nemico = Instantiate(prefabNemico);
            nemico.name = "Nemico_" + i;

            tranNemico = nemico.transform;
            nemico.GetComponent<StatisticheNemico>().VitaAttacco(VITA2, ATTACCO2);
            if (GameObject.Find("spawnNemici"))  {
                Transform spawnNemici = GameObject.Find("spawnNemici").transform;
                tranNemico.position = spawnNemici.position;
            }
            else  {
                tranNemico.position = new Vector2(0,0);
            }
        }

    }

    private void TaskProsegui()  {

        protagonista.SetActive(true);

        string scena = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        // Everything from the ninth character of the scene name on must parse as an integer;
        // otherwise int.Parse throws, after the protagonist was already activated.
        int livelloScena = int.Parse(scena.Substring(8)); // Dal nome della scena troviamo il livello corrente
        Debug.Log("Livello " + livelloScena);
        
        // Livello 1-3 un nemico comunque potenzialmente fortissimo
        if (livelloScena <= 3)  {
            Spawna(livelloScena, 1);
        }
        else if (livelloScena <= 5)  {
            Spawna(livelloScena, 2);
        }
        else if (livelloScena < 10)  {
            Spawna(livelloScena, 3);
        }
        else if (livelloScena == 10)  {
            Spawna(livelloScena, 1);
        }
        else if (livelloScena <= 15)  {
            Spawna(livelloScena, 4);
        }
        else if (livelloScena < 20)  {
            Spawna(livelloScena, 5);
        }
        else if (livelloScena == 20)  {
            Spawna(livelloScena, 1);
        }
        else if (livelloScena <= 24)  {
            Spawna(livelloScena, 6);
        }
        else if (livelloScena <= 27)  {
            Spawna(livelloScena, 7);
        }
        else if (livelloScena < 30)  {
            Spawna(livelloScena, 8);
        }
        else if (livelloScena == 30)  {
            Spawna(livelloScena, 1);
        }
    }
}
