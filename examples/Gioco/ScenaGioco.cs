/*
 * The host's side of the game itself: the hero's prefab with its HUD and menus, the enemy, the boss
 * and the "want to quit?" panel, and the scenes 0-Cortile, the three school floors and Dungeon_N.
 * Missing art is a blank placeholder sprite.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// Shared by every scene builder and filled once by Prefab, so all scenes that need the hero,
    /// enemy, boss or quit panel reuse the same objects.
    /// </summary>
    static GameObject prefabProtagonista, prefabNemico, prefabBoss, prefabVuoiUscire;

    /// <summary>
    /// The sprite carries only a name, which is enough for scripts that compare or assign sprites.
    /// </summary>
    static Sprite Disegno(string nome) { return new Sprite { name = nome }; }

    /// <summary>A body that the host's contacts can reach: a collider, and a rigidbody where the scripts need one.</summary>
    static GameObject Corpo(string nome, Transform padre = null, string tag = "Untagged", bool rigido = false)
    {
        // The body starts with tag "Untagged" unless one is given, and gets a Rigidbody2D only
        // when rigido is true.
        var g = Oggetto(nome, padre);
        g.tag = tag;
        g.AddComponent<Collider2D>();
        if (rigido) g.AddComponent<Rigidbody2D>();
        return g;
    }

    static void Prefab()
    {
        // Only prefabProtagonista is checked. It is assigned after the whole hero is built, and
        // the other prefabs follow in the same call.
        if (prefabProtagonista != null) return;
        // The hero is tagged "Player" and carries a rigidbody.
        GameObject eroe = Motore.Prefab(Corpo("Protagonista", null, "Player", true));
        eroe.AddComponent<Animator>();
        eroe.AddComponent<SpriteRenderer>();
        // Every canvas, menu and panel below hangs under this canvas, so they all belong to the
        // hero's prefab.
        var canvas = Con<Canvas>("CanvasProtagonista", eroe.transform).transform;

        var ui = Oggetto("UI", canvas).transform;
        var statistiche = Testo("Statistiche", ui);
        var opzioni = Con<Button>("Opzioni", ui);
        var joystick = Con<SimpleTouchController>("Joystick", ui);
        var salta = Con<Button>("Salta", ui);
        var attacca = Con<Button>("Attacca", ui);
        var poteri = Oggetto("Poteri", ui);
        var frecce = Oggetto("Frecce", ui);
        var muto = Con<Button>("Muto", ui);
        var segnoMuto = Con<Image>("SegnoMuto", ui);
        var testoMuto = Testo("TestoMuto", ui, "Audio disattivato");
        var esci = Con<Button>("Esci", ui);
        var targa = Con<Wooden_UI>("Targa", ui);
        // The plate's two text fields are bound to children of the plate itself.
        Imposta(targa, "campoNome", Testo("NomeTarga", targa.transform), "campoClasse", Testo("ClasseTarga", targa.transform));

        var menu = Con<Canvas>("MenuOpzioni", canvas).gameObject;
        var volume = Con<Slider>("Volume", menu.transform);
        // The volume slider starts at 1.
        volume.value = 1;
        var info = Con<HUDInfoProtagonista>("PannelloInfo", canvas);
        Imposta(info, "textAttacco", Testo("Attacco", info.transform), "textDifesa", Testo("Difesa", info.transform),
            "textMana", Testo("Mana", info.transform), "textDescrizioneProtagonista", Testo("Descrizione", info.transform));
        var abilita = Oggetto("MenuAbilita", canvas);
        Testo("TestoAbilita", abilita.transform, "Abilità");
        var armi = Oggetto("MenuArmi", canvas);
        var nessunaArma = Oggetto("NessunaArma", armi.transform);
        Testo("TestoNessunaArma", nessunaArma.transform, "Nessuna arma: la media è sotto il 7");
        // The same four buttons, Arma1 to Arma4 (index i gives the name i+1), feed three scripts.
        // InizializzazioneMenuArma takes their GameObjects, AttivaArma the Buttons themselves, and
        // HUDarmi a text child of each.
        var arma = new Button[4];
        for (int i = 0; i < 4; i++) arma[i] = Con<Button>("Arma" + (i + 1), armi.transform);
        Imposta(armi.AddComponent<InizializzazioneMenuArma>(), "PanelArma", nessunaArma,
            "Arma1", arma[0].gameObject, "Arma2", arma[1].gameObject, "Arma3", arma[2].gameObject, "Arma4", arma[3].gameObject);
        Imposta(armi.AddComponent<AttivaArma>(), "buttonAttivaArma1", arma[0], "buttonAttivaArma2", arma[1], "buttonAttivaArma3", arma[2], "buttonAttivaArma4", arma[3]);
        Imposta(armi.AddComponent<HUDarmi>(), "arma1", Testo("TestoArma1", arma[0].transform), "arma2", Testo("TestoArma2", arma[1].transform),
            "arma3", Testo("TestoArma3", arma[2].transform), "arma4", Testo("TestoArma4", arma[3].transform));
        // armiTornaAlGioco and bottoneArmi are bound both here and in Opzioni below. Both scripts
        // therefore hold the very same button instances.
        var armiTornaAlGioco = Con<Button>("ArmiTornaAlGioco", armi.transform);
        var bottoneArmi = Con<Button>("Armi", menu.transform);
        Imposta(canvas.gameObject.AddComponent<BottoneArma>(), "buttonArma", bottoneArmi, "TornaAlGioco", armiTornaAlGioco,
            "MenuArma", armi, "menuOpzioni", menu, "UI", ui.gameObject);
        Imposta(ui.gameObject.AddComponent<HUD>(), "buttonOpzioni", opzioni, "MenuOpzioni", menu, "textStatistiche", statistiche);
        // Opzioni sits on the Esci button's object, not on the menu. "MenuPrincipale" must stay a
        // name that Scene.Costruttore knows.
        Imposta(esci.gameObject.AddComponent<Opzioni>(), "buttonInfoPlayer", Con<Button>("Info", menu.transform),
            "buttonMenuTornaAlGioco", Con<Button>("TornaAlGioco", menu.transform), "buttonInfoTornaAlGioco", Con<Button>("InfoTornaAlGioco", info.transform),
            "buttonAbilita", Con<Button>("Abilita", menu.transform), "buttonTornaAlGiocoAbilita", Con<Button>("AbilitaTornaAlGioco", abilita.transform),
            "buttonTornaAlGiocoArmi", armiTornaAlGioco, "BottoneArma", bottoneArmi, "UI", ui.gameObject, "menuOpzioni", menu, "infoProtagonista", info.gameObject,
            "menuAbilita", abilita, "menuArmi", armi, "scenaMenuPrincipale", "MenuPrincipale");

        var musica = Con<ChangeMusicVolume>("Musica", eroe.transform);
        var traccia = new AudioSource[3];
        string[] nomi = { "MusicaCortile", "MusicaScuola", "MusicaGuerra" };
        // Only the first track is enabled: i == 0 turns MusicaCortile on and leaves MusicaScuola
        // and MusicaGuerra off.
        for (int i = 0; i < 3; i++)
        {
            traccia[i] = Con<AudioSource>(nomi[i], musica.transform);
            traccia[i].enabled = i == 0;
        }
        // The keys are the script's field names (MusicCortile, MusicWar), which differ from the
        // object names (MusicaCortile, MusicaGuerra).
        Imposta(musica, "Volume", volume, "MusicCortile", traccia[0], "MusicScuola", traccia[1], "MusicWar", traccia[2],
            "mutoButton", muto, "textMuto", testoMuto, "imageMuto", segnoMuto);

        // Imposta returns the component with its own type, so the scene name can be set on it
        // directly.
        var infoProtagonista = Imposta(eroe.AddComponent<InfoProtagonista>(), "attack", attacca);
        infoProtagonista.scenaMenuPrincipale = "MenuPrincipale";
        // The Esci button thus carries Opzioni and also calls InfoProtagonista.Destroy on a click.
        esci.onClick.AddPersistentListener(infoProtagonista.Destroy);
        Imposta(eroe.AddComponent<MovePlayer>(), "buttonJump", salta, "jump", 20000f, "controller", joystick, "Jump", salta.gameObject,
            "Attack", attacca.gameObject, "Skills", poteri, "Joystick", joystick.gameObject, "Frecce", frecce,
            "SpriteNormale", Disegno("Protagonista"), "SpritePlatformer", Disegno("ProtagonistaPiattaforma"));
        Imposta(eroe.AddComponent<Protagonista>(), "menuOpzioni", menu, "infoProtagonista", info.gameObject);
        // The pencil is a child of the hero with its own sprite. Arma gets both the object and a
        // separate sprite of the same name.
        var matita = Oggetto("Matita", eroe.transform);
        matita.AddComponent<SpriteRenderer>().sprite = Disegno("Matita");
        Imposta(eroe.AddComponent<Arma>(), "attack", attacca, "arma", matita, "Matita", Disegno("Matita"));
        prefabProtagonista = eroe;

        // Enemies are tagged "Enemy", have a rigidbody and walk at speed 1.
        prefabNemico = Motore.Prefab(Corpo("Nemico", null, "Enemy", true));
        prefabNemico.AddComponent<SpriteRenderer>().sprite = Disegno("Bullo");
        prefabNemico.AddComponent<Animator>();
        prefabNemico.AddComponent<StatisticheNemico>().speed = 1;
        // The boss is built with Oggetto rather than Corpo, so it has a sprite and the "Boss" tag
        // but no collider or rigidbody.
        prefabBoss = Motore.Prefab(Oggetto("Boss"));
        prefabBoss.tag = "Boss";
        prefabBoss.AddComponent<SpriteRenderer>().sprite = Disegno("Preside");

        prefabVuoiUscire = Motore.Prefab(Con<Canvas>("VuoiUscire").gameObject);
        Testo("Domanda", prefabVuoiUscire.transform, "Vuoi uscire dal gioco?");
        // "Si" carries AndroidQuitButton and "Chiudi" carries QuitGame.
        Con<Button>("Si", prefabVuoiUscire.transform).gameObject.AddComponent<AndroidQuitButton>();
        Con<Button>("Chiudi", prefabVuoiUscire.transform).gameObject.AddComponent<QuitGame>();
    }

    static GameObject PannelloCaricamento()
    {
        // Each call makes a new panel, so every scene has its own loading panel.
        var caricamento = Oggetto("Caricamento");
        Testo("TestoCaricamento", caricamento.transform, "Caricamento...");
        return caricamento;
    }

    /// <summary>A place whose touch leads to another scene (LoadScene), with the scene's loading panel.</summary>
    static LoadScene Passaggio(string nome, string scena, GameObject caricamento)
    {
        // The passage is an untagged body without a rigidbody.
        return Imposta(Corpo(nome).AddComponent<LoadScene>(), "newLevel", scena, "caricamento", caricamento);
    }

    static void Telecamera(Vector2 spawn)
    {
        // Prefab must run first, or CameraScript would be bound to a null prefabProtagonista.
        Prefab();
        Imposta(Con<CameraScript>("Main Camera"), "prefabProtagonista", prefabProtagonista);
        Oggetto("spawn").transform.position = spawn;
    }

    static void Cortile()
    {
        Telecamera(new Vector2(0, -4));
        // The joystick comes from inside the hero's prefab through GetComponentInChildren, not
        // from an object of this scene.
        Imposta(Con<AndroidQuit>("AndroidQuit"), "prefabVuoiUscire", prefabVuoiUscire,
            "prefabJoystick", prefabProtagonista.GetComponentInChildren<SimpleTouchController>().gameObject);
        Passaggio("IngressoScuola", "PianoTerra", PannelloCaricamento());
    }

    /// <summary>The school's floors: the stairs, and a portal for each of the floor's levels from 1 to 10.</summary>
    static Action Piano(string nome)
    {
        // The closure keeps nome, so each floor name gets a builder of its own.
        return () =>
        {
            Telecamera(new Vector2(0, 0));
            GameObject caricamento = PannelloCaricamento();
            // The ground floor has an exit and both stairs. PrimoPiano gets only ScalaGiu and
            // PianoSeminterrato only ScalaSu, each leading back to PianoTerra.
            if (nome == "PianoTerra")
            {
                Passaggio("Uscita", "0-Cortile", caricamento);
                Passaggio("ScalaSu", "PrimoPiano", caricamento);
                Passaggio("ScalaGiu", "PianoSeminterrato", caricamento);
            }
            else Passaggio(nome == "PrimoPiano" ? "ScalaGiu" : "ScalaSu", "PianoTerra", caricamento);
            // A portal is made only for levels that PianoDelLivello puts on this floor.
            // PrimoPiano, for example, gets PortaleLivello4 to PortaleLivello6, which lead to
            // Dungeon_4 to Dungeon_6.
            for (int n = 1; n <= 10; n++)
                if (PianoDelLivello(n) == nome) Passaggio("PortaleLivello" + n, "Dungeon_" + n, caricamento).gameObject.AddComponent<TilemapRenderer>();
        };
    }

    /// <summary>The floor whose portal leads to the level, and where the level's end leads back.</summary>
    static string PianoDelLivello(int livello)
    {
        // Levels 1-3 are on PianoTerra, 4-6 on PrimoPiano, and 7 and above in the basement. A
        // level of 0 or below also gives PianoTerra.
        return livello <= 3 ? "PianoTerra" : livello <= 6 ? "PrimoPiano" : "PianoSeminterrato";
    }

    static void Dungeon(int livello)
    {
        // Unlike the floors, a dungeon builds no camera and no spawn point, only the prefabs.
        Prefab();
        var cartello = Oggetto("Cartello");
        Testo("TestoCartello", cartello.transform, "Livello " + livello + ": sei pronto?");
        var prosegui = Con<Button>("Prosegui", cartello.transform);
        // GameObject.Find looks for an active object named "Protagonista" at build time. The field
        // gets null when there is none.
        Imposta(Con<SpawnNemici>("SpawnNemici"), "prefabNemico", prefabNemico, "prefabBoss", prefabBoss,
            "buttonProsegui", prosegui, "protagonista", GameObject.Find("Protagonista"));
        Oggetto("spawnNemici").transform.position = new Vector2(6, 0);
        // The floor is tagged "Ground" and has no rigidbody.
        Corpo("Pavimento", null, "Ground");
        // The level's end leads back to the floor that has its portal. Dungeon_5, for example,
        // returns to PrimoPiano.
        Passaggio("FineLivello", PianoDelLivello(livello), PannelloCaricamento());
    }
}
