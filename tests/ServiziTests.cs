/*
 * Runs the login and leaderboard classes against the server that ServerDiProva starts and checks
 * them against the data that server serves. The constructor runs before each test, so every test
 * starts with the server up and with no saved player. UtenteArgo and UtenteSpaggiari log in when
 * constructed. GiocatoreDalLogin is filled from one of them and then read back. Classifica uploads
 * scores under a stored key that a test can clear, and downloads school and general tables.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Xunit;

public class ServiziTests
{
    public ServiziTests()
    {
        // Avvia is empty, but calling it runs ServerDiProva's static constructor once per process,
        // so the port and the environment settings exist before any request.
        ServerDiProva.Avvia();
        // Clears whatever an earlier test saved, so each test sees only its own login.
        GiocatoreDalLogin.CancellaSalvataggio();
    }

    [Fact]
    public void ArgoDaIlGiocatore()
    {
        GiocatoreDalLogin.UtenteArgo(new UtenteArgo("SC18146", "mario.rossi", "Rossi2026"));
        Assert.Equal(("Mario", "Rossi", "3 B"), (GiocatoreDalLogin.Nome(), GiocatoreDalLogin.Cognome(), GiocatoreDalLogin.Classe()));
        Assert.Equal("ITIS Galileo Galilei", GiocatoreDalLogin.NomeScuola());
        // The third argument rounds both values to 6 decimals before comparing.
        Assert.Equal(8.5, GiocatoreDalLogin.MediaVotiGenerale(), 6);
        // The list is compared element by element, so the order matters as well as the content.
        Assert.Equal(new[] { "Informatica", "Inglese", "Italiano", "Matematica" }, GiocatoreDalLogin.ListaMaterieVoti());
        Assert.Equal(new[] { 9, 8.5 }, GiocatoreDalLogin.ListaVotiMateria("Matematica"));
        Assert.Equal(2, GiocatoreDalLogin.AssenzeIngiustificate());
    }

    [Fact]
    public void ArgoConIlTokenELOrario()
    {
        var utente = new UtenteArgo("SC18146", "mario.rossi", "Rossi2026");
        // Logs in a second time with the first session's Token and the flag set, instead of the
        // password, and reads name and timetable through that session.
        var conToken = new UtenteArgo("SC18146", "mario.rossi", utente.Token, true);
        Assert.Equal("Mario", conToken.Nome());
        Assert.Equal(new[] { "Informatica", "Inglese", "Italiano", "Matematica" }, conToken.ListaMaterieOrario());
    }

    [Fact]
    public void CredenzialiErrateSonoUnErroreDiProtocollo()
    {
        // ProtocolError means the server answered with an HTTP error status rather than failing to
        // connect.
        var argo = Assert.Throws<WebException>(() => new UtenteArgo("SC18146", "mario.rossi", "sbagliata"));
        var spaggiari = Assert.Throws<WebException>(() => new UtenteSpaggiari("giulia.ferri@example.it", "sbagliata"));
        Assert.Equal(WebExceptionStatus.ProtocolError, argo.Status);
        Assert.Equal(WebExceptionStatus.ProtocolError, spaggiari.Status);
    }

    [Fact]
    public void UnCertificatoNonFidatoERifiutato()
    {
        // The certificate is embedded as base64, so the test needs no file or store.
        var certificato = new X509Certificate2(Convert.FromBase64String(
            "MIIB/jCCAWegAwIBAgIUYWFDR9OUk/yrJbgWouABVarH+5swDQYJKoZIhvcNAQELBQAwEDEOMAwGA1UEAwwFcHJvdmEwIBcNMjYxMjE4MTQyMDM2WhgPMjEyNjExMjQxNDIwMzZaMBAxDjAMBgNVBAMMBXByb3ZhMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQCuxE6uViGpJUJ0EKTWZE4Ecd9AOl2Y7/7YTD3IrywTsjoLS/Y5HWvCLNZwzTCvT9jZoenbHwBlzeM4e1ZfJqulbGiZrwqDWGowaG9T6sMkJAFKzApu6+g+758jz6tq9u8bk9QXfflb1BOzrz9My+UJK5mjuRtCl5uU12GV/c5bUwIDAQABo1MwUTAdBgNVHQ4EFgQUjCdaKzMsaB+0zf6+JMSNHZd1VhkwHwYDVR0jBBgwFoAUjCdaKzMsaB+0zf6+JMSNHZd1VhkwDwYDVR0TAQH/BAUwAwEB/zANBgkqhkiG9w0BAQsFAAOBgQCNZcPPgHXo/xTEDl37OqEMfDsObKO9xFgFh+E2iVmMcBBjiJD/lE9PD4Wy8HsYmLbB7ZoWUt5LsNM4eaJrFFGPTRgyA05KTQ6rRxk+U3q6P4vQ+Dsb6LRyhWNtK+b9NDjkIxUpmvLFjutdaIgchJgAsw+G2/Dwm14BpnO39+9Vuw=="));
        var catena = new X509Chain();
        // The result of Build is ignored; the chain is only needed as an argument to the callback.
        catena.Build(certificato);
        // The callback is called directly with a chain error, and both login classes must reject
        // the certificate. Each object is built with valid credentials first, which performs a
        // real login.
        Assert.False(new UtenteArgo("SC18146", "mario.rossi", "Rossi2026").MyRemoteCertificateValidationCallback(null, certificato, catena, SslPolicyErrors.RemoteCertificateChainErrors));
        Assert.False(new UtenteSpaggiari("giulia.ferri@example.it", "Ferri2026").MyRemoteCertificateValidationCallback(null, certificato, catena, SslPolicyErrors.RemoteCertificateChainErrors));
    }

    [Fact]
    public void SpaggiariDaIlGiocatore()
    {
        GiocatoreDalLogin.UtenteSpaggiari(new UtenteSpaggiari("giulia.ferri@example.it", "Ferri2026"));
        // This account has an empty class string, unlike the UtenteArgo one.
        Assert.Equal(("Giulia", "Ferri", ""), (GiocatoreDalLogin.Nome(), GiocatoreDalLogin.Cognome(), GiocatoreDalLogin.Classe()));
        Assert.Equal("LICEO SCIENTIFICO - Enrico Fermi", GiocatoreDalLogin.NomeScuola());
        Assert.Equal(7.25, GiocatoreDalLogin.MediaVotiGenerale(), 6);
        Assert.Equal(new[] { "FISICA", "LATINO", "STORIA" }, GiocatoreDalLogin.ListaMaterieVoti());
        Assert.Equal(new[] { 6.5, 7.5 }, GiocatoreDalLogin.ListaVotiMateria("FISICA"));
        Assert.Equal(1, GiocatoreDalLogin.AssenzeIngiustificate());
    }

    [Fact]
    public void LaClassificaTieneLUltimoPunteggioDiOgniGiocatore()
    {
        // Random school names keep rows from other runs on the same server out of the school
        // table.
        string scuola = "Scuola " + Guid.NewGuid(), altra = "Scuola " + Guid.NewGuid();
        // Clearing the key makes the next upload count as a new player. Anna 300 and then 120 with
        // one key leave 120. After the key is cleared again, Anna 200 is a separate row.
        Classifica.CancellaUserkey();
        Classifica.CaricaPunteggio("Anna", 300, scuola);
        Classifica.CaricaPunteggio("Anna", 120, scuola);
        Classifica.CancellaUserkey();
        Classifica.CaricaPunteggio("Bruno", 90000, altra);
        Classifica.CancellaUserkey();
        Classifica.CaricaPunteggio("Anna", 200, scuola);

        string[,] tabella = Classifica.ScaricaClassificaScuola(scuola);
        // Cast flattens the table row by row into score, name, score, name, so this means the rows
        // are 200 Anna, then 120 Anna, highest first.
        Assert.Equal(new[] { "200", "Anna", "120", "Anna" }, tabella.Cast<string>());
        string[,] generale = Classifica.ScaricaClassificaGenerale();
        // Column 0 of the general table holds the score, which is parsed as long.
        long[] punti = Enumerable.Range(0, generale.GetLength(0)).Select(i => long.Parse(generale[i, 0])).ToArray();
        Assert.Equal(punti.OrderByDescending(p => p), punti);
        Assert.Contains(90000, punti);
    }
}
