/*
 * Unit tests run game scripts in this process on scenes built by Scena.Carica, wire the scripts'
 * fields to the built objects with Motore.Imposta, and set the static InfoProtagonista values
 * directly before advancing the engine with Motore.Frame or clicking with Scena.Clic.
 * NuovoProtagonista resets those statics, since static values persist between tests. Dungeon
 * builds a dungeon scene and presses Prosegui, and Nemici then reads the spawned enemies.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RegoleTests
{
    /// <summary>
    /// Below 7 there is no weapon and the empty panel shows; 7 unlocks one, 8.5 two, 9 all four.
    /// </summary>
    [Theory]
    [InlineData(6.99, true, 0)]
    [InlineData(7, false, 1)]
    [InlineData(8.5, false, 2)]
    [InlineData(9, false, 4)]
    public void LaMediaSbloccaLeArmi(double media, bool pannelloNessunaArma, int armi)
    {
        GameObject[] bottoni = null;
        GameObject pannello = null;
        Scena.Carica("Armi", () =>
        {
            var menu = Scene.Con<InizializzazioneMenuArma>("MenuArmi");
            pannello = Scene.Oggetto("NessunaArma", menu.transform);
            bottoni = Enumerable.Range(1, 4).Select(i => Scene.Oggetto("Arma" + i, menu.transform)).ToArray();
            Motore.Imposta(menu, "PanelArma", pannello);
            for (int i = 0; i < 4; i++) Motore.Imposta(menu, "Arma" + (i + 1), bottoni[i]);
        });
        // The average is set after the scene loads and before the frame in which the menu is
        // expected to show the weapons.
        InfoProtagonista.MediaGeneraleVoti = media;
        Motore.Frame();
        Assert.Equal(pannelloNessunaArma, pannello.activeSelf);
        Assert.Equal(armi, bottoni.Count(b => b.activeSelf));
        // The unlocked buttons must be the first ones in order.
        Assert.True(bottoni.Take(armi).All(b => b.activeSelf));
    }

    [Fact]
    public void LArmaSceltaCambiaAttaccoEDifesa()
    {
        Button[] bottoni = null;
        Scena.Carica("Armi", () =>
        {
            var attiva = Scene.Con<AttivaArma>("MenuArmi");
            bottoni = Enumerable.Range(1, 4).Select(i => Scene.Con<Button>("Arma" + i, attiva.transform)).ToArray();
            for (int i = 0; i < 4; i++) Motore.Imposta(attiva, "buttonAttivaArma" + (i + 1), bottoni[i]);
        });
        Motore.Frame();
        // Subject bonuses are zeroed so that the expected values are plain sums.
        InfoProtagonista.BonusMateriaAttacco = InfoProtagonista.BonusMateriaDifesa = 0;
        InfoProtagonista.Attacco = 50;
        InfoProtagonista.Difesa = 50;

        // Arma3 sets 700 attack and 100 defense, added to the base 50 to give 750 and 150; Arma1
        // then replaces it, 50 + 300 = 350, and defense returns to 50.
        Scena.Clic(bottoni[2]);
        Assert.Equal((700, 100), (InfoProtagonista.AttaccoArma, InfoProtagonista.DifesaArma));
        Assert.Equal((750, 150), (InfoProtagonista.Attacco, InfoProtagonista.Difesa));
        Scena.Clic(bottoni[0]);
        Assert.Equal((350, 50), (InfoProtagonista.Attacco, InfoProtagonista.Difesa));
    }

    /// <summary>
    /// Resets the static player stats, which other tests leave changed, to a level 1 player with an
    /// 8.5 average.
    /// </summary>
    static void NuovoProtagonista()
    {
        InfoProtagonista.MediaGeneraleVoti = 8.5;
        InfoProtagonista.AttaccoArma = InfoProtagonista.DifesaArma = 0;
        InfoProtagonista.BonusMateriaAttacco = InfoProtagonista.BonusMateriaDifesa = InfoProtagonista.BonusMateriaMana = 0;
        InfoProtagonista.LivelloGiocatore = 1;
        InfoProtagonista.PuntiProssimoLivello = 200;
        InfoProtagonista.Attacco = InfoProtagonista.Difesa = InfoProtagonista.Mana = 50;
        InfoProtagonista.PuntiEsperienza = 0;
        InfoProtagonista.Vita = 1000;
    }

    [Fact]
    public void LEsperienzaAlzaIlLivello()
    {
        NuovoProtagonista();
        // 199 is one short of the 200 in PuntiProssimoLivello, so level and life stay unchanged.
        InfoProtagonista.PuntiEsperienza = 199;
        Assert.Equal((1, 1000), (InfoProtagonista.LivelloGiocatore, InfoProtagonista.Vita));

        InfoProtagonista.AttaccoArma = 400;
        InfoProtagonista.DifesaArma = 50;
        // Reaching 200 levels up. Each stat is expected at base plus weapon plus 10 (50 + 400 + 10
        // = 460, 50 + 50 + 10 = 110, 50 + 10 = 60), with life 8500, also saved to PlayerPrefs, and
        // a next threshold of 440.
        InfoProtagonista.PuntiEsperienza = 200;
        Assert.Equal(2, InfoProtagonista.LivelloGiocatore);
        Assert.Equal((460, 110, 60), (InfoProtagonista.Attacco, InfoProtagonista.Difesa, InfoProtagonista.Mana));
        Assert.Equal(8500, InfoProtagonista.Vita);
        Assert.Equal(440, InfoProtagonista.PuntiProssimoLivello);
        Assert.Equal(8500, PlayerPrefs.GetInt("Vita"));
    }

    [Fact]
    public void IlDannoTogliePrimaLaDifesa()
    {
        NuovoProtagonista();
        // With defense 50, 130 damage costs 80 life and 50 damage costs none.
        InfoProtagonista.Danno(130);
        Assert.Equal(920, InfoProtagonista.Vita);
        InfoProtagonista.Danno(50);
        Assert.Equal(920, InfoProtagonista.Vita);
    }

    static GameObject Dungeon(int livello, int assenze)
    {
        // Absences are set before the scene loads, because the enemies spawned while it loads
        // depend on them.
        InfoProtagonista.AssenzeIngiustificate = assenze;
        GameObject protagonista = null;
        Button prosegui = null;
        Scena.Carica("Dungeon_" + livello, () =>
        {
            protagonista = Scene.Oggetto("Protagonista");
            // Nemico and Boss become prefabs with named sprites, so Nemici can tell which one was
            // spawned.
            var nemico = Motore.Prefab(Scene.Oggetto("Nemico"));
            nemico.AddComponent<StatisticheNemico>();
            nemico.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "nemico" };
            var boss = Motore.Prefab(Scene.Oggetto("Boss"));
            boss.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "boss" };
            var spawn = Scene.Con<SpawnNemici>("SpawnNemici");
            prosegui = Scene.Con<Button>("Prosegui");
            Motore.Imposta(spawn, "prefabNemico", nemico);
            Motore.Imposta(spawn, "prefabBoss", boss);
            Motore.Imposta(spawn, "buttonProsegui", prosegui);
            Motore.Imposta(spawn, "protagonista", protagonista);
        });
        // The player stays inactive until Prosegui is clicked.
        Assert.False(protagonista.activeSelf);
        Scena.Clic(prosegui);
        Assert.True(protagonista.activeSelf);
        return protagonista;
    }

    static (int, int, string)[] Nemici()
    {
        // Collects life, attack and sprite name for each live object whose name starts with
        // Nemico_.
        return Motore.Vivi().Where(g => g.name.StartsWith("Nemico_")).Select(g => g.GetComponent<StatisticheNemico>())
            .Select(s => (s.Vita, s.Attacco, s.GetComponent<SpriteRenderer>().sprite.name)).ToArray();
    }

    [Fact]
    public void IlDungeonCresceConIlLivelloEConLeAssenze()
    {
        Dungeon(4, 3);
        // Level 4 with three absences: two equal enemies and a third, stronger one.
        Assert.Equal(new[] { (2744, 823, "nemico"), (2744, 823, "nemico"), (3841, 1152, "nemico") }, Nemici());
    }

    [Fact]
    public void IlNemicoUccisoDaLaSuaEsperienzaAncheAlQuindicesimoLivello()
    {
        NuovoProtagonista();
        Dungeon(15, 0);
        Motore.Frame();
        var nemico = GameObject.Find("Nemico_0").GetComponent<StatisticheNemico>();
        // Damage equal to its life kills the enemy; the next frame awards the experience.
        nemico.Danno(nemico.Vita);
        Motore.Frame();
        // The L suffix keeps the product in long; in int it would exceed Int32.MaxValue.
        Assert.Equal(111063L * 33280 / 1000, InfoProtagonista.PuntiEsperienza);
    }

    [Fact]
    public void IlDecimoLivelloHaIlBoss()
    {
        Dungeon(10, 0);
        // Level 10 spawns only the boss.
        Assert.Equal(new[] { (20651, 6189, "boss") }, Nemici());
    }
}
