/*
 * Stand-in for Unity's modules that the game's scripts use: UnityEngine.Events, .UI,
 * .SceneManagement, .Tilemaps and .Serialization, with only the members they call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        /// <summary>Listeners set in the editor: they are copied by Instantiate, onto the copies, and called first.</summary>
        protected List<Delegate> persistenti = new List<Delegate>();
        protected List<Delegate> ascoltatori = new List<Delegate>();

        internal UnityEventBase Copia(Func<Delegate, Delegate> rimappa)
        {
            var copia = (UnityEventBase)Activator.CreateInstance(GetType());
            copia.persistenti = persistenti.Select(rimappa).ToList();
            return copia;
        }

        protected void Chiama(params object[] argomenti)
        {
            foreach (Delegate d in persistenti.Concat(ascoltatori).ToList()) d.DynamicInvoke(argomenti);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { ascoltatori.Add(call); }
        public void AddPersistentListener(UnityAction call) { persistenti.Add(call); }
        public void Invoke() { Chiama(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { ascoltatori.Add(call); }
        public void Invoke(T0 arg0) { Chiama(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour { }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
        public Graphic placeholder;
    }

    public class Dropdown : MonoBehaviour
    {
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField] int valore;

        public int value
        {
            get { return valore; }
            set
            {
                if (valore == value) return;
                valore = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly int handle;

        internal Scene(string name, int handle)
        {
            this.name = name;
            this.handle = handle;
        }

        public string name { get; }
        public bool IsValid() { return handle != 0; }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Motore.CaricaDopo(sceneName); }
        public static Scene GetActiveScene() { return Motore.Attiva; }
        public static Scene GetSceneByName(string name) { return Motore.Attiva.name == name ? Motore.Attiva : default(Scene); }

        internal static void Caricata(Scene scena)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> d in sceneLoaded.GetInvocationList())
            {
                try { d(scena, LoadSceneMode.Single); }
                catch (Exception ex) { Debug.Log(ex.GetType().Name + ": " + ex.Message + " (sceneLoaded)"); }
            }
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TilemapRenderer : Renderer { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
