/*
 * Stand-in for the Unity engine: the UnityEngine namespace, with only the members that the game's
 * scripts, the plug-ins' stand-ins and the host call. Objects, components and their tree work for
 * real; Rigidbody2D, Animator, AudioSource and the renderers keep what is set on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The min and max arguments are dropped here, whereas Unity's RangeAttribute keeps them in
        /// its min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public class Object
    {
        [NonSerialized] internal bool distrutto;
        [NonSerialized] string nome;

        public virtual string name { get { return nome; } set { nome = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.distrutto; }
        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject g = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copia = Motore.Copia(g);
            copia.name = g.name + "(Clone)";
            return original is GameObject ? (T)(Object)copia : (T)(Object)copia.GetComponent(original.GetType());
        }

        public static void Destroy(Object o) { Motore.Segna(o); }

        public static void DontDestroyOnLoad(Object o)
        {
            Transform t = (o as GameObject ?? ((Component)o).gameObject).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.scena = Motore.Permanente;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> componenti = new List<Component>();
        internal bool attivo = true;
        internal SceneManagement.Scene scena;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool radice)
        {
            this.name = name;
            var t = new Transform { gameObject = this };
            componenti.Add(t);
            if (radice) Motore.Registra(this);
        }

        public Transform transform { get { return (Transform)componenti[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return attivo; } }
        public bool activeInHierarchy { get { return attivo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        internal bool NelMondo
        {
            get
            {
                Transform t = transform;
                while (t.parent != null) t = t.parent;
                return !distrutto && t.gameObject.scena.IsValid();
            }
        }

        public void SetActive(bool value)
        {
            if (attivo == value) return;
            attivo = value;
            if (value) Motore.Sveglia(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            componenti.Add(c);
            Motore.Aggiunto(c);
            return c;
        }

        public Component GetComponent(Type tipo) { return componenti.FirstOrDefault(tipo.IsInstanceOfType); }
        public T GetComponent<T>() { return componenti.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return componenti.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>()
        {
            return Albero().Where(g => g.activeInHierarchy).SelectMany(g => g.componenti.OfType<T>()).ToArray();
        }

        /// <summary>This object and all below it, parents before children.</summary>
        internal IEnumerable<GameObject> Albero()
        {
            yield return this;
            foreach (Transform f in transform.figli.ToList())
                foreach (GameObject g in f.gameObject.Albero()) yield return g;
        }

        public static GameObject Find(string name)
        {
            // Only the exact name of each live object is compared here, whereas Unity's
            // GameObject.Find treats a name with '/' as a path through the hierarchy.
            return Motore.Vivi().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Motore.Vivi().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectInterno;

        public GameObject gameObject { get { return gameObjectInterno; } internal set { gameObjectInterno = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public Component GetComponent(Type tipo) { return gameObject.GetComponent(tipo); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> figli = new List<Transform>();
        Transform padre;
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return padre; } set { SetParent(value); } }
        public int childCount { get { return figli.Count; } }
        public Transform GetChild(int i) { return figli[i]; }
        public IEnumerator GetEnumerator() { return figli.ToList().GetEnumerator(); }

        public void SetParent(Transform p)
        {
            if (padre != null) padre.figli.Remove(this);
            padre = p;
            if (p == null) return;
            p.figli.Add(this);
            Motore.Radici.Remove(gameObject);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub: changing it sends no OnEnable or OnDisable message, unlike
        /// Unity's enabled property, which does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool sveglio, avviato;

        internal bool Attivo { get { return enabled && gameObject.activeInHierarchy && !distrutto; } }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Motore.Prosegui(this, routine);
            return new Coroutine();
        }
    }

    public class Coroutine { }
    public class WaitForEndOfFrame { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector2 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")"; }

        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            return Vector3.MoveTowards(current, target, maxDistanceDelta);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
        }

        /// <summary>Follows the target as a critically damped spring that reaches it in about smoothTime.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            float omega = 2f / Math.Max(0.0001f, smoothTime);
            float x = omega * dt;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            Vector3 change = current - target;
            Vector3 temp = (currentVelocity + change * omega) * dt;
            currentVelocity = (currentVelocity - temp * omega) * exp;
            Vector3 output = target + (change + temp) * exp;
            Vector3 a = target - current, b = output - target;
            if (a.x * b.x + a.y * b.y + a.z * b.z > 0)
            {
                output = target;
                currentVelocity = zero;
            }
            return output;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 in this stub, so SmoothDamp and any per-frame movement advance by the same
        /// step each frame, unlike Unity, which gives the measured time of the last frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Motore.Tasti.Contains(key); }
        /// <summary>
        /// An axis that was never set gives 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return Motore.Assi.TryGetValue(axisName, out float v) ? v : 0; }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>
        /// Always Android here, whatever machine runs the code, unlike Unity, which reports the
        /// platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Only sets Motore.Uscito, unlike Unity, which shuts the player down.
        /// </summary>
        public static void Quit() { Motore.Uscito = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Kept in the file named by PLAYERPREFS_FILE (else playerprefs.txt in the working folder), written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> valori;

        static string File { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

        static Dictionary<string, string> Valori
        {
            get
            {
                if (valori == null)
                    valori = System.IO.File.Exists(File)
                        ? System.IO.File.ReadAllLines(File).Select(r => r.Split('\t')).ToDictionary(r => Uri.UnescapeDataString(r[0]), r => Uri.UnescapeDataString(r[1]))
                        : new Dictionary<string, string>();
                return valori;
            }
        }

        static string Leggi(string key) { return Valori.TryGetValue(key, out string v) ? v : null; }
        static void Scrivi(string key, string v) { Valori[key] = v; Save(); }

        /// <summary>
        /// Values are stored as text with no type, so GetInt parses whatever was stored under the
        /// key; text that is not an integer makes int.Parse throw a FormatException, whereas Unity
        /// returns the default value when the key holds another type.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { string v = Leggi(key); return v == null ? defaultValue : int.Parse(v); }
        public static float GetFloat(string key, float defaultValue = 0) { string v = Leggi(key); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Leggi(key) ?? defaultValue; }
        public static void SetInt(string key, int value) { Scrivi(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Scrivi(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Scrivi(key, value); }
        public static void DeleteKey(string key) { Valori.Remove(key); Save(); }
        public static void DeleteAll() { Valori.Clear(); Save(); }

        public static void Save()
        {
            System.IO.File.WriteAllLines(File, Valori.Select(c => Uri.EscapeDataString(c.Key) + "\t" + Uri.EscapeDataString(c.Value ?? "")));
        }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1, mass = 1, drag, angularDrag;
        public Vector2 velocity;
        /// <summary>The sum of the forces added since the start; nothing moves the body by them.</summary>
        public Vector2 forza;

        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
        /// <summary>
        /// The transform moves at once, unlike Unity, which applies MovePosition during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { transform.position = p; }
        public void AddForce(Vector2 force) { forza += force; }
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public Collision2D(GameObject altro)
        {
            gameObject = altro;
            rigidbody = altro.GetComponent<Rigidbody2D>();
            collider = altro.GetComponent<Collider2D>();
        }

        public GameObject gameObject { get; }
        public Rigidbody2D rigidbody { get; }
        public Collider2D collider { get; }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parametri = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { parametri[name] = value; }
        public void SetBool(string name, bool value) { parametri[name] = value; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Canvas : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool mute;
        /// <summary>How many times Play was called.</summary>
        public int suonato;
        public void Play() { suonato++; }
    }
}
