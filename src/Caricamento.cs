/*
 * Runs the start screen's two buttons. At start the sign is shown and the loading panel hidden.
 * Either button swaps the two panels and loads a scene by fixed name, the game or the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Caricamento : MonoBehaviour  {

    [SerializeField]
    private Button bottoneIniziaGioco;
    [SerializeField]
    private Button bottoneTutorial;

    [SerializeField]
    private GameObject caricamento;
    [SerializeField]
    private GameObject cartelloIniziale;

    // Start is called before the first frame update
    void Start()  {

        cartelloIniziale.SetActive(true);
        caricamento.SetActive(false);

        bottoneIniziaGioco.onClick.AddListener(() => {
            TaskIniziaGioco();
        });
        bottoneTutorial.onClick.AddListener(() => {
            TaskIniziaTutorial();
        });
    }

    // Update is called once per frame
    void Update()  {
    }

    // Bottone Inizia Gioco
    private void TaskIniziaGioco()  {
        // The panels swap before LoadScene, which takes effect on a later frame, so the loading
        // panel is visible while the scene switches.
        caricamento.SetActive(true);
        cartelloIniziale.SetActive(false);
        SceneManager.LoadScene("0-Cortile");
    }

    // Bottone Tutorial
    private void TaskIniziaTutorial()  {
        caricamento.SetActive(true);
        cartelloIniziale.SetActive(false);
        SceneManager.LoadScene("Tutorial");
    }
}
