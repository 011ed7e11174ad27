/*
 * End-to-end tests drive the game as a player would. Each builds a command list from the shared
 * prefixes with Poi, runs it in a fresh process through Partita.Gioca against a phone file (often
 * pre-filled by TelefonoConLogin), and checks the printed scenes and panels with Partita.InOrdine
 * or the stored PlayerPrefs with Partita.Salvati. The music and back-button tests use GiocaQui
 * instead, which runs in the test process, so they can inspect live objects with GameObject.Find
 * and send more commands through Programma.Esegui afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GiocoTests
{
    static readonly string[] AlCortile = { "click Gioca", "click IniziaGioco" };
    /// <summary>
    /// Reaches the first dungeon: from the courtyard through the school entrance and the level 1
    /// portal, then Prosegui, which the dungeon tests need before any enemy touch.
    /// </summary>
    static readonly string[] AlDungeon1 = Poi(AlCortile, "touch Protagonista IngressoScuola", "touch Protagonista PortaleLivello1", "click Prosegui");

    /// <summary>
    /// Returns a new array, so a test that extends a shared prefix never changes it.
    /// </summary>
    static string[] Poi(string[] prima, params string[] dopo) { return prima.Concat(dopo).ToArray(); }

    [Fact]
    public void IlProtagonistaNasceDalRegistro()
    {
        // The phone holds only 500 experience points; level 3, life 8500 and NextLvl 968 are what
        // the game is expected to derive from them.
        string uscita = Partita.Gioca(Partita.TelefonoConLogin("PuntiEsperienza", "500"), Poi(AlCortile, "click Opzioni", "click Info"));
        Partita.InOrdine(uscita, "== Scena: 0-Cortile ==", "Statistiche: Livello: 3 | Vita: 8500 | Exp: 500 | NextLvl: 968", "NomeTarga: Mario Rossi\nClasseTarga: 3 B",
            "Attacco: Attacco: 72 | (bonus +0%)\nDifesa: Difesa: 72 |  (bonus +0%)\nMana: Mana: 72 | (bonus +0%)",
            "Descrizione: Sono l'alunno Mario della classe 3 B la mia media dei voti e' di: 8.5");
    }

    [Fact]
    public void LeArmiDellaMediaCambianoAttaccoEDifesa()
    {
        string uscita = Partita.Gioca(Partita.TelefonoConLogin(), Poi(AlCortile, "click Opzioni", "click Armi", "show", "click Arma2", "click ArmiTornaAlGioco", "show", "click Opzioni", "click Info"));
        // Arma2 adds 400 attack and 50 defense to the base 50 seen in other tests, giving the
        // expected 450 and 100.
        Partita.InOrdine(uscita, "TestoArma1: Attacco: 300\nTestoArma2: Attacco: 400 | Difesa: 50",
            "[bottone] Arma1\n[testo] TestoArma1: Attacco: 300\n[bottone] Arma2\n[testo] TestoArma2: Attacco: 400 | Difesa: 50\n[bottone] ArmiTornaAlGioco",
            "[bottone] Opzioni", "Attacco: Attacco: 450 | (bonus +0%)\nDifesa: Difesa: 100 |  (bonus +0%)");
        // The average shown in Info is 8.5, so only two weapons are offered and the no-weapon
        // panel must not appear.
        Assert.DoesNotContain("Arma3", uscita);
        Assert.DoesNotContain("NessunaArma", uscita);
    }

    [Fact]
    public void LeOpzioniApronoEChiudonoIPannelliEdEsciSalva()
    {
        string telefono = Partita.TelefonoConLogin();
        string uscita = Partita.Gioca(telefono, Poi(AlCortile, "click Opzioni", "show", "click Abilita", "show", "click AbilitaTornaAlGioco", "show",
            "click Opzioni", "click Info", "show", "click InfoTornaAlGioco", "click Opzioni", "click TornaAlGioco", "show", "click Esci", "show"));
        // Each show dumps the visible panel; the expected blocks follow the clicks: options menu,
        // abilities, the game screen, info, and the game screen again after TornaAlGioco.
        Partita.InOrdine(uscita, "[bottone] Armi\n[bottone] Info\n[bottone] TornaAlGioco\n[bottone] Abilita\n",
            "TestoAbilita: Abilità\n[testo] TestoAbilita: Abilità\n[bottone] AbilitaTornaAlGioco\n",
            "[bottone] Opzioni\n[bottone] Muto\n[bottone] Esci\n[testo] NomeTarga: Mario Rossi\n[testo] ClasseTarga: 3 B\n", "Attacco: Attacco: 50",
            "[testo] Descrizione: Sono l'alunno Mario della classe 3 B la mia media dei voti e' di: 8.5\n[bottone] InfoTornaAlGioco\n",
            "[bottone] Opzioni\n[bottone] Muto\n[bottone] Esci\n[testo] NomeTarga: Mario Rossi\n[testo] ClasseTarga: 3 B\n");
        // Esci ends the run, so the last printed line is the end marker.
        Assert.EndsWith("== Fine ==", uscita.TrimEnd());
        Assert.DoesNotContain("dovrebbe armi", uscita);
        // Leaving saves LivelloMaggiore; with no level finished in this run it is 0.
        Assert.Equal("0", Partita.Salvati(telefono)["LivelloMaggiore"]);
    }

    [Fact]
    public void IlPortaleDelPianoPortaAlDungeonConINemici()
    {
        // LivelloMaggiore 3 lets PortaleLivello4 on the first floor lead into Dungeon_4.
        string uscita = Partita.Gioca(Partita.TelefonoConLogin("LivelloMaggiore", "3"), Poi(AlCortile, "touch Protagonista IngressoScuola", "touch Protagonista ScalaSu", "touch Protagonista PortaleLivello4", "click Prosegui"));
        Partita.InOrdine(uscita, "== Scena: PianoTerra ==", "== Scena: PrimoPiano ==", "== Scena: Dungeon_4 ==", "Livello 4",
            "VITA NEMICO 2744", "VITA NEMICO 2744", "Statistiche: Livello: 1");
        // RegoleTests sees a third, stronger enemy at 3841 when the player has three absences;
        // this player must not get it.
        Assert.DoesNotContain("VITA NEMICO 3841", uscita);
    }

    [Fact]
    public void IlContattoColpisceEntrambiELaVittoriaDaEsperienza()
    {
        string uscita = Partita.Gioca(Partita.TelefonoConLogin(), Poi(AlCortile, "click Opzioni", "click Armi", "click Arma2", "click ArmiTornaAlGioco",
            "touch Protagonista IngressoScuola", "touch Protagonista PortaleLivello1", "click Prosegui", "touch Protagonista Nemico_0", "touch Protagonista Nemico_0", "touch Protagonista Nemico_0", "frames 2"));
        // The first touch shows the enemy at 550 and the player down from 8500 to 8300; the kill
        // then shows -350, and the victory raises the player to level 2 with 300 experience.
        Partita.InOrdine(uscita, "toccato nemico 0", "VITA NEMICO 550", "Statistiche: Livello: 1 | Vita: 8300 | Exp: 0",
            "VITA NEMICO -350", "Statistiche: Livello: 2 | Vita: 8500 | Exp: 300 | NextLvl: 440");
        // Counting whole lines checks that the dead enemy's life is printed once, not again on the
        // later touch or frames.
        Assert.Equal(1, uscita.Split('\n').Count(r => r == "VITA NEMICO -350"));
    }

    [Fact]
    public void LaMorteCaricaIlPunteggioERiportaAlMenu()
    {
        string telefono = Partita.TelefonoConLogin("Vita", "100", "PuntiEsperienza", "137");
        // With only 100 life, touching the first enemy is expected to end the run in the main
        // menu.
        string uscita = Partita.Gioca(telefono, Poi(AlDungeon1, "frames 1", "touch Protagonista Nemico_0", "frames 2"));
        Partita.InOrdine(uscita, "Statistiche: Livello: 1 | Vita: 100 | Exp: 137", "Protagonista", "== Scena: MenuPrincipale ==", "NomeGiocatore: Mario");
        // The experience is removed from the phone once the score is uploaded.
        Assert.DoesNotContain("PuntiEsperienza", Partita.Salvati(telefono).Keys);
        string[,] classifica = Classifica.ScaricaClassificaScuola("ITIS Galileo Galilei");
        // The school board must hold a row with score 137 in column 0 and the name Mario in column
        // 1.
        Assert.Contains(Enumerable.Range(0, classifica.GetLength(0)), i => classifica[i, 0] == "137" && classifica[i, 1] == "Mario");
    }

    [Fact]
    public void IlLivelloFattoApreIlPortaleSuccessivoAncheDopo()
    {
        string telefono = Partita.TelefonoConLogin("PuntiEsperienza", "4242");
        string uscita = Partita.Gioca(telefono, Poi(AlDungeon1, "touch Protagonista FineLivello", "touch Protagonista PortaleLivello3", "touch Protagonista PortaleLivello2", "click Prosegui", "click Esci"));
        // FineLivello finishes level 1; PortaleLivello3 is then refused because level 2 is not
        // done, while PortaleLivello2 opens.
        Partita.InOrdine(uscita, "Livello 2 disattivato", "Fine Livello", "Passato livello: 1", "== Scena: PianoTerra ==", "Livello 3 disattivato",
            "Fai prima i livelli precedenti! Hai fatto il livello: 1", "== Scena: Dungeon_2 ==");
        string[,] classifica = Classifica.ScaricaClassificaScuola("ITIS Galileo Galilei");
        Assert.Contains(Enumerable.Range(0, classifica.GetLength(0)), i => classifica[i, 0] == "4242");

        // A second run on the same phone file sees the saved level, so portal 2 is open from the
        // start.
        uscita = Partita.Gioca(telefono, Poi(AlCortile, "touch Protagonista IngressoScuola", "touch Protagonista PortaleLivello2"));
        Assert.DoesNotContain("Livello 2 disattivato", uscita);
        Assert.Contains("== Scena: Dungeon_2 ==", uscita);
    }

    [Fact]
    public void LaMusicaSegueLaZonaEIlVolume()
    {
        // Describes each music source as on or off, muted or not, and its volume, in the order
        // courtyard, school, battle.
        string Tracce() => string.Join(",", new[] { "MusicaCortile", "MusicaScuola", "MusicaGuerra" }.Select(n => GameObject.Find(n).GetComponent<AudioSource>())
            .Select(a => (a.enabled ? "on" : "off") + (a.mute ? " muto" : "") + " " + a.volume));
        string uscita = Partita.GiocaQui(Poi(AlCortile, "click Opzioni", "slide Volume 0.3", "click TornaAlGioco", "click Muto"));
        // The 0.3 volume reaches all three sources, while Muto mutes only the one that is on.
        Assert.Equal("on muto 0.3,off 0.3,off 0.3", Tracce());
        Assert.EndsWith("TestoMuto: Audio disattivato", uscita.TrimEnd());
        // Commands sent after GiocaQui returns act on the same live scene.
        Programma.Esegui("click Muto");
        Assert.Equal("on 0.3,off 0.3,off 0.3", Tracce());
        Programma.Esegui("touch Protagonista IngressoScuola");
        // Entering the school switches from the courtyard track to the school track.
        Assert.Equal("off 0.3,on 0.3,off 0.3", Tracce());
        Programma.Esegui("touch Protagonista PortaleLivello1");
        Programma.Esegui("click Prosegui");
        Assert.Equal("off 0.3,off 0.3,on 0.3", Tracce());
        // After unmuting, the mute icon stays hidden in the dungeon too.
        Assert.True(GameObject.Find("SegnoMuto").GetComponent<UnityEngine.UI.Image>().enabled == false);
    }

    [Fact]
    public void IlTastoIndietroChiedeSeUscire()
    {
        // Two presses of back must leave exactly one quit dialog and no joystick.
        string uscita = Partita.GiocaQui(Poi(AlCortile, "back", "back"));
        Assert.Null(GameObject.Find("Joystick"));
        Assert.DoesNotContain("Exception", uscita);
        Assert.Single(Motore.Vivi(), g => g.name == "VuoiUscire(Clone)");
        Assert.Contains("Domanda: Vuoi uscire dal gioco?", uscita);
        Programma.Esegui("click Si");
        Assert.True(Motore.Uscito);
        // Chiudi dismisses the dialog instead of quitting; the run still reaches its end marker
        // after the last show.
        Assert.EndsWith("== Fine ==", Partita.Gioca(Partita.TelefonoConLogin(), Poi(AlCortile, "back", "click Chiudi", "show")).TrimEnd());
    }
}
