// Stand-in for the Unity engine: the lifecycle messages, coroutines and the frame loop, with the host
// calls the example and the tests use (Load, Frame, Run, Unload).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame here advances engine time by exactly one fiftieth of a second. In Unity a
        /// frame lasts as long as the hardware takes, so WaitForSeconds and the other timings in
        /// this stub count frames rather than real time.
        /// </summary>
        public const int FramesPerSecond = 50;
        public const float FrameStep = 1f / FramesPerSecond;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static long frameCount { get; private set; }

        /// <summary> Engine time in seconds: frames run times the fixed step. </summary>
        public static double time => frameCount / (double)FramesPerSecond;

        /// <summary> Whether engine time has come to the moment, rounding aside. </summary>
        internal static bool Reached(double moment)
        {
            return time >= moment - 1e-9;
        }

        /// <summary> Activates the built scene, then runs the scripts' AfterSceneLoad methods. </summary>
        public static void Load(GameObject root, Assembly scripts)
        {
            root.SetActive(true);
            foreach (MethodInfo method in scripts.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                // Only AfterSceneLoad methods run in this stub. Unity also runs methods marked
                // with its other load types, such as BeforeSceneLoad, at their own points in
                // startup.
                if (method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.AfterSceneLoad)
                {
                    Call(() => method.Invoke(null, null));
                }
            }
        }

        /// <summary> One frame: Start where due, Update, coroutines, LateUpdate, for active objects only. </summary>
        public static void Frame()
        {
            frameCount++;
            foreach (Component component in Live().Where(c => !c.started && c.enabledNow))
            {
                component.started = true;
                Send(component, "Start");
            }
            Tick("Update");
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && coroutine.Ready())
                {
                    coroutine.Step();
                }
            }
            Tick("LateUpdate");
        }

        /// <summary> Runs frames for the given engine time, keeping pace with the real clock. </summary>
        public static void Run(float seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            int frames = (int)Math.Round(seconds / FrameStep);
            for (int i = 1; i <= frames; i++)
            {
                Frame();
                int ahead = (int)(i * FrameStep * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0)
                {
                    Thread.Sleep(ahead);
                }
            }
        }

        /// <summary> Destroys every object, ready for the next scene. </summary>
        public static void Unload()
        {
            while (objects.Count > 0)
            {
                Object.Destroy(objects[0]);
            }
            coroutines.Clear();
        }

        private static List<Component> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => c.enabledNow).ToList();
        }

        private static void Tick(string message)
        {
            foreach (Component component in Live())
            {
                if (component.enabledNow && component.started)
                {
                    Send(component, message);
                }
            }
        }

        /// <summary> Brings the object's and its children's scripts in step with whether they are active. </summary>
        internal static void Sync(GameObject gameObject)
        {
            bool active = gameObject.activeInHierarchy;
            foreach (Component component in gameObject.components.ToList())
            {
                if (component.destroyed || component.enabledNow == active)
                {
                    continue;
                }
                if (!active)
                {
                    component.enabledNow = false;
                    StopCoroutines(component);
                    Send(component, "OnDisable");
                    continue;
                }
                if (!component.awoken)
                {
                    component.awoken = true;
                    Send(component, "Awake");
                }
                if (gameObject.activeInHierarchy && !component.destroyed)
                {
                    component.enabledNow = true;
                    Send(component, "OnEnable");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Sync(child.gameObject);
            }
        }

        /// <summary> Calls a message method by name, whatever its access, base classes included. </summary>
        internal static bool Send(Component component, string message, params object[] args)
        {
            if (!messages.TryGetValue((component.GetType(), message), out MethodInfo method))
            {
                for (Type type = component.GetType(); method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                messages[(component.GetType(), message)] = method;
            }
            if (method == null)
            {
                return false;
            }
            Call(() => method.Invoke(component, args.Take(method.GetParameters().Length).ToArray()));
            return true;
        }

        /// <summary> As in Unity, an exception in a script is logged and the frame goes on. </summary>
        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError((e is TargetInvocationException ? e.InnerException : e).ToString());
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void StopCoroutines(Component owner)
        {
            coroutines.RemoveAll(c => c.owner == (object)owner);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator _routine;
        private object _wait;
        private double _resumeAt;
        private long _yieldedAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _routine = routine;
        }

        internal bool Ready()
        {
            switch (_wait)
            {
                case WaitForSeconds _:
                    return Engine.Reached(_resumeAt);
                case CustomYieldInstruction instruction:
                    return !instruction.keepWaiting;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    // Any other yielded value, including a nested Coroutine or WaitForEndOfFrame,
                    // resumes on the next frame here. Unity instead waits for a yielded Coroutine
                    // to finish, and resumes after WaitForEndOfFrame at the end of the same frame.
                    return Engine.frameCount > _yieldedAt;
            }
        }

        internal void Step()
        {
            bool more = false;
            Engine.Call(() => more = _routine.MoveNext());
            if (!more)
            {
                Engine.coroutines.Remove(this);
                return;
            }
            _wait = _routine.Current;
            _yieldedAt = Engine.frameCount;
            if (_wait is WaitForSeconds wait)
            {
                _resumeAt = Engine.time + wait.seconds;
            }
        }
    }
}
