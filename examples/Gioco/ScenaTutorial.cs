/*
 * The host's side of the tutorial: the scenes Tutorial (walking, the dialogs, the NPC) and
 * Tutorial1 (jump and attack, the bully, the enemies that walk, the end of the tutorial).
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// Built once, the first time ScenaTutorial1 runs, and reused afterwards.
    /// </summary>
    static GameObject prefabBullo;

    /// <summary>The tutorial's hero, with its touch stick, its attack and jump buttons, and the hero's stats.</summary>
    static GameObject EroeTutorial(GameObject caricamento)
    {
        // The tutorial hero is built fresh in each tutorial scene, not taken from
        // prefabProtagonista.
        GameObject eroe = Corpo("Protagonista", null, "Player", true);
        eroe.AddComponent<Animator>();
        eroe.AddComponent<SpriteRenderer>().sprite = Disegno("Protagonista");
        // The canvas must be the hero's first child: ScenaTutorial and ScenaTutorial1 reach it
        // with GetChild(0).
        var ui = Con<Canvas>("UITutorial", eroe.transform).transform;
        var salta = Con<Button>("Salta", ui);
        var attacca = Con<Button>("Attacca", ui);
        // Both buttonJump (the Button) and buttonjump (its GameObject) point at the same Salta
        // button.
        Imposta(eroe.AddComponent<Tutorial>(), "controller", Con<SimpleTouchController>("Joystick", ui), "UI", ui.gameObject,
            "buttonJump", salta, "caricamento", caricamento, "attack", attacca.gameObject, "buttonjump", salta.gameObject);
        // Imposta returns the InfoProtagonista, so its scene name is set in the same statement.
        Imposta(eroe.AddComponent<InfoProtagonista>(), "attack", attacca).scenaMenuPrincipale = "MenuPrincipale";
        Con<CameraBehaviourScript>("Main Camera");
        Corpo("Pavimento", null, "Ground").transform.position = new Vector2(0, -2);
        return eroe;
    }

    static void ScenaTutorial()
    {
        GameObject caricamento = PannelloCaricamento();
        GameObject eroe = EroeTutorial(caricamento);
        eroe.AddComponent<CompletePlayerController>().speed = 10;
        // This is the UITutorial canvas, because it was the first child added in EroeTutorial.
        Transform ui = eroe.transform.GetChild(0);
        // Arguments run left to right, so the lookup for leftController happens before
        // JoystickDestro exists. At that moment the hero has only the left stick.
        Imposta(Con<InfoTouches>("InfoTouches", ui), "leftText", Testo("TestoSinistro", ui), "rightText", Testo("TestoDestro", ui),
            "leftController", eroe.GetComponentInChildren<SimpleTouchController>(), "rightController", Con<SimpleTouchController>("JoystickDestro", ui));
        Con<Button>("Muto", ui).gameObject.AddComponent<MuteButton>();
        Con<Button>("Indietro", ui).gameObject.AddComponent<ScenaPrecedente>();
        var saltaTutorial = Con<Button>("SaltaTutorial", ui);
        // Skipping the tutorial is bound to the whole tutorial UI as the object to turn off.
        Imposta(saltaTutorial.gameObject.AddComponent<loadSceneTutorial>(), "gioca", saltaTutorial, "caricamento", caricamento, "disattiva", ui.gameObject);

        var dialogo = Oggetto("DialogoIniziale");
        Testo("TestoDialogo", dialogo.transform, "Benvenuto a scuola! Muoviti con il joystick.");
        var prosegui = Con<Button>("ProseguiDialogo", dialogo.transform);
        // The button gets its own AudioSource for the click sound.
        Imposta(prosegui.gameObject.AddComponent<SuonoBottoni>(), "Bottone", prosegui, "BottonClick", prosegui.gameObject.AddComponent<AudioSource>());
        Imposta(Con<Dialogo>("Dialogo"), "Prosegui", prosegui, "dialogo", dialogo);

        GameObject npc = Corpo("NPC");
        npc.transform.position = new Vector2(4, 0);
        var dialogoNpc = Oggetto("DialogoNPC", npc.transform);
        Testo("TestoNPC", dialogoNpc.transform, "Ciao! Vai avanti per imparare a combattere.");
        // The NPC sits at x 4 and has no rigidbody. Its dialog is a child of the NPC.
        Imposta(npc.AddComponent<DialogoNPC>(), "protagonista", eroe, "dialogo", dialogoNpc, "NPC", npc, "avanti", Con<Button>("Avanti", dialogoNpc.transform));
        // LoadTutorial1 gets no fields set.
        Corpo("VersoTutorial1").AddComponent<LoadTutorial1>();
        // The back key leads to the "Inizio" scene.
        Imposta(Con<AndroidBackButton>("TastoIndietro"), "newLevel", "Inizio");
    }

    static void ScenaTutorial1()
    {
        GameObject caricamento = PannelloCaricamento();
        GameObject eroe = EroeTutorial(caricamento);
        // Both buttons are found by name. They are the Salta and Attacca buttons that EroeTutorial
        // has just built.
        Imposta(eroe.AddComponent<salto>(), "buttonSalto", GameObject.Find("Salta").GetComponent<Button>());
        var matita = Oggetto("Matita", eroe.transform);
        Imposta(eroe.AddComponent<ArmaTutorial>(), "attack", GameObject.Find("Attacca").GetComponent<Button>(), "arma", matita);

        // Unlike the game's enemy, the bully's StatisticheNemico keeps its default speed.
        if (prefabBullo == null)
        {
            prefabBullo = Motore.Prefab(Corpo("Bullo", null, "Enemy", true));
            prefabBullo.AddComponent<SpriteRenderer>().sprite = Disegno("Bullo");
            prefabBullo.AddComponent<StatisticheNemico>();
        }
        Oggetto("SpawnNemico").transform.position = new Vector2(5, 0);
        Imposta(Con<TutorialSpawnBullo>("SpawnBullo"), "prefabNemico", prefabBullo);

        // This enemy is untagged, not "Enemy", walks at speed 2 with vita 1000, and its Attacco is
        // bound to this scene's hero.
        GameObject nemico = Corpo("NemicoTutorial", null, "Untagged", true);
        nemico.transform.position = new Vector2(-6, 0);
        var tutorialNemico = nemico.AddComponent<TutorialNemico>();
        tutorialNemico.speed = 2;
        tutorialNemico.vita = 1000;
        Imposta(nemico.AddComponent<Attacco>(), "protagonista", eroe);
        Con<Inseguimento>("Inseguitore").transform.position = new Vector2(0, 8);
        // The Preside has the "Boss" tag but no collider.
        var preside = Oggetto("Preside");
        preside.tag = "Boss";
        preside.transform.position = new Vector2(12, 0);
        // Bidello goes to (8, 8) with EnemyMovement, and Segretaria to (12, 8) with
        // EnemyRoom4Movement.
        foreach (string nome in new[] { "Bidello", "Segretaria" })
        {
            GameObject g = Corpo(nome, null, "Untagged", true);
            g.AddComponent<Animator>();
            g.transform.position = new Vector2(nome == "Bidello" ? 8 : 12, 8);
            if (nome == "Bidello") g.AddComponent<EnemyMovement>(); else g.AddComponent<EnemyRoom4Movement>();
        }

        var fine = Oggetto("PannelloFine");
        Testo("TestoFine", fine.transform, "Tutorial completato!");
        // The end panel turns itself off through loadSceneTutorial's disattiva field.
        Imposta(fine.AddComponent<loadSceneTutorial>(), "gioca", Con<Button>("Gioca", fine.transform), "caricamento", caricamento, "disattiva", fine);
        var avvia = Con<Button>("Avvia", fine.transform);
        // A canvas named MenuOpzioni hangs under the Avvia button.
        Con<Canvas>("MenuOpzioni", avvia.transform);
        // This call must come before StartGame is bound, or prefabProtagonista could still be null
        // the first time.
        Prefab();
        Imposta(avvia.gameObject.AddComponent<StartGame>(), "newLevel", "0-Cortile", "prefabProtagonista", prefabProtagonista);
        // GetChild(0) is again the tutorial canvas, handed over so the tutorial's UI can be
        // swapped for the end panel.
        Imposta(Corpo("FineTutorial").AddComponent<AttivaCanvas>(), "fineTutorial", fine, "tutorial", eroe.transform.GetChild(0).gameObject);
    }
}
