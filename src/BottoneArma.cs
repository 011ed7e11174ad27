/*
 * Switches between the weapon menu and the game UI. Start hides both the weapon menu and the
 * options menu. The weapon button opens the weapon menu and closes options, and the return button
 * closes the weapon menu and shows the UI object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottoneArma : MonoBehaviour
{

    [SerializeField]
    private Button buttonArma;
    [SerializeField]
    private Button TornaAlGioco;
    [SerializeField]
    private GameObject MenuArma;
    [SerializeField]
    private GameObject menuOpzioni;
    [SerializeField]
    private GameObject UI;

    // Use this for initialization
    void Start()
    {
        MenuArma.SetActive(false);
        menuOpzioni.SetActive(false);


        buttonArma.onClick.AddListener(() =>
        {
            TaskOnClick();
        }
        );

        TornaAlGioco.onClick.AddListener(() =>
        {
            TaskOnClickGioco();
        }
        );

    }// Fine Start

    // Update is called once per frame
    void Update()
    {
    }

    private void TaskOnClick()
    {
        MenuArma.SetActive(true);
        menuOpzioni.SetActive(false);
    }
    private void TaskOnClickGioco()
    {
        MenuArma.SetActive(false);
        // UI is only ever activated in this class; nothing here hides it.
        UI.SetActive(true);
    }
}
