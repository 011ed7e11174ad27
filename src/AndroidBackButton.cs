using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AndroidBackButton : MonoBehaviour
{
    [SerializeField]
    private string newLevel;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Update()  {
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))  {    //Check if Back was pressed
            SceneManager.LoadScene(newLevel);
        }
    }
}
