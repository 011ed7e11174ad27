// Builds the objects of a test's scene as the editor would lay them out, and runs it through the engine's stand-in.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

static class Scena
{
    /// <summary>The tests' process keeps its PlayerPrefs in a file of its own.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Prepara()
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
