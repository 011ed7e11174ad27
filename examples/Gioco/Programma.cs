/*
 * The start of the game: a console host that does Unity's part. It builds the scenes in code
 * (Scene), runs the frames through the engine's stand-in, reads one command a line from standard
 * input, runs a frame after each, and prints what changed: the Debug.Log lines, the scene loaded
 * and each active text that appeared or changed. Application.Quit and the end of the input end it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Programma
{
    static readonly Dictionary<Text, string> visti = new Dictionary<Text, string>();
    static bool caricata;

    static Programma()
    {
        SceneManager.sceneLoaded += (scena, modo) =>
        {
            caricata = true;
            Console.WriteLine("== Scena: " + scena.name + " ==");
        };
    }

    public static void Main()
    {
        Avvia();
        string riga;
        while (!Motore.Uscito && (riga = Console.ReadLine()) != null)
            Esegui(riga);
        Console.WriteLine("== Fine ==");
    }

    public static void Avvia()
    {
        visti.Clear();
        Motore.Costruttore = Scene.Costruttore;
        Motore.Avvia("MenuPrincipale");
        Frame();
    }

    /// <summary>A frame, and after a scene load the new scene's first frame, as Unity runs it before showing the scene.</summary>
    static void Frame()
    {
        caricata = false;
        Motore.Frame();
        if (caricata && !Motore.Uscito) Motore.Frame();
        var ora = Motore.Vivi().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Text>()).Where(t => t.enabled)
            .ToDictionary(t => t, t => t.text);
        foreach (var t in ora.Where(t => !visti.TryGetValue(t.Key, out string prima) || prima != t.Value))
            Console.WriteLine(t.Key.name + ": " + Riga(t.Value));
        visti.Clear();
        foreach (var t in ora) visti[t.Key] = t.Value;
    }

    static T Attivo<T>(string nome) where T : Component
    {
        GameObject g = GameObject.Find(nome);
        T c = g == null ? null : g.GetComponent<T>();
        if (c == null) Console.WriteLine("? nessun " + typeof(T).Name + " attivo di nome " + nome);
        return c;
    }

    /// <summary>One command of the player, then a frame (or N frames).</summary>
    public static void Esegui(string riga)
    {
        string[] p = riga.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return;
        Motore.AvviaNuovi();
        int frame = 1;
        switch (p[0])
        {
            case "click": Attivo<Button>(p[1])?.onClick.Invoke(); break;
            case "type": var campo = Attivo<InputField>(p[1]); if (campo != null) campo.text = p.Length > 2 ? p[2] : ""; break;
            case "select": var scelta = Attivo<Dropdown>(p[1]); if (scelta != null) scelta.value = int.Parse(p[2]); break;
            case "slide": var cursore = Attivo<Slider>(p[1]); if (cursore != null) cursore.value = Numero(p[2]); break;
            case "drag": Trascina(new Vector2(Numero(p[1]), Numero(p[2]))); break;
            case "release": Trascina(Vector2.zero); break;
            case "touch":
                GameObject a = GameObject.Find(p[1]), b = GameObject.Find(p[2]);
                if (a == null || b == null || !Motore.Contatto(a, b)) Console.WriteLine("? nessun contatto tra " + p[1] + " e " + p[2]);
                break;
            case "back": Motore.Tasti.Add(KeyCode.Escape); break;
            case "frames": frame = int.Parse(p[1]); break;
            case "show": Mostra(); frame = 0; break;
            default: Console.WriteLine("? comando sconosciuto: " + p[0]); frame = 0; break;
        }
        for (int i = 0; i < frame && !Motore.Uscito; i++)
        {
            Frame();
            Motore.Tasti.Clear();
        }
    }

    /// <summary>A text on one line: its lines joined by " | ".</summary>
    static string Riga(string testo) { return testo.Replace("\n", " | ").TrimEnd(' ', '|'); }

    static float Numero(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Trascina(Vector2 v)
    {
        foreach (var stick in Motore.Vivi().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<SimpleTouchController>()))
            stick.Trascina(v);
        Motore.Assi["Horizontal"] = v.x;
        Motore.Assi["Vertical"] = v.y;
    }

    static void Mostra()
    {
        foreach (GameObject g in Motore.Vivi().Where(g => g.activeInHierarchy))
        {
            if (g.GetComponent<Button>() != null) Console.WriteLine("[bottone] " + g.name);
            if (g.GetComponent<InputField>() is InputField f) Console.WriteLine("[campo] " + g.name + ": " + f.text);
            if (g.GetComponent<Dropdown>() is Dropdown d) Console.WriteLine("[scelta] " + g.name + ": " + d.value);
            if (g.GetComponent<Slider>() is Slider s) Console.WriteLine("[cursore] " + g.name + ": " + s.value);
            if (g.GetComponent<Text>() is Text t && t.enabled) Console.WriteLine("[testo] " + g.name + ": " + Riga(t.text));
        }
    }
}
