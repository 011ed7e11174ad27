using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loadSceneTutorial : MonoBehaviour {

    [SerializeField] Button gioca;
    [SerializeField] GameObject caricamento;
    [SerializeField] GameObject disattiva;

    // Start is called before the first frame update
    void Start() {
        caricamento.SetActive(false);

        gioca.onClick.AddListener(() => {
            TaskGioca();
        });
    }

    // Update is called once per frame
    void Update() {
        
    }

    private void TaskGioca() {
        caricamento.SetActive(true);
        disattiva.SetActive(false);

        SceneManager.LoadScene("0-Cortile");
    }
}
