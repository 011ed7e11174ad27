/*
 * Plays the Unity scenes through text commands and checks both the printed output and the objects
 * found by name. Partita.GiocaQui runs a command sequence from the main menu and returns the text
 * it printed. Programma.Esegui then runs one further command against the current scene. Commands
 * click a button, make two objects touch, drag or release the joystick, advance frames, or print
 * the scene with "show". Some tests set InfoProtagonista's static fields by hand, because they
 * persist between runs.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// GameObject.Find returns only active objects, so a missing or inactive name ends in a
    /// NullReferenceException here.
    /// </summary>
    static T Di<T>(string nome) where T : Component { return GameObject.Find(nome).GetComponent<T>(); }
    /// <summary>
    /// The conversion to Vector2 drops z, so the distance is measured in the plane only.
    /// </summary>
    static float Distanza(string a, string b) { return Vector2.Distance(GameObject.Find(a).transform.position, GameObject.Find(b).transform.position); }

    [Fact]
    public void IlTutorialPortaDalDialogoAlBulloEAlCortile()
    {
        string uscita = Partita.GiocaQui("click Gioca", "click Tutorial", "click ProseguiDialogo", "touch Protagonista NPC", "click Avanti", "show",
            "touch Protagonista VersoTutorial1", "show");
        // InOrdine requires the fragments in this order. A fragment containing "\n" also requires
        // those lines to be adjacent.
        Partita.InOrdine(uscita, "== Scena: Tutorial ==", "TestoDialogo: Benvenuto", "TestoNPC: Ciao!", "[bottone] SaltaTutorial\n== Scena: Tutorial1 ==",
            "[bottone] Salta\n[bottone] Attacca\n");
        Assert.Null(GameObject.Find("NPC"));
        Assert.Equal(new Vector3(5, 0, 0), GameObject.Find("Nemico_0").transform.position);
        // Kept so the later check can show that NemicoTutorial moved toward the hero.
        float lontano = Distanza("NemicoTutorial", "Protagonista");

        InfoProtagonista.Vita = InfoProtagonista.Difesa = 0; // as in a new process, before anything loads the hero's stats
        // The two touches take the enemy from 500 to 0 life. The extra frames let Unity finish the
        // deferred Destroy before Nemico_0 is looked up.
        uscita = Partita.GiocaQui("click Gioca", "click Tutorial", "touch Protagonista VersoTutorial1", "touch Protagonista Nemico_0", "touch Protagonista Nemico_0", "frames 2");
        Partita.InOrdine(uscita, "toccato nemico 0", "VITA NEMICO 500", "toccato nemico 0", "VITA NEMICO 0");
        Assert.Null(GameObject.Find("Nemico_0"));
        Assert.True(Distanza("NemicoTutorial", "Protagonista") < lontano);
        // "frames 1" lets the scene load started by Avvia complete before the active scene is
        // read.
        foreach (string c in new[] { "touch Protagonista NemicoTutorial", "touch Protagonista FineTutorial", "click Avvia", "frames 1" }) Programma.Esegui(c);
        // Vita was set to 0 above, so reading 8500 here shows that starting the game set it.
        Assert.Equal(("0-Cortile", true, 8500), (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, GameObject.Find("Protagonista") != null, InfoProtagonista.Vita));
        Assert.Equal(8500, PlayerPrefs.GetInt("Vita", 8500));
        // SaltaTutorial goes straight from the tutorial to 0-Cortile.
        Assert.Contains("== Scena: 0-Cortile ==", Partita.GiocaQui("click Gioca", "click Tutorial", "click SaltaTutorial"));
    }

    [Fact]
    public void IlProtagonistaSiMuoveESaltaSullePiattaformeDelDungeon()
    {
        Partita.GiocaQui("click Gioca", "click IniziaGioco", "drag 1 0");
        var eroe = Di<Rigidbody2D>("Protagonista");
        // A drag of 1 moves x by 0.06 and leaves the hero facing right. With gravityScale 0, the
        // courtyard has no gravity.
        Assert.Equal((0.06f, -4f, 1f), (eroe.position.x, eroe.position.y, eroe.transform.localScale.x));
        Assert.Equal(1f, eroe.GetComponent<Animator>().parametri["Movimento"]);
        Assert.Equal(0, eroe.gravityScale);
        Programma.Esegui("drag -1 0");
        // Dragging left flips the sprite through a negative x scale.
        Assert.Equal(-1, eroe.transform.localScale.x);
        Programma.Esegui("release");
        foreach (string c in new[] { "touch Protagonista IngressoScuola", "touch Protagonista PortaleLivello1", "click Prosegui", "click Salta", "click Salta" })
            Programma.Esegui(c);
        // The platform level turns gravity on and swaps the sprite.
        Assert.Equal((30f, "ProtagonistaPiattaforma"), (eroe.gravityScale, eroe.GetComponent<SpriteRenderer>().sprite.name));
        Assert.NotNull(GameObject.Find("Poteri"));
        // forza.y sums the pushes applied. It reads 20000 after two clicks here, and 40000 once
        // the hero has touched Pavimento and jumps again.
        Assert.Equal(20000, eroe.forza.y);
        eroe.velocity = new Vector2(0, 5); // what the push gives, with no physics here
        Programma.Esegui("drag 1 0");
        // A horizontal drag replaces only x and keeps the vertical speed from the jump.
        Assert.Equal(new Vector2(1, 5), eroe.velocity);
        Programma.Esegui("touch Protagonista Pavimento");
        Programma.Esegui("click Salta");
        Assert.Equal(40000, eroe.forza.y);
    }

    [Fact]
    public void NelTutorialIlJoystickEGliAssiMuovonoIlProtagonista()
    {
        string uscita = Partita.GiocaQui("click Gioca", "click Tutorial", "drag -1 0.5");
        var eroe = Di<Rigidbody2D>("Protagonista");
        // A left drag gives a horizontal force of -10 and a scale of -1.
        Assert.Equal((true, -10f, -1f), (eroe.position.x < 0, eroe.forza.x, eroe.transform.localScale.x));
        // Both touch labels report the same joystick values.
        Assert.Contains("TestoSinistro: Left Touch: | x: -1 | y: 0.5\nTestoDestro: Right Touch: | x: -1 | y: 0.5", uscita);
        // The extra frames after release give the camera time to catch up with the hero.
        foreach (string c in new[] { "frames 30", "release", "frames 60" }) Programma.Esegui(c);
        Assert.True(eroe.position.x < -3 && Vector2.Distance(GameObject.Find("Main Camera").transform.position, eroe.position) < 0.2f);

        foreach (string c in new[] { "touch Protagonista VersoTutorial1", "click Salta", "click Salta" }) Programma.Esegui(c);
        eroe = Di<Rigidbody2D>("Protagonista");
        // In Tutorial1 the total is 40000 after two clicks and 80000 after a landing and another
        // jump, double the dungeon's figures.
        Assert.Equal(40000, eroe.forza.y);
        eroe.velocity = new Vector2(0, 5);
        Programma.Esegui("drag 1 0");
        Assert.Equal((new Vector2(1, 5), 1f), (eroe.velocity, eroe.GetComponent<Animator>().parametri["Movimento"]));
        Programma.Esegui("touch Protagonista Pavimento");
        Programma.Esegui("click Salta");
        Assert.Equal(80000, eroe.forza.y);
    }

    [Fact]
    public void INemiciVannoVersoIlProtagonistaEIlBoss()
    {
        Partita.GiocaQui("click Gioca", "click Tutorial", "touch Protagonista VersoTutorial1");
        // Segretaria is measured to Preside, not to the hero.
        float bidello = Distanza("Bidello", "Protagonista"), inseguitore = Distanza("Inseguitore", "Protagonista"), segretaria = Distanza("Segretaria", "Preside");
        Programma.Esegui("frames 10");
        Assert.True(Distanza("Bidello", "Protagonista") < bidello && Distanza("Inseguitore", "Protagonista") < inseguitore && Distanza("Segretaria", "Preside") < segretaria);
        Assert.Equal(-1, GameObject.Find("Bidello").transform.localScale.x);
        Programma.Esegui("touch Bidello Protagonista");
        Programma.Esegui("touch Segretaria Protagonista");
        // The Collision parameter turns on when either enemy touches the hero.
        Assert.Equal(true, Di<Animator>("Bidello").parametri["Collision"]);
        Assert.Equal(true, Di<Animator>("Segretaria").parametri["Collision"]);
        Programma.Esegui("touch Bidello Pavimento");
        // Touching Pavimento turns it off again.
        Assert.Equal(false, Di<Animator>("Bidello").parametri["Collision"]);

        // With no defence of any kind, one touch from NemicoTutorial costs 10 life, from 100 to
        // 90.
        InfoProtagonista.Difesa = InfoProtagonista.DifesaArma = 0;
        InfoProtagonista.Vita = 100;
        Programma.Esegui("touch NemicoTutorial Protagonista");
        Assert.Equal(90, InfoProtagonista.Vita);
    }

    [Fact]
    public void IBottoniSuonanoTaccionoEAvvianoIlGioco()
    {
        string uscita = Partita.GiocaQui("click Gioca", "click Tutorial");
        var suono = Di<AudioSource>("ProseguiDialogo");
        foreach (string c in new[] { "click ProseguiDialogo", "click Muto", "click Indietro" }) Programma.Esegui(c);
        // The AudioSource was played once, by the click that came before Muto, and its volume
        // stayed at 1.
        Assert.Equal((1f, 1), (suono.volume, suono.suonato));
        Assert.True(Di<MuteButton>("Muto").getMute());
        Programma.Esegui("click Muto");
        Assert.False(Di<MuteButton>("Muto").getMute());
        // Indietro returns to a screen whose output contains this marker.
        Assert.Contains("PIPPO", Partita.GiocaQui("click Gioca", "click Tutorial", "click Indietro"));

        foreach (string c in new[] { "touch Protagonista VersoTutorial1", "touch Protagonista FineTutorial" }) Programma.Esegui(c);
        // The private prefab is read by reflection, and its canvas and renderer are switched off.
        // The check below can then pass only if starting the game enables them on the hero rather
        // than copying them from the prefab.
        var prefab = (GameObject)typeof(StartGame).GetField("prefabProtagonista", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Di<StartGame>("Avvia"));
        prefab.GetComponentInChildren<Canvas>().enabled = prefab.GetComponent<Renderer>().enabled = false;
        // The reference is taken before the click, so the menu can still be checked after Avvia
        // runs.
        var menuOpzioni = GameObject.Find("MenuOpzioni").GetComponent<Canvas>();
        Programma.Esegui("click Avvia");
        Assert.False(menuOpzioni.enabled);
        Assert.True(Di<Canvas>("CanvasProtagonista").enabled && Di<Renderer>("Protagonista").enabled);
        Assert.Equal("0-Cortile", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
