/*
 * When the button is clicked, this loads a configured scene and shows the protagonist prefab's
 * canvas and renderer. It also disables a child canvas named MenuOpzioni.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour {
    [SerializeField]
    private string newLevel;
    [SerializeField]
    private Button startButton;
    [SerializeField]
    private GameObject prefabProtagonista;

    Button button1 = null;
    
    // Start is called before the first frame update
    void Start()  {
        // Both fields get the same Button, so one click runs both listeners, TaskOnClick first.
        // The scene load waits for a later frame, so TaskScena still runs.
        startButton = GetComponent<Button>();
        button1 = GetComponent<Button>();
        
        startButton.onClick.AddListener(() => {
            TaskOnClick();
        });
        
        button1.onClick.AddListener(() => {
            TaskScena();
        });
    }

    // Update is called once per frame
    void Update()  {
        
    }
    private void TaskOnClick()  {
        SceneManager.LoadScene(newLevel);        
    }
    private void TaskScena()  {

        Opzioni opzioni = GetComponentInChildren<Opzioni>();
        
        prefabProtagonista.GetComponentInChildren<Canvas>().enabled = true;
        prefabProtagonista.GetComponent<Renderer>().enabled = true;
        
        Canvas Opzioni = null;
        Canvas[] Canvas = GetComponentsInChildren<Canvas>();
        // If several child canvases are named MenuOpzioni, the last one found is disabled. At
        // least one must exist, because Opzioni is dereferenced below.
        for (int i=0; i<Canvas.Length; i++)  {
            if (Canvas[i].name == "MenuOpzioni")  {
                Opzioni = Canvas[i];
            }
        }
        Debug.Log(Opzioni.name);
        Opzioni.enabled = false;


    }
}
