// Builds the objects of a test's scene as the editor would lay them out, and runs it through the engine's stand-in.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Scena
{
    static Scena()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
    }

    /// <summary>Loads a scene named nome whose objects the builder makes; its Awake messages follow.</summary>
    public static void Carica(string nome, Action costruisci)
    {
        Motore.Costruttore = n => n == nome ? costruisci : null;
        Motore.Avvia(nome);
    }

    public static void Clic(Button b)
    {
        b.onClick.Invoke();
    }
}
