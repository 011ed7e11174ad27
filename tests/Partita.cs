// Runs the start (examples/Gioco) as a player would: a new process fed with commands, its output read back.
using System;
using System.Diagnostics;
using System.IO;

static class Partita
{
    public static readonly string[] LoginArgo = { "click Gioca", "type CodiceScuola SC18146", "type NomeUtente mario.rossi", "type Password Rossi2026", "click Conferma" };

    /// <summary>A file for the game's PlayerPrefs: the same file across runs is the same phone.</summary>
    public static string NuovoTelefono()
    {
        string file = Path.GetTempFileName();
        File.Delete(file);
        return file;
    }

    public static string Gioca(string telefono, params string[] comandi)
    {
        return GiocaConArgo(telefono, null, comandi);
    }

    /// <summary>A run with the game's Argo address pointed elsewhere.</summary>
    public static string GiocaConArgo(string telefono, string argo, params string[] comandi)
    {
        ServerDiProva.Avvia();
        var avvio = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gioco.exe") + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
        };
        avvio.EnvironmentVariables["PLAYERPREFS_FILE"] = telefono;
        if (argo != null) avvio.EnvironmentVariables["ARGOAPI_URL"] = argo;
        using (Process p = Process.Start(avvio))
        {
            foreach (string c in comandi) p.StandardInput.WriteLine(c);
            p.StandardInput.Close();
            string uscita = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return uscita;
        }
    }

    /// <summary>What the output shows after the last line that contains segno.</summary>
    public static string Dopo(string uscita, string segno)
    {
        int i = uscita.LastIndexOf(segno, StringComparison.Ordinal);
        if (i < 0) throw new Xunit.Sdk.XunitException("manca «" + segno + "» in:\n" + uscita);
        return uscita.Substring(i);
    }
}
