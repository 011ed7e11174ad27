/*
 * Switches the in-game screens: the gameplay UI, the options menu, the protagonist info, the
 * skills menu and the weapons menu. Start shows only the UI and wires each button to a handler
 * that hides some panels and shows one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Opzioni : MonoBehaviour
{
    /// <summary>
    /// Bottoni all'interno del gioco
    /// </summary>
    [SerializeField]
    private Button buttonInfoPlayer, buttonMenuTornaAlGioco, buttonInfoTornaAlGioco, buttonEsci, buttonAbilita, buttonTornaAlGiocoAbilita, BottoneArma, buttonTornaAlGiocoArmi; //nel menu pause

    [SerializeField]
    private GameObject UI, menuOpzioni, infoProtagonista, menuAbilita, menuArmi;

    [SerializeField]
    private string scenaMenuPrincipale;
    void Start()
    {
        UI.SetActive(true);
        menuOpzioni.SetActive(false);
        infoProtagonista.SetActive(false);
        menuAbilita.SetActive(false);
        menuArmi.SetActive(false);
        // The inspector value is replaced by the Button on this same object, and the exit handler
        // is attached to that Button.
        buttonEsci = GetComponent<Button>();
        if (BottoneArma == null)
            BottoneArma = GetComponentInChildren<Button>();

        // Registration runs in order inside one try, so a null button stops the wiring of every
        // button after it; the exception is only logged.
        try{
            buttonInfoPlayer.onClick.AddListener(()=>
        {
            TaskInfo();
        });
        buttonAbilita.onClick.AddListener(() =>
        {
            TaskAbilita();
        });

        buttonMenuTornaAlGioco.onClick.AddListener(()=>
        {
            TaskTornaAlGioco();
        });
        buttonInfoTornaAlGioco.onClick.AddListener(()=>
        {
            TaskTornaAlGioco();
        });

        buttonTornaAlGiocoAbilita.onClick.AddListener(()=>
        {
            TaskTornaAlGiocoAbilita();
        });

        buttonEsci.onClick.AddListener(()=>
        {
            TaskExit();
        });
        BottoneArma.onClick.AddListener(()=>
        {
            TaskArma();
        });
        buttonTornaAlGiocoArmi.onClick.AddListener(()=>
        {
                TaskTornaAlGiocoArmi();
        });
        }catch(System.Exception ex)
        {
            Debug.Log(ex);
        }
    }

    /// <summary>
    /// Returns to play from the options, info or weapons screens; menuAbilita is left as it is and
    /// is handled by TaskTornaAlGiocoAbilita.
    /// </summary>
    private void TaskTornaAlGioco(){
        menuOpzioni.SetActive(false);
        infoProtagonista.SetActive(false);
        menuArmi.SetActive(false);
        UI.SetActive(true);
    } 

    private void TaskExit(){
        // Application.Quit has no effect when running in the Editor.
        Application.Quit();
    }
    private void TaskInfo(){
        menuOpzioni.SetActive(false);
        UI.SetActive(false);
        menuAbilita.SetActive(false);
        menuArmi.SetActive(false);
        infoProtagonista.SetActive(true);
    }
    private void TaskAbilita(){
        menuOpzioni.SetActive(false);
        infoProtagonista.SetActive(false);
        UI.SetActive(false);
        menuAbilita.SetActive(true);
    }

    private void TaskTornaAlGiocoAbilita()
    {
        menuOpzioni.SetActive(false);
        infoProtagonista.SetActive(false);
        menuAbilita.SetActive(false);
        UI.SetActive(true);
    }

    private void TaskArma()
    {
        Debug.Log("dovrebbe armi");
        // Only the options menu is swapped for the weapons menu; UI keeps its current state.
        menuOpzioni.SetActive(false);
        menuArmi.SetActive(true);
    }

    private void TaskTornaAlGiocoArmi()
    {
        menuArmi.SetActive(false);
        menuOpzioni.SetActive(false);
        UI.SetActive(true);
    }
}
