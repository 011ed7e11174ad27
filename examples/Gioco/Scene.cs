/*
 * The host's side of the game's scenes, which Unity keeps in files that are not here: each builder
 * makes, in code, the objects that the scripts look up or bind, with the names, tags and field
 * values that the scripts expect. Missing art is a blank placeholder.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>The builder of the named scene, or null when the game has no such scene.</summary>
    public static Action Costruttore(string nome)
    {
        // Every scene name passed around as a string (scenaGioca, newLevel, scenaMenuPrincipale)
        // has to match a case here or the Dungeon_ rule below. Any other name gives null.
        switch (nome)
        {
            case "MenuPrincipale": return MenuPrincipale;
            case "Inizio": return Inizio;
            case "0-Cortile": return Cortile;
            // The three floors share Piano, which makes a new closure for the given name.
            case "PianoTerra": case "PrimoPiano": case "PianoSeminterrato": return Piano(nome);
            case "Tutorial": return ScenaTutorial;
            case "Tutorial1": return ScenaTutorial1;
        }
        // "Dungeon_" is 8 characters, so Substring(8) is the level. "Dungeon_7" gives a builder
        // for level 7, while "Dungeon_" alone or "Dungeon_x" fails TryParse and gives null. The
        // lambda keeps livello.
        return nome.StartsWith("Dungeon_") && int.TryParse(nome.Substring(8), out int livello) ? () => Dungeon(livello) : (Action)null;
    }

    public static GameObject Oggetto(string nome, Transform padre = null, bool attivo = true)
    {
        var g = new GameObject(nome);
        // The parent is set before SetActive. With attivo false, the object starts out inactive.
        if (padre != null) g.transform.SetParent(padre);
        g.SetActive(attivo);
        return g;
    }

    public static T Con<T>(string nome, Transform padre = null) where T : Component, new()
    {
        return Oggetto(nome, padre).AddComponent<T>();
    }

    public static Text Testo(string nome, Transform padre, string testo = "")
    {
        Text t = Con<Text>(nome, padre);
        t.text = testo;
        return t;
    }

    /// <summary>Sets a component's fields, given as name and value pairs, as the editor's inspector does.</summary>
    public static T Imposta<T>(T componente, params object[] campi)
    {
        // campi must hold names and values in pairs. An odd count reads past the end on campi[i +
        // 1], and a name that is not a string fails the cast. The component is returned so that
        // callers can go on setting fields.
        for (int i = 0; i < campi.Length; i += 2) Motore.Imposta(componente, (string)campi[i], campi[i + 1]);
        return componente;
    }

    static void MenuPrincipale()
    {
        var menu = Oggetto("Menu");
        var nomeGiocatore = Testo("NomeGiocatore", menu.transform, "Accesso non eseguito");

        var login = Oggetto("Login");
        var registro = Con<Dropdown>("Registro", login.transform);
        var nomeUtente = Con<InputField>("NomeUtente", login.transform);
        // The placeholder text becomes a child of the field it belongs to.
        nomeUtente.placeholder = Testo("SegnapostoNomeUtente", nomeUtente.transform, "Username");

        var crediti = Oggetto("Crediti");
        Testo("TestoCrediti", crediti.transform, "Un gioco di avventura nella scuola");

        var caricamento = PannelloCaricamento();

        // The leaderboard starts inactive.
        var classifica = Oggetto("CanvasClassifica", null, false);
        Imposta(classifica.AddComponent<GestioneClassifica>(),
            "buttonAvanti", Con<Button>("Avanti", classifica.transform), "buttonIndietro", Con<Button>("Indietro", classifica.transform),
            "buttonCambia", Con<Button>("Cambia", classifica.transform), "textNomeClassifica", Testo("NomeClassifica", classifica.transform));
        string[] posti = { "Primo", "Secondo", "Terzo", "Quarto" };
        // Each pass binds three fields. For i = 0 that is textPrimo to Posizione1,
        // textPrimoPunteggio to Punteggio1 and textPrimoNome to Nome1, so four passes make twelve.
        for (int i = 0; i < 4; i++)
            Imposta(classifica.GetComponent<GestioneClassifica>(), "text" + posti[i], Testo("Posizione" + (i + 1), classifica.transform),
                "text" + posti[i] + "Punteggio", Testo("Punteggio" + (i + 1), classifica.transform), "text" + posti[i] + "Nome", Testo("Nome" + (i + 1), classifica.transform));

        // scenaGioca "Inizio" and scenaInizio "MenuPrincipale" are both scene names that
        // Costruttore resolves.
        Imposta(Con<GestioneMenuPrincipale>("GestioneMenu"),
            "codiceScuola", Con<InputField>("CodiceScuola", login.transform), "nomeUtente", nomeUtente,
            "password", Con<InputField>("Password", login.transform), "textErrore", Testo("Errore", login.transform),
            "textNomeUtente", nomeGiocatore, "buttonLogOut", Con<Button>("Logout", menu.transform),
            "buttonGioca", Con<Button>("Gioca", menu.transform), "scenaGioca", "Inizio",
            "buttonCrediti", Con<Button>("Crediti", menu.transform), "buttonEsci", Con<Button>("Esci", menu.transform),
            "Login", login, "menuPrincipale", menu, "buttonConferma", Con<Button>("Conferma", login.transform),
            "buttonTornaIndietro", Con<Button>("TornaIndietro", login.transform), "scenaInizio", "MenuPrincipale",
            "dropdownRegistri", registro, "crediti", crediti, "creditiTornaIndietro", Con<Button>("CreditiIndietro", crediti.transform),
            "Caricamento", caricamento, "SfondoPrincipale", Oggetto("SfondoPrincipale"), "canvasClassifica", classifica,
            "buttonClassifica", Con<Button>("Classifica", menu.transform), "buttonEsciClassifica", Con<Button>("EsciClassifica", classifica.transform));
    }

    static void Inizio()
    {
        var cartello = Oggetto("Cartello");
        Testo("TestoCartello", cartello.transform, "Benvenuto a scuola!");
        var caricamento = PannelloCaricamento();
        // The start and tutorial buttons are children of the sign, which is also bound as
        // cartelloIniziale.
        Imposta(Con<Caricamento>("GestioneInizio"), "bottoneIniziaGioco", Con<Button>("IniziaGioco", cartello.transform),
            "bottoneTutorial", Con<Button>("Tutorial", cartello.transform), "caricamento", caricamento, "cartelloIniziale", cartello);
        // The back key leads to MenuPrincipale.
        Imposta(Con<AndroidBackButton>("TastoIndietro"), "newLevel", "MenuPrincipale");
    }
}
