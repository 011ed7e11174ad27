/*
 * Shows the dialogue panel when the scene starts and hides it when the continue button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialogo : MonoBehaviour
{
    [SerializeField] Button Prosegui;
    [SerializeField] GameObject dialogo;

    void Start()
    {
        dialogo.SetActive(true);

        Prosegui.onClick.AddListener(() => { TaskProsegui(); });
    }

    void Update()
    {
        
    }

    private void TaskProsegui()
    {
        dialogo.SetActive(false);
    }
}
