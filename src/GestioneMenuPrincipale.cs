/*
 * Runs the main menu, switching between the menu, login, credits and leaderboard panels by
 * toggling their active state. The player logs in through one of two school registries chosen in a
 * dropdown. Awake sets the name label, or hides logout and leaderboard when no login is saved;
 * Start then wires every button and shows only the menu. Playing either opens the login panel or,
 * with a configured login, loads the play scene. A successful login loads the start scene, while
 * web errors appear in the error text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net;
using UnityEngine.SceneManagement;

// Script di gestione del menù principale:
// - Possibilità di inserire un nuovo nome utente o modificare dalla pagina delle opzioni
// - Visualizzazione a video del nome utente attuale
// - Possibilità di chiudere l'applicazione

public class GestioneMenuPrincipale : MonoBehaviour  {

    /// <summary>
    /// These are the login form fields; the school code field is shown only for the first registry
    /// option.
    /// </summary>
    [SerializeField]
    private InputField codiceScuola;
    [SerializeField]
    private InputField nomeUtente;
    [SerializeField]
    private InputField password;
    [SerializeField]
    private Text textErrore;

    [SerializeField]
    private Text textNomeUtente; 
    [SerializeField]
    private Button buttonLogOut;
    [SerializeField]
    private Button buttonGioca;
    [SerializeField]
    private string scenaGioca;
    [SerializeField]
    private Button buttonCrediti;
    [SerializeField]
    private Button buttonEsci;

    [SerializeField]
    private GameObject Login;
    [SerializeField]
    private GameObject menuPrincipale;

    [SerializeField]
    private Button buttonConferma;
    [SerializeField]
    private Button buttonTornaIndietro;
    [SerializeField]
    private string scenaInizio;
    [SerializeField]
    private Dropdown dropdownRegistri;

    [SerializeField]
    private GameObject crediti;
    [SerializeField]
    private Button creditiTornaIndietro;

    [SerializeField]
    private GameObject Caricamento;
    [SerializeField]
    private GameObject SfondoPrincipale;

    [SerializeField]
    private GameObject canvasClassifica;
    [SerializeField]
    private Button buttonClassifica;
    [SerializeField]
    private Button buttonEsciClassifica;



    /// <summary>
    /// Awake runs before Start, so the label and button visibility are settled before the panels
    /// are initialized.
    /// </summary>
    void Awake()  {

        if (GiocatoreDalLogin.RecuperaSalvataggio()) {                            // Se ha già effettuato l'accesso
            textNomeUtente.text = GiocatoreDalLogin.Nome();                       // sostituisco il nome
        }
        else {                                                                    // Se non ha mai effettuato l'accesso
            buttonLogOut.gameObject.SetActive(false);                             // impedisce la visualizzazione del pulsante logout
            buttonClassifica.gameObject.SetActive(false);                         // e della classifica
        }
    }

    // Start is called before the first frame update
    void Start()  {

        GiocatoreDalLogin.AssenzeIngiustificate();
        SfondoPrincipale.SetActive(true);

        // SE SI CLICCA CAMBIO
        dropdownRegistri.onValueChanged.AddListener(delegate (int registro)
        {
            TaskCambioRegistro(registro);
        });

        // ASSEGNA AI BUTTON TASKS DIVERSI
        buttonLogOut.onClick.AddListener(() => {
            TaskLogOut();
        });
        buttonCrediti.onClick.AddListener(() => {
            TaskCrediti();
        });
        buttonEsci.onClick.AddListener(() => {
            TaskEsci();
        });
        buttonGioca.onClick.AddListener(() => {
            TaskGioca();
        });
        buttonConferma.onClick.AddListener(() => {
            TaskConferma();
        });
        buttonTornaIndietro.onClick.AddListener(() => {
            TaskTornaIndietro();
        });
        creditiTornaIndietro.onClick.AddListener(() => {
            TaskCreditiTornaIndietro();
        });
        buttonClassifica.onClick.AddListener(() => {
            TaskClassifica();
        });
        buttonEsciClassifica.onClick.AddListener(() => {
            TaskEsciClassifica();
        });


        // INIZIALIZZA I CANVAS/PREFAB
        menuPrincipale.SetActive(true);
        // Initially only the main menu panel is active; the navigation methods below move between
        // panels by activating one and deactivating the others.
        Login.SetActive(false);
        crediti.SetActive(false);
        Caricamento.SetActive(false);
        canvasClassifica.SetActive(false);
        
    }

    // Permette di distaccare il proprio utente dal proprio ID attuale
    private void TaskLogOut()  {

        GiocatoreDalLogin.CancellaSalvataggio();                     // Cancella il salvataggio del giocatore
        textNomeUtente.text = "Accesso non eseguito";
        // These are the same two buttons Awake hides when no login is saved, so the menu returns
        // to its logged-out state.
        buttonLogOut.gameObject.SetActive(false);
        buttonClassifica.gameObject.SetActive(false);
    }

    // Pulsante di visualizzazione dei crediti
    private void TaskCrediti()  {
        menuPrincipale.SetActive(false);
        crediti.SetActive(true);
        Login.SetActive(false);
    }

    // Permette l'interruzione dell'applicazione
    private void TaskEsci()   {
        Application.Quit();
    }

    // Permette l'accesso alla seconda scena dell'applicazione
    private void TaskGioca()  {

        // Se non è presente il login
        if (GiocatoreDalLogin.Configurato() == false) {
            // Without a configured login, the play button opens the login form instead of starting
            // the game.
            menuPrincipale.SetActive(false);
            crediti.SetActive(false);
            Login.SetActive(true); 
        }
        else {                                          // Se il login è presente
            // LoadScene takes effect on a later frame, so the lines after it still run and the
            // loading panel shows until the new scene replaces this one.
            SceneManager.LoadScene(scenaGioca);         // entra in gioco 
            menuPrincipale.SetActive(false);
            SfondoPrincipale.SetActive(false);
            Caricamento.SetActive(true);
        }
    }

    /// <summary>
    /// Adapts the login form to the dropdown index: index 0 needs a school code and a username,
    /// index 1 only an e-mail. Any other index leaves the form unchanged.
    /// </summary>
    private void TaskCambioRegistro(int registro)  {
        if (registro == 0)  { // ARGO
            codiceScuola.gameObject.SetActive(true);
            nomeUtente.placeholder.GetComponent<Text>().text = "Username";
        }
        if (registro == 1)  { // Spaggiari
            codiceScuola.gameObject.SetActive(false);
            nomeUtente.placeholder.GetComponent<Text>().text = "E-mail";
        }
    }

    // Task del bottone conferma behaviour
    private void TaskConferma()  {

        // If either registration line throws a WebException, the LoadScene call below is skipped
        // and the form stays open with an error message. Other exception types are not caught
        // here.
        try
        {
            if (dropdownRegistri.value == 0)
            {
                GiocatoreDalLogin.UtenteArgo(new UtenteArgo(codiceScuola.text, nomeUtente.text, password.text, false));
            }

            if (dropdownRegistri.value == 1)
            {
                GiocatoreDalLogin.UtenteSpaggiari(new UtenteSpaggiari(nomeUtente.text, password.text, false));
            }
            SceneManager.LoadScene(scenaInizio);
        }
        catch (WebException ex)
        {
            // ProtocolError means the server answered with an error status, reported as wrong
            // credentials. Any other status, such as a failed connection or a timeout, is reported
            // as the site being unreachable.
            if (ex.Status == WebExceptionStatus.ProtocolError) 
            {
                textErrore.text = "Credenziali errate!";
            }
            else
            {
                textErrore.text = "Impossibile connettersi al sito!";
            }
        }
    }

    // Per uscire dal login
    private void TaskTornaIndietro()  {
        menuPrincipale.SetActive(true);
        Login.SetActive(false);
        crediti.SetActive(false);
    }

    private void TaskCreditiTornaIndietro()  {
        menuPrincipale.SetActive(true);
        crediti.SetActive(false);
        Login.SetActive(false);

    }

    /// <summary>
    /// Opens the leaderboard over the menu. The button that calls this is hidden by Awake when no
    /// login is saved, and by TaskLogOut.
    /// </summary>
    private void TaskClassifica()  {
        canvasClassifica.SetActive(true);
        menuPrincipale.SetActive(false);
        crediti.SetActive(false);
        Login.SetActive(false);
    }

    /// <summary>
    /// Reverses TaskClassifica, returning to the main menu.
    /// </summary>
    private void TaskEsciClassifica()  {
        canvasClassifica.SetActive(false);
        menuPrincipale.SetActive(true);
        crediti.SetActive(false);
        Login.SetActive(false);
    }
}
