using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScenaPrecedente : MonoBehaviour
{
    [SerializeField]
    Button startButton;

    // Start is called before the first frame update
    void Start()
    {
        startButton = GetComponent<Button>();
        startButton.onClick.AddListener(() =>
        {
            TaskScena();
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void TaskScena()  {
        Debug.Log("PIPPO");
    }
}
