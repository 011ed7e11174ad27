using System;
using UnityEngine;
using UnityEngine.UI;

public class AndroidQuitButton : MonoBehaviour
{
    [SerializeField]
    Button quitButton;

    // Start is called before the first frame update
    void Start()
    {
        
        quitButton = GetComponent<Button>();

        try {
            quitButton.onClick.AddListener(() =>
            {
                TaskOnClick();
            });
        }
        catch (Exception ex) {
            Debug.Log(ex);
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
    private void TaskOnClick()  {
        Debug.Log("YEs");
        Application.Quit();
    }
}
