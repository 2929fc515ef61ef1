// Stand-in for the Unity engine's player loop, not Unity itself: the host (the start and the tests)
// runs frames and sends pause, resume and quit; scripts get Unity's messages, found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<Component> live = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static double time;
        internal static int frameCount;

        /// <summary>
        /// One frame: Start for scripts that have not started, Update for every active script, then
        /// the coroutines whose wait is over.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            time += deltaTime;
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                // Update here depends only on the object being active. Unity also skips a
                // behaviour whose enabled is false.
                if (b.started && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && frameCount > c.frame && time + 1e-6 >= c.resumeAt)
                {
                    Resume(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                Send(b, "OnApplicationPause", paused);
            }
        }

        public static void ApplicationQuit()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                Send(b, "OnApplicationQuit");
            }
        }

        /// <summary>
        /// Destroys every object, as when the player process ends; a new scene can then be built.
        /// </summary>
        public static void Shutdown()
        {
            foreach (Component c in live.ToArray())
            {
                if (c.gameObject.transform.parent == null)
                {
                    Destroy(c.gameObject);
                }
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in live)
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    list.Add(b);
                }
            }
            return list;
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b && b.gameObject.activeInHierarchy)
            {
                Send(b, "OnEnable");
            }
        }

        // Sends the messages for an object whose active state in the hierarchy has just changed,
        // and for its children that follow it.
        internal static void Activate(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    if (active)
                    {
                        Enable(b);
                    }
                    else if (b.awoken)
                    {
                        Send(b, "OnDisable");
                        coroutines.ForEach(routine => routine.done |= routine.owner == b);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject, active);
                }
            }
        }

        /// <summary>
        /// This acts at once, sending OnDisable and OnDestroy immediately. Unity's Destroy waits
        /// until the end of the current frame.
        /// </summary>
        internal static void Destroy(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Activate(go, false);
            }
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                live.Remove(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            go.transform.parent = null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        // Runs a coroutine to its next yield: WaitForSeconds waits game time, anything else a frame.
        static void Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogError(e);
                return;
            }
            c.frame = frameCount;
            c.resumeAt = c.routine.Current is WaitForSeconds wait ? time + wait.seconds : time;
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                Type[] types = Array.ConvertAll(args, a => a.GetType());
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
