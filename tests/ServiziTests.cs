using System;
using System.Linq;
using System.Net;
using Xunit;

public class ServiziTests
{
    public ServiziTests()
    {
        ServerDiProva.Avvia();
        GiocatoreDalLogin.CancellaSalvataggio();
    }

    [Fact]
    public void ArgoDaIlGiocatore()
    {
        GiocatoreDalLogin.UtenteArgo(new UtenteArgo("SC18146", "mario.rossi", "Rossi2026"));
        Assert.Equal(("Mario", "Rossi", "3 B"), (GiocatoreDalLogin.Nome(), GiocatoreDalLogin.Cognome(), GiocatoreDalLogin.Classe()));
        Assert.Equal("ITIS Galileo Galilei", GiocatoreDalLogin.NomeScuola());
        Assert.Equal(8.5, GiocatoreDalLogin.MediaVotiGenerale(), 6);
        Assert.Equal(new[] { "Informatica", "Inglese", "Italiano", "Matematica" }, GiocatoreDalLogin.ListaMaterieVoti());
        Assert.Equal(new[] { 9, 8.5 }, GiocatoreDalLogin.ListaVotiMateria("Matematica"));
        Assert.Equal(2, GiocatoreDalLogin.AssenzeIngustificate());
    }

    [Fact]
    public void ArgoConIlTokenELOrario()
    {
        var utente = new UtenteArgo("SC18146", "mario.rossi", "Rossi2026");
        var conToken = new UtenteArgo("SC18146", "mario.rossi", utente.Token, true);
        Assert.Equal("Mario", conToken.Nome());
        Assert.Equal(new[] { "Informatica", "Inglese", "Italiano", "Matematica" }, conToken.ListaMaterieOrario());
    }

    [Fact]
    public void CredenzialiErrateSonoUnErroreDiProtocollo()
    {
        var argo = Assert.Throws<WebException>(() => new UtenteArgo("SC18146", "mario.rossi", "sbagliata"));
        var spaggiari = Assert.Throws<WebException>(() => new UtenteSpaggiari("giulia.ferri@example.it", "sbagliata"));
        Assert.Equal(WebExceptionStatus.ProtocolError, argo.Status);
        Assert.Equal(WebExceptionStatus.ProtocolError, spaggiari.Status);
    }

    [Fact]
    public void SpaggiariDaIlGiocatore()
    {
        GiocatoreDalLogin.UtenteSpaggiari(new UtenteSpaggiari("giulia.ferri@example.it", "Ferri2026"));
        Assert.Equal(("Giulia", "Ferri", ""), (GiocatoreDalLogin.Nome(), GiocatoreDalLogin.Cognome(), GiocatoreDalLogin.Classe()));
        Assert.Equal("LICEO SCIENTIFICO - Enrico Fermi", GiocatoreDalLogin.NomeScuola());
        Assert.Equal(7.25, GiocatoreDalLogin.MediaVotiGenerale(), 6);
        Assert.Equal(new[] { "FISICA", "LATINO", "STORIA" }, GiocatoreDalLogin.ListaMaterieVoti());
        Assert.Equal(new[] { 6.5, 7.5 }, GiocatoreDalLogin.ListaVotiMateria("FISICA"));
        Assert.Equal(0, GiocatoreDalLogin.AssenzeIngustificate());
    }

    [Fact]
    public void LaClassificaTieneLUltimoPunteggioDiOgniGiocatore()
    {
        string scuola = "Scuola " + Guid.NewGuid(), altra = "Scuola " + Guid.NewGuid();
        Classifica.CancellaUserkey();
        Classifica.CaricaPunteggio("Anna", 300, scuola);
        Classifica.CaricaPunteggio("Anna", 120, scuola);
        Classifica.CancellaUserkey();
        Classifica.CaricaPunteggio("Bruno", 90000, altra);
        Classifica.CancellaUserkey();
        Classifica.CaricaPunteggio("Anna", 200, scuola);

        string[,] tabella = Classifica.ScaricaClassificaScuola(scuola);
        Assert.Equal(new[] { "200", "Anna", "120", "Anna" }, tabella.Cast<string>());
        string[,] generale = Classifica.ScaricaClassificaGenerale();
        long[] punti = Enumerable.Range(0, generale.GetLength(0)).Select(i => long.Parse(generale[i, 0])).ToArray();
        Assert.Equal(punti.OrderByDescending(p => p), punti);
        Assert.Contains(90000, punti);
    }
}
