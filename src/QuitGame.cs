using UnityEngine;
using UnityEngine.UI;

public class QuitGame : MonoBehaviour
{
    Button quitButton;
    // Start is called before the first frame update
    void Start()
    {
        quitButton = GetComponent<Button>();
        quitButton.onClick.AddListener(() =>
        {
            ClickExit();
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void ClickExit()
    {
        Application.Quit();
    }
}
