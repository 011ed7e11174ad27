// Runs the start (examples/Gioco) as a player would: a new process fed with commands, its output read back.
using System;
using System.Collections.Generic;
using System.Linq;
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

    /// <summary>A phone where an earlier run logged in to Argo and stored the given PlayerPrefs, as key and value pairs.</summary>
    public static string TelefonoConLogin(params string[] salvati)
    {
        ServerDiProva.Avvia();
        string file = NuovoTelefono();
        string[] login = { "tipoRegistro", "0", "codiceScuola", "SC18146", "nomeUtente", "mario.rossi", "token", new UtenteArgo("SC18146", "mario.rossi", "Rossi2026").Token };
        string[] tutti = login.Concat(salvati).ToArray();
        File.WriteAllLines(file, Enumerable.Range(0, tutti.Length / 2).Select(i => Uri.EscapeDataString(tutti[2 * i]) + "\t" + Uri.EscapeDataString(tutti[2 * i + 1])));
        return file;
    }

    /// <summary>The stored PlayerPrefs of a phone, as key and value.</summary>
    public static Dictionary<string, string> Salvati(string telefono)
    {
        return File.ReadAllLines(telefono).Select(r => r.Split('\t')).ToDictionary(r => Uri.UnescapeDataString(r[0]), r => Uri.UnescapeDataString(r[1]));
    }

    /// <summary>A run in this process, with the phone of the tests' process, so that the test can look at the objects afterwards.</summary>
    public static string GiocaQui(params string[] comandi)
    {
        ServerDiProva.Avvia();
        GiocatoreDalLogin.CancellaSalvataggio();
        GiocatoreDalLogin.UtenteArgo(new UtenteArgo("SC18146", "mario.rossi", "Rossi2026"));
        var uscita = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(uscita);
        try
        {
            Programma.Avvia();
            foreach (string c in comandi) Programma.Esegui(c);
        }
        finally { Console.SetOut(console); }
        return uscita.ToString();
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

    /// <summary>Checks that the output shows each piece, one after the other.</summary>
    public static void InOrdine(string uscita, params string[] pezzi)
    {
        int da = 0;
        foreach (string pezzo in pezzi)
        {
            int i = uscita.IndexOf(pezzo, da, StringComparison.Ordinal);
            if (i < 0) throw new Xunit.Sdk.XunitException("manca «" + pezzo + "» dopo il carattere " + da + " in:\n" + uscita);
            da = i + pezzo.Length;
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
