/*
 * Menu and login tests run the game in a fresh process for each Partita.Gioca call, reusing one
 * phone file across calls where login state must carry over, and inspect the printed output, often
 * only the part after a marker taken with Partita.Dopo. The leaderboard test seeds the test server
 * through Classifica before playing.
 */
using System.Linq;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoginArgoMostraIlNome()
    {
        string telefono = Partita.NuovoTelefono();
        string uscita = Partita.Gioca(telefono, Partita.LoginArgo.Concat(new[] { "show" }).ToArray());
        // The password typed at login must not be written to the phone file.
        Assert.DoesNotContain("Rossi2026", System.IO.File.ReadAllText(telefono));
        string menu = Partita.Dopo(uscita, "== Scena: MenuPrincipale ==");
        Assert.Contains("NomeGiocatore: Mario", menu);
        Assert.Contains("[bottone] Logout", menu);
        Assert.Contains("[bottone] Classifica", menu);
    }

    [Fact]
    public void LoginArgoSbagliatoOSenzaSito()
    {
        // Same steps as the Argo login, with only the password replaced.
        string[] login = Partita.LoginArgo.Select(c => c.Replace("Rossi2026", "sbagliata")).ToArray();
        Assert.Contains("Errore: Credenziali errate!", Partita.Gioca(Partita.NuovoTelefono(), login));
        // An address on a port from ServerDiProva.PortaLibera, where the game is expected to find
        // no server.
        string spento = "http://127.0.0.1:" + ServerDiProva.PortaLibera() + "/argo/";
        Assert.Contains("Errore: Impossibile connettersi al sito!", Partita.GiocaConArgo(Partita.NuovoTelefono(), spento, Partita.LoginArgo));
    }

    [Fact]
    public void LoginSpaggiariChiedeLEmail()
    {
        string uscita = Partita.Gioca(Partita.NuovoTelefono(), "click Gioca", "select Registro 1", "show",
            "type NomeUtente giulia.ferri@example.it", "type Password Ferri2026", "click Conferma");
        // From the panel shown after the e-mail placeholder on, no school code field may appear.
        string pannello = Partita.Dopo(uscita, "SegnapostoNomeUtente: E-mail");
        Assert.DoesNotContain("[campo] CodiceScuola", pannello);
        Assert.Contains("NomeGiocatore: Giulia", Partita.Dopo(uscita, "== Scena: MenuPrincipale =="));
    }

    [Fact]
    public void IlLoginRestaFinoAlLogout()
    {
        string telefono = Partita.NuovoTelefono();
        // Three runs share one phone: login, then logout, then play again.
        Partita.Gioca(telefono, Partita.LoginArgo);
        string uscita = Partita.Gioca(telefono, "click Logout", "show");
        Assert.Contains("NomeGiocatore: Mario", uscita);
        // After logout the menu must offer neither Logout nor Classifica.
        string dopo = Partita.Dopo(uscita, "NomeGiocatore: Accesso non eseguito");
        Assert.DoesNotContain("Logout", dopo);
        Assert.DoesNotContain("Classifica", dopo);
        // Gioca without a login opens the login panel.
        uscita = Partita.Gioca(telefono, "click Gioca", "show");
        Assert.Contains("NomeGiocatore: Accesso non eseguito", uscita);
        Assert.Contains("[bottone] Conferma", uscita);
    }

    [Fact]
    public void IlMenuPortaAiCreditiAlGiocoEFuori()
    {
        string telefono = Partita.NuovoTelefono();
        string uscita = Partita.Gioca(telefono, "click Crediti", "show", "click CreditiIndietro", "click Gioca", "show");
        Assert.Contains("[bottone] CreditiIndietro", uscita);
        Assert.Contains("[bottone] Conferma", Partita.Dopo(uscita, "[bottone] CreditiIndietro"));
        Partita.Gioca(telefono, Partita.LoginArgo);

        uscita = Partita.Gioca(telefono, "click Gioca", "back", "click Esci", "click Gioca");
        // Only three scene headers are expected: the menu at start, Inizio after Gioca, and the
        // menu after back and Esci. Substring drops "== Scena: " (10 characters) and the trailing
        // " ==" (3), so "== Scena: Inizio ==" of length 19 gives Substring(10, 6) = "Inizio".
        Assert.Equal(new[] { "MenuPrincipale", "Inizio", "MenuPrincipale" }, uscita.Split('\n').Where(r => r.StartsWith("== Scena: ")).Select(r => r.Substring(10, r.Length - 13)));
        Assert.EndsWith("NomeGiocatore: Mario\n== Fine ==", uscita.TrimEnd());
        Assert.Contains("== Scena: 0-Cortile ==", Partita.Gioca(telefono, "click Gioca", "click IniziaGioco"));
        Assert.Contains("== Scena: Tutorial ==", Partita.Gioca(telefono, "click Gioca", "click Tutorial"));
    }

    [Fact]
    public void LaClassificaSiSfogliaESiCambia()
    {
        ServerDiProva.Avvia();
        for (int i = 1; i <= 5; i++)
        {
            // The user key is cleared before each upload, so no upload reuses the previous one's
            // key.
            Classifica.CancellaUserkey();
            // Scores beyond the Int32 range, each one lower than the last, so Alunno1 ranks above
            // Alunno5.
            Classifica.CaricaPunteggio("Alunno" + i, 4000000000000 - i, "ITIS Galileo Galilei");
        }
        Classifica.CancellaUserkey();
        // A higher score from another school leads only the general board.
        Classifica.CaricaPunteggio("Campione", 5000000000000, "Liceo Lontano");
        string telefono = Partita.NuovoTelefono();
        Partita.Gioca(telefono, Partita.LoginArgo);

        string uscita = Partita.Gioca(telefono, "click Classifica", "click Avanti", "click Indietro", "click Cambia", "click Avanti", "click Cambia", "click EsciClassifica", "show");
        // Joining lines with commas lets one Contains match consecutive lines of a panel.
        string righe = string.Join(",", uscita.Split('\n').Select(r => r.TrimEnd('\r')));
        // The general board opens on Campione; Avanti shows Alunno4 at position 5; Cambia switches
        // to the school board led by Alunno1, whose next page starts with Alunno5 at 5; the last
        // Cambia returns to the general board.
        Assert.Contains("Posizione1: 1,Punteggio1: 5000000000000,Nome1: Campione", righe);
        Assert.Contains("Posizione1: 5,Punteggio1: 3999999999996,Nome1: Alunno4", righe);
        Assert.Contains("NomeClassifica: ITIS Galileo Galilei,Punteggio1: 3999999999999,Nome1: Alunno1", righe);
        Assert.Contains("Posizione1: 5,Punteggio1: 3999999999995,Nome1: Alunno5", righe);
        Assert.Contains("NomeClassifica: Classifica generale,Posizione1: 1,Punteggio1: 5000000000000,Nome1: Campione", righe);
        Assert.Contains("[bottone] Gioca", Partita.Dopo(uscita, "NomeClassifica: Classifica generale"));
    }
}
