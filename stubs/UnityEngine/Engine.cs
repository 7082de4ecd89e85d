// Stands in for the engine: the frame step that sends the scripts their messages, time, input,
// the application and the plain components (camera, animator, sprites).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Host side: Step runs one frame of the scene, as the engine's player loop does.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();

        public static void Step()
        {
            SceneManager.LoadPending();
            // Awake waits for this step, unlike Unity, which calls it inside AddComponent on an
            // active object. A disabled behaviour is never awoken here, while Unity awakes it
            // whenever its object is active.
            foreach (MonoBehaviour b in toAwake.ToArray())
            {
                if (b.destroyed || Receives(b))
                {
                    toAwake.Remove(b);
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToArray())
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (c is MonoBehaviour b && b.awoken)
                    {
                        if (!b.started && Receives(b))
                        {
                            b.started = true;
                            Send(b, "Start");
                        }
                        if (b.started)
                        {
                            behaviours.Add(b);
                        }
                    }
                }
            }
            // FixedUpdate runs exactly once per step, before Update, whereas Unity runs it zero or
            // more times per frame as time requires.
            behaviours.ForEach(b => Send(b, "FixedUpdate"));
            if (Application.isPlaying)
            {
                Physics2D.Simulate();
            }
            behaviours.ForEach(b => Send(b, "Update"));
            foreach (Object obj in toDestroy)
            {
                Remove(obj);
            }
            toDestroy.Clear();
            Input.EndFrame();
            Time.time += Time.deltaTime;
        }

        /// <summary>Sends a message to every behaviour on the object that takes it.</summary>
        internal static void SendToObject(GameObject o, string message, object arg)
        {
            foreach (Component c in o.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    Send(b, message, arg);
                }
            }
        }

        static bool Receives(MonoBehaviour b)
        {
            return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy
                && (Application.isPlaying || b.GetType().IsDefined(typeof(ExecuteInEditMode), true));
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && Receives(b))
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
            }
        }

        internal static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject o)
            {
                objects.Remove(o);
                o.transform.SetParent(null);
                for (int i = o.transform.childCount - 1; i >= 0; i--)
                {
                    Remove(o.transform.GetChild(i).gameObject);
                }
                o.components.ForEach(c => c.destroyed = true);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    public static class Time
    {
        /// <summary>Frames and physics steps are both 0.02 s.</summary>
        public static float deltaTime
        {
            // Fixed at 0.02 here; Unity's deltaTime is the measured time of each frame.
            get { return 0.02f; }
        }

        public static float time { get; internal set; }
    }

    public enum KeyCode { A, D, Q, S, W, X, Z, Escape, Return, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

        /// <summary>Host side: the key goes down, and reads as pressed for the next frame.</summary>
        public static void Hold(KeyCode key)
        {
            if (held.Add(key))
            {
                pressed.Add(key);
            }
        }

        /// <summary>Host side: the key goes up, and reads as released for the next frame.</summary>
        public static void Release(KeyCode key)
        {
            if (held.Remove(key))
            {
                released.Add(key);
            }
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
        }
    }

    public static class Application
    {
        public static bool isEditor { get; set; }
        public static bool isPlaying { get; set; } = true;
        public static event Action quitting;

        public static void Quit()
        {
            // This only raises quitting. Unity's Quit also ends the player, but here nothing else
            // happens, so the caller has to stop on the event.
            quitting?.Invoke();
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }
    }

    /// <summary>Keeps its parameters by name; a trigger reads as a bool that is set.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>
        /// Unity resets a trigger once a transition consumes it. Here it stays true unless SetBool
        /// overwrites it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
