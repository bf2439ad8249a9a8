// Stand-in for Unity's player loop (frames, Start/Update messages, coroutines, Invoke, end-of-frame Destroy), driven
// by the host through Engine; also Time, Input, Screen, Application and Debug.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The fixed step of virtual game time that each frame advances.</summary>
        public const float deltaTime = 0.02f;
        /// <summary>Set by Application.Quit.</summary>
        public static volatile bool quit;

        internal static double time;
        internal static int frame;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroys = new List<Object>();
        internal static List<Routine> routines = new List<Routine>(), invokes = new List<Routine>();
        static ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator e;
            public string name;
            public double until;
            public int frame;
        }

        /// <summary>Queues an action for the start of the next frame; safe from any thread.</summary>
        public static void NextFrame(Action a) => actions.Enqueue(a);

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / deltaTime); n > 0; n--) Step();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            frame++;
            time = frame * Math.Round(deltaTime, 6);
            // Only what was queued before this frame; what these actions queue waits for the next one.
            for (int n = actions.Count; n > 0 && actions.TryDequeue(out Action a); n--)
                try { a(); } catch (Exception e) { Debug.LogError(e); }
            foreach (var b in Behaviours())
                if (!b.started && b.running)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // FixedUpdate runs exactly once per frame here, before Update, whereas Unity runs it
            // zero or more times per frame on its own fixed timestep.
            Phase("FixedUpdate");
            Phase("Update");
            foreach (var r in routines.ToArray())
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame <= frame && time >= r.until - 1e-4 && routines.Contains(r)) Advance(r);
            foreach (var r in invokes.ToArray())
                if (!r.owner) invokes.Remove(r);
                else if (time >= r.until - 1e-4 && r.owner.gameObject.activeInHierarchy)
                {
                    invokes.Remove(r);
                    Call(r.owner, r.name);
                }
            Phase("LateUpdate");
            // OnGUI is called once per frame here, whereas Unity calls it once for each GUI event,
            // so usually several times per frame.
            Phase("OnGUI");
            while (destroys.Count > 0)
            {
                var list = destroys.ToArray();
                destroys.Clear();
                foreach (var o in list) Kill(o);
            }
        }

        /// <summary>Destroys every object at once (no messages) and clears time, input, queued actions and quit.</summary>
        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            invokes.Clear();
            actions.Clear();
            time = frame = 0;
            quit = false;
            Input.SetTouches();
        }

        internal static GameObject[] Objects() => objects.ToArray();

        static Behaviour[] Behaviours() => objects.ToArray().SelectMany(g => g.components.OfType<Behaviour>().ToArray()).ToArray();

        static void Phase(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && b.running) Call(b, message);
        }

        internal static void Advance(Routine r)
        {
            try
            {
                if (!r.e.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                routines.Remove(r);
                return;
            }
            r.frame = frame + 1;
            // Any yielded value other than WaitForSeconds, including another coroutine or
            // WaitForEndOfFrame, waits only one frame here, whereas Unity waits for the nested
            // coroutine to finish or for the end of the frame.
            r.until = r.e.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = g.transform.Tree().Select(t => t.gameObject).ToArray();
                foreach (var x in tree.Where(x => x.activeInHierarchy))
                    foreach (var b in x.components.OfType<Behaviour>().ToArray())
                        if (b.awoken && b.enabled) Call(b, "OnDisable");
                foreach (var x in tree)
                    foreach (var b in x.components.OfType<Behaviour>().ToArray())
                        if (b.awoken) Call(b, "OnDestroy");
                g.transform.Attach(null);
                foreach (var x in tree)
                {
                    x.destroyed = true;
                    x.components.ForEach(c => c.destroyed = true);
                }
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.RemoveAll(x => (object)x == c);
            }
            else o.destroyed = true;
        }

        /// <summary>Calls a message method (private or public, inherited too) taking `args` (0 or 1) parameters; false if
        /// there is none. Exceptions are printed, as Unity does.</summary>
        internal static bool Call(Behaviour b, string name, int args = 0, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name, args);
            if (m == null) return false;
            try { m.Invoke(b, args == 0 ? null : new[] { arg }); }
            catch (Exception e) { Debug.LogError(e is TargetInvocationException ? e.InnerException : e); }
            return true;
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is always 0.02 in this stub, whereas Unity's deltaTime is the real length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => Engine.deltaTime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];

        /// <summary>Every following frame sees these touches until they are set again.</summary>
        public static void SetTouches(params Touch[] touches) => current = (Touch[])touches.Clone();
        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static Touch GetTouch(int index) => current[index];
    }

    public static class Screen
    {
        /// <summary>
        /// These stay at 960 by 640 unless set, whereas Unity's report the size of the display.
        /// </summary>
        public static int width = 960, height = 640;
    }

    public static class Application
    {
        static string path;

        // Default: "files" under $GAME_DATA_DIR, else under ./PersistentData. SerializedFile joins this path and its file
        // name with a backslash, which Linux keeps in the name, so its files land in that folder as "files\<name>".
        public static string persistentDataPath
        {
            get => path ?? Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Directory.GetCurrentDirectory(), "PersistentData"), "files");
            set => path = value;
        }

        /// <summary>
        /// This only sets the flag for the host to read, whereas Unity's Quit closes the player.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
