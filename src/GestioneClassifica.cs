/*
 * Displays a leaderboard four rows at a time, with forward and back paging and a button that
 * toggles between the general board and the player's school board. Both boards are downloaded once
 * in Start and kept; switching only changes which table and length the shared fields point at. The
 * four row indices move together in steps of four, and Scrivi redraws every score and name label
 * from them, blanking any row past the end. The title label's text also serves as the record of
 * which board is currently showing.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GestioneClassifica : MonoBehaviour
{
    [SerializeField] Button buttonAvanti, buttonIndietro, buttonCambia; 
    [SerializeField] Text textNomeClassifica, textPrimo, textSecondo, textTerzo, textQuarto, textPrimoPunteggio, textSecondoPunteggio, textTerzoPunteggio, textQuartoPunteggio, textPrimoNome, textSecondoNome, textTerzoNome, textQuartoNome;

    /// <summary>
    /// Index of the top visible row; it starts at 0, and the other three indices always stay 1, 2
    /// and 3 above it.
    /// </summary>
    private int numeroPrimo;
    private int numeroSecondo = 1;
    private int numeroTerzo = 2;
    private int numeroQuarto = 3;

    private const string nomeClassificaGenerale = "Classifica generale";
    private string nomeScuola;

    private string[,] stringClassificaGenerale;
    private int lunghezzaClassificaGenerale;

    private string[,] stringClassificaScuola;
    private int lunghezzaClassificaScuola;

    /// <summary>
    /// Board currently on screen; it points at one of the two downloaded tables rather than holding
    /// a copy.
    /// </summary>
    private string[,] stringClassifica;
    private int lunghezzaClassifica;

    void Awake()
    {
        buttonAvanti.onClick.AddListener(() => { TaskAvanti(); });
        buttonIndietro.onClick.AddListener(() => { TaskIndietro(); });
        buttonCambia.onClick.AddListener(() => { TaskCambia(); });

        textNomeClassifica.text = nomeClassificaGenerale;

        textPrimo.text = 1.ToString();
        textSecondo.text = 2.ToString();
        textTerzo.text = 3.ToString();
        textQuarto.text = 4.ToString();
    }
    // Start is called before the first frame update
    void Start()
    {

        // Both downloads block the frame until the server answers; the general board is shown
        // first.
        stringClassificaGenerale = Classifica.ScaricaClassificaGenerale();
        lunghezzaClassificaGenerale = stringClassificaGenerale.GetLength(0);

        stringClassificaScuola = Classifica.ScaricaClassificaScuola(GiocatoreDalLogin.NomeScuola());
        lunghezzaClassificaScuola = stringClassificaScuola.GetLength(0);

        stringClassifica = stringClassificaGenerale;
        lunghezzaClassifica = lunghezzaClassificaGenerale;

        textPrimo.text = (numeroPrimo + 1).ToString();
        textSecondo.text = (numeroSecondo + 1).ToString();
        textTerzo.text = (numeroTerzo + 1).ToString();
        textQuarto.text = (numeroQuarto + 1).ToString();

        // Read after the downloads; TaskCambia compares the title against this value to tell that
        // the school board is showing.
        nomeScuola = GiocatoreDalLogin.NomeScuola();

        Scrivi();
    }

    private void Scrivi()
    {
        // Each of the eight labels is filled only if its row exists; for example, with 6 rows and
        // the page starting at 4, rows 4 and 5 are shown and rows 6 and 7 are blanked.
        if(numeroPrimo < lunghezzaClassifica)
            textPrimoPunteggio.text = stringClassifica[numeroPrimo, 0];
        else
            textPrimoPunteggio.text = String.Empty;

        if (numeroSecondo < lunghezzaClassifica)
            textSecondoPunteggio.text = stringClassifica[numeroSecondo, 0];
        else
            textSecondoPunteggio.text = String.Empty;

        if (numeroTerzo < lunghezzaClassifica)
            textTerzoPunteggio.text = stringClassifica[numeroTerzo, 0];
        else
            textTerzoPunteggio.text = String.Empty;

        if (numeroQuarto < lunghezzaClassifica)
            textQuartoPunteggio.text = stringClassifica[numeroQuarto, 0];
        else
            textQuartoPunteggio.text = String.Empty;

        if (numeroPrimo < lunghezzaClassifica)
            textPrimoNome.text = stringClassifica[numeroPrimo, 1];
        else
            textPrimoNome.text = String.Empty;

        if (numeroSecondo < lunghezzaClassifica)
            textSecondoNome.text = stringClassifica[numeroSecondo, 1];
        else
            textSecondoNome.text = String.Empty;

        if (numeroTerzo < lunghezzaClassifica)
            textTerzoNome.text = stringClassifica[numeroTerzo, 1];
        else
            textTerzoNome.text = String.Empty;

        if (numeroQuarto < lunghezzaClassifica)
            textQuartoNome.text = stringClassifica[numeroQuarto, 1];
        else
            textQuartoNome.text = String.Empty;
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    private void TaskCambia()
    {
        // The title text holds the state: the general board switches to the school board and back
        // again, and paging restarts at the first row either way.
        if(textNomeClassifica.text == nomeClassificaGenerale)
        {

            numeroPrimo = 0;
            numeroSecondo = 1;
            numeroTerzo = 2;
            numeroQuarto = 3;
            textPrimo.text = 1.ToString();
            textSecondo.text = 2.ToString();
            textTerzo.text = 3.ToString();
            textQuarto.text = 4.ToString();

            stringClassifica = stringClassificaScuola;
            lunghezzaClassifica = lunghezzaClassificaScuola;

            textNomeClassifica.text = nomeScuola;

            Scrivi();
        }
        else if (textNomeClassifica.text == nomeScuola)
        {
            numeroPrimo = 0;
            numeroSecondo = 1;
            numeroTerzo = 2;
            numeroQuarto = 3;
            textPrimo.text = 1.ToString();
            textSecondo.text = 2.ToString();
            textTerzo.text = 3.ToString();
            textQuarto.text = 4.ToString();

            stringClassifica = stringClassificaGenerale;
            lunghezzaClassifica = lunghezzaClassificaGenerale;

            textNomeClassifica.text = nomeClassificaGenerale;

            Scrivi();
        }
    }

    private void TaskAvanti()
    {
        // Advances only while more rows exist past this page: with 10 rows, pages start at 0, 4
        // and 8, and at 8 the test 8 < 6 fails; with 4 or fewer rows it never advances.
        if(numeroPrimo < lunghezzaClassifica - 4)
        {
            numeroPrimo += 4;
            numeroSecondo += 4;
            numeroTerzo += 4;
            numeroQuarto += 4;
            textPrimo.text = (numeroPrimo + 1).ToString();
            textSecondo.text = (numeroSecondo + 1).ToString();
            textTerzo.text = (numeroTerzo + 1).ToString();
            textQuarto.text = (numeroQuarto + 1).ToString();

            Scrivi();
        }
    }

    private void TaskIndietro()
    {
        // Steps back by a whole page; since pages only start at multiples of four, the top index
        // never drops below 0.
        if (numeroPrimo > 0)
        {
            numeroPrimo -= 4;
            numeroSecondo -= 4;
            numeroTerzo -= 4;
            numeroQuarto -= 4;
            textPrimo.text = (numeroPrimo + 1).ToString();
            textSecondo.text = (numeroSecondo + 1).ToString();
            textTerzo.text = (numeroTerzo + 1).ToString();
            textQuarto.text = (numeroQuarto + 1).ToString();

            Scrivi();
        }
    }

}
