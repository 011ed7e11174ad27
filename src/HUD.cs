/*
 * Shows the player's level, life, experience and points to the next level, rebuilt every frame
 * from InfoProtagonista's static values, and opens the options menu when its button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    [SerializeField]
    private Button buttonOpzioni;
    [SerializeField]
    private GameObject MenuOpzioni;
    [SerializeField]
    private Text textStatistiche;


    // Use this for initialization
    void Start()
    {
        buttonOpzioni.onClick.AddListener(() =>
        {
            TaskOpzioni();
        }
        );
    }

    // Update is called once per frame
    void Update()
    {
        // The first line assigns rather than appends, so the text is rebuilt from scratch each
        // frame, for example "Livello: 2\nVita: 80\n...".
        textStatistiche.text = "Livello: " + InfoProtagonista.LivelloGiocatore.ToString() + "\n";
        textStatistiche.text = textStatistiche.text + "Vita: " + InfoProtagonista.Vita.ToString() + "\n";
        textStatistiche.text = textStatistiche.text + "Exp: " + InfoProtagonista.PuntiEsperienza.ToString() + "\n";
        textStatistiche.text = textStatistiche.text + "NextLvl: " + InfoProtagonista.PuntiProssimoLivello.ToString() + "\n";
    }

    private void TaskOpzioni()
    {
        MenuOpzioni.SetActive(true);
    }
}
