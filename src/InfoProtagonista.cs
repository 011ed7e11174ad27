/*
 * Holds the protagonist's stats in static properties shared by every script, seeded in Awake from
 * GiocatoreDalLogin and PlayerPrefs. Attack, defense and mana keep a base value in a private
 * field; their getters add the subject bonus and, for attack and defense, the weapon value.
 * Experience drives levels: Awake replays the level-ups for the saved points, and the
 * PuntiEsperienza setter applies new ones and saves Vita and experience. Update ends the run once
 * Vita reaches zero, clearing saved progress and loading the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InfoProtagonista : MonoBehaviour
{
    /// <summary>
    /// nome e cognome del protagonista
    /// </summary>
    public static string Nome { get; set; }
    public static string Cognome { get; set; }
    public static string Classe { get;  set; }
    /// <summary>
    /// Nome della scuola del protagonista. Save only.
    /// </summary>
    public static string NomeScuola { get; private set; }
    /// <summary>
    /// Lista delle materie disponibili dell'utente. Save only.
    /// </summary>
    public static string[] ListaMaterieVoti { get; set; }
    /// <summary>
    /// La media di tutte le materie nella lista
    /// </summary>
    public static double[] ListaMedie { get; set; }
    public static double MediaGeneraleVoti { get; set; }
    public static double BonusMateriaAttacco { get; set; }
    public static double BonusMateriaDifesa { get; set; }
    public static double BonusMateriaMana { get; set; }
    public static int AttaccoArma { get; set; }
    public static int DifesaArma { get; set; }
    public static int AssenzeIngiustificate {get; set;}
    [SerializeField]
    public string scenaMenuPrincipale;
    [SerializeField]
    private Button attack;
    private bool premuto = false;
    public static int LivelloGiocatore { get; set; }
    private static int livelloGiocatore;

    //punti esperienza fondamentali per aumentare gli stats
    public static long PuntiEsperienza
    {
        get
        {
            return puntiEsperienza;
        }
        set
        {
            puntiEsperienza = value;
            // Each pass raises one level. The threshold grows by 120% of itself (200, 440, 968,
            // ...), and base attack, defense and mana grow by 20% with the fraction dropped, so 50
            // becomes 60. Vita resets to the average mark times 1000, e.g. 7.5 gives 7500.
            while (PuntiEsperienza >= PuntiProssimoLivello)
            {
                LivelloGiocatore++;
                PuntiProssimoLivello += (int) (PuntiProssimoLivello*1.2);
                Attacco = attacco + (int) (attacco * 0.2);
                Difesa = difesa + (int) (difesa * 0.2);
                Mana = mana + (int) (mana * 0.2);
                Vita = (int)(MediaGeneraleVoti * 1000);
            }
            PlayerPrefs.SetInt("Vita", Vita);
            PlayerPrefs.SetFloat("PuntiEsperienza", PuntiEsperienza);
        }
   }
    private static long puntiEsperienza;
    public static int Mana
    {
        get
        {
            // The bonus is a fraction of the base: base 60 with bonus 0.25 gives 60 + 15 = 75.
            return mana + (int)(mana * BonusMateriaMana);
        }
        set
        {
            mana = value;
        }
    }
    private static int mana;
    public static int Attacco
    {
        get
        {
            return attacco + (int)(attacco * BonusMateriaAttacco) + AttaccoArma;
        }
        set
        {
            attacco = value;
        }
    }
    private static int attacco;
    public static int Difesa
    {
        get
        {
            return difesa + (int)(difesa * BonusMateriaDifesa)+ DifesaArma;
        }
        set
        {
            difesa = value;
        }
    }
    private static int difesa;
    public static int Vita { get; set; }
    public static int PuntiProssimoLivello { get; set; }
    
    /// <summary>
    /// Applica danno considerando la difese
    /// </summary>
    /// <param name="danno"></param>
    public static void Danno(int danno)
    {
        // Defense is subtracted first and only a positive remainder lowers Vita, so a hit of 10
        // against the starting defense of 50 does nothing.
        danno -= Difesa;
        if (danno > 0)
        {
            Vita -= danno;
            PlayerPrefs.SetInt("Vita", Vita);
        }
    }
    
    //livello maggiore del giocatore.
    public static int LivelloMaggiore
    {
        get
        {
            return livelloMaggiore;
        }
    }
    private static int livelloMaggiore;

    public static void IncrementaLivelloMaggiore(int livello)
    {
        Debug.Log("Passato livello: " + livello);
        // Only a higher level replaces the stored one; it reaches PlayerPrefs only when Destroy
        // runs.
        if (livello > livelloMaggiore)
        {
            livelloMaggiore = livello;
        }
    }
    void Awake()
    {
       DifesaArma = 0;
       AttaccoArma = 0;
       Nome = GiocatoreDalLogin.Nome();
       Cognome = GiocatoreDalLogin.Cognome();
       Classe = GiocatoreDalLogin.Classe();
       NomeScuola = GiocatoreDalLogin.NomeScuola();
       // Rounded to two decimals here, so other scripts see values such as 6.99 or 7.0, never
       // 6.999.
       MediaGeneraleVoti = System.Math.Round(GiocatoreDalLogin.MediaVotiGenerale(),2);
       ListaMaterieVoti = GiocatoreDalLogin.ListaMaterieVoti();
       ListaMedie = CreaMedie();
       AssenzeIngiustificate = GiocatoreDalLogin.AssenzeIngiustificate();
        //applicazione aumento di livello consistant
        puntiEsperienza = (long)PlayerPrefs.GetFloat("PuntiEsperienza", 0);
        livelloMaggiore = PlayerPrefs.GetInt("LivelloMaggiore", 0);
       // Base stats restart at 50 and the threshold at 200 on every Awake. The loop below rebuilds
       // the level from the saved points, e.g. 500 points pass 200 and 440 to reach level 3.
       // Unlike the setter, it reads the stats through their getters, so any bonus set at this
       // moment is folded into the base fields.
       PuntiProssimoLivello = 200;
       LivelloGiocatore = 1;
       Attacco = 50;
       Difesa = 50;
       Mana = 50;
       while(puntiEsperienza >= PuntiProssimoLivello)
       {
           LivelloGiocatore++;
                PuntiProssimoLivello += (int) (PuntiProssimoLivello*1.2);
                Attacco += (int) (Attacco * 0.2);
                Difesa += (int) (Difesa * 0.2);
                Mana += (int) (Mana * 0.2);
       }
       // A saved Vita wins; without one, Vita starts at the average mark times 1000.
       Vita = PlayerPrefs.GetInt("Vita", (int)(MediaGeneraleVoti * 1000));      
       attack.onClick.AddListener(()=>
       {
           TaskOnClick();
       });
    }

    void Update()
    {
        if (Vita <= 0)
        {
            UccidiProtagonista();
        }
    }

    public void Destroy()
    {
        // Writes experience, Vita and the highest level, then forces PlayerPrefs to disk.
        PlayerPrefs.SetFloat("PuntiEsperienza", PuntiEsperienza);
        PlayerPrefs.SetInt("Vita", Vita);
        PlayerPrefs.SetInt("LivelloMaggiore", livelloMaggiore);
        PlayerPrefs.Save();
    }

    private void UccidiProtagonista()
    {
        // The keys are deleted so the next Awake starts from zero experience, level 1, highest
        // level 0 and Vita from the average mark.
        Classifica.CaricaPunteggio(Nome, puntiEsperienza, NomeScuola);
        Classifica.CancellaUserkey();
        PlayerPrefs.DeleteKey("PuntiEsperienza");
        PlayerPrefs.DeleteKey("LivelloMaggiore");
        PlayerPrefs.DeleteKey("Vita");
        gameObject.SetActive(false);
        SceneManager.LoadScene(scenaMenuPrincipale);
    }


    private void TaskOnClick()
    {
        premuto = true;
        Debug.Log("Premuto");
    }


    private double[] CreaMedie()
    {
        // Each subject's average uses the grades returned for its name, in the same order as
        // ListaMaterieVoti.
        double[] ricavaMedie = new double[InfoProtagonista.ListaMaterieVoti.Length];
        for(int i = 0; i < InfoProtagonista.ListaMaterieVoti.Length; i++)
        {
            ricavaMedie[i] = Media (GiocatoreDalLogin.ListaVotiMateria(ListaMaterieVoti[i]));
        }
        return ricavaMedie;
    }

    private double Media (double[] voti)
    {
        double media = 0;
        for (int i = 0; i < voti.Length; i++)
        {
            media += voti [i];
        }
        // An empty grade array gives 0/0, which for double is NaN rather than an exception.
        media /= voti.Length;
        return media;
    }
}
