// Stand-in for the Unity engine: the part that runs the game. The host registers the scenes,
// loads the first and runs frames; messages go to the scripts by name, as Unity sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();

        private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> Coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        private static readonly List<Tuple<MonoBehaviour, string, float>> Invokes = new List<Tuple<MonoBehaviour, string, float>>();
        private static readonly List<KeyValuePair<Object, float>> Destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> Methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        private static bool _building;
        private static string _pendingScene;

        /// <summary>The boxes GUI.Box drew in the last frame.</summary>
        public static readonly List<Rect> Boxes = new List<Rect>();

        internal static string ActiveScene { get; private set; }

        /// <summary>The builder creates the scene's objects; Awake and OnEnable follow once it returns.</summary>
        public static void RegisterScene(string name, Action build)
        {
            Scenes[name] = build;
        }

        public static void LoadFirstScene(string name)
        {
            LoadScene(name);
            LoadPendingScene();
        }

        /// <summary>
        /// Start where due, FixedUpdate while time runs, Update, coroutines, due Invokes, OnGUI,
        /// due Destroys, then a pending scene load.
        /// </summary>
        public static void RunFrame()
        {
            foreach (var behaviour in Live())
            {
                if (behaviour.started || !behaviour.isActiveAndEnabled)
                {
                    continue;
                }

                behaviour.started = true;
                var routine = Send(behaviour, "Start") as IEnumerator;
                if (routine != null && routine.MoveNext())
                {
                    Coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(behaviour, routine));
                }
            }

            // FixedUpdate is sent once per frame whenever time runs, where Unity calls it as many
            // times as fixed steps fit in the frame, zero or more.
            if (Time.timeScale > 0)
            {
                SendToAll("FixedUpdate");
            }

            // No LateUpdate follows, unlike Unity.
            SendToAll("Update");
            // Every yield waits exactly one frame whatever it yields, so a WaitForSeconds is not
            // honoured; a coroutine pauses while its script is disabled or inactive, where Unity
            // keeps it running on disable and stops it on deactivation.
            foreach (var coroutine in Coroutines.ToList())
            {
                if (!coroutine.Key || (coroutine.Key.isActiveAndEnabled && !coroutine.Value.MoveNext()))
                {
                    Coroutines.Remove(coroutine);
                }
            }

            Time.time += Time.deltaTime;
            foreach (var invoke in Invokes.Where(i => i.Item3 <= Time.time).ToList())
            {
                Invokes.Remove(invoke);
                if (invoke.Item1)
                {
                    Send(invoke.Item1, invoke.Item2);
                }
            }

            Boxes.Clear();
            // OnGUI is sent once per frame, where Unity sends it once for each GUI event, at least
            // layout and repaint.
            SendToAll("OnGUI");
            foreach (var destroy in Destroys.Where(d => d.Value <= Time.time).ToList())
            {
                Destroys.Remove(destroy);
                DestroyNow(destroy.Key);
            }

            LoadPendingScene();
        }

        internal static void LoadScene(string name)
        {
            if (!Scenes.ContainsKey(name))
            {
                throw new ArgumentException("No scene registered as " + name);
            }

            _pendingScene = name;
        }

        internal static void Invoke(MonoBehaviour behaviour, string methodName, float time)
        {
            Invokes.Add(Tuple.Create(behaviour, methodName, time));
        }

        internal static void Destroy(Object obj, float time)
        {
            Destroys.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void Added(Component component)
        {
            if (!_building && component.gameObject.activeInHierarchy)
            {
                Activate(component);
            }
        }

        internal static void ActiveChanged(GameObject obj)
        {
            if (_building)
            {
                return;
            }

            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToList())
            {
                if (obj.activeInHierarchy)
                {
                    Activate(behaviour);
                }
                else if (behaviour.awoken && behaviour.enabled)
                {
                    Send(behaviour, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            var script = behaviour as MonoBehaviour;
            if (_building || script == null || !script.gameObject.activeInHierarchy)
            {
                return;
            }

            if (script.enabled)
            {
                Activate(script);
            }
            else if (script.awoken)
            {
                Send(script, "OnDisable");
            }
        }

        /// <summary>Calls the method by name, public or not, when the script has one.</summary>
        internal static object Send(MonoBehaviour behaviour, string methodName, params object[] args)
        {
            var method = FindMethod(behaviour.GetType(), methodName);
            if (method == null)
            {
                return null;
            }

            try
            {
                // An exception from a script leaves RunFrame and skips the rest of the frame,
                // where Unity logs it and goes on with the other scripts.
                return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static MethodInfo FindMethod(Type type, string methodName)
        {
            var key = Tuple.Create(type, methodName);
            MethodInfo method;
            if (!Methods.TryGetValue(key, out method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }

                Methods[key] = method;
            }

            return method;
        }

        private static void Activate(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null)
            {
                return;
            }

            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }

            if (behaviour.isActiveAndEnabled)
            {
                Send(behaviour, "OnEnable");
            }
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        private static void SendToAll(string methodName)
        {
            foreach (var behaviour in Live().Where(b => b.started))
            {
                if (behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, methodName);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            var component = obj as Component;
            if (component != null)
            {
                if (component.destroyed)
                {
                    return;
                }

                var behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.awoken && behaviour.isActiveAndEnabled)
                {
                    // Only OnDisable is sent; OnDestroy never is, unlike Unity.
                    Send(behaviour, "OnDisable");
                }

                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }

            var gameObject = obj as GameObject;
            if (gameObject == null || gameObject.destroyed)
            {
                obj.destroyed = true;
                return;
            }

            foreach (var o in gameObject.Subtree().ToList())
            {
                foreach (var c in o.components.ToList())
                {
                    DestroyNow(c);
                }

                o.destroyed = true;
                Objects.Remove(o);
            }

            gameObject.transform.SetParent(null);
        }

        private static void LoadPendingScene()
        {
            if (_pendingScene == null)
            {
                return;
            }

            foreach (var obj in Objects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(obj);
            }

            Coroutines.Clear();
            Invokes.Clear();
            Destroys.Clear();
            ActiveScene = _pendingScene;
            _pendingScene = null;
            _building = true;
            try
            {
                Scenes[ActiveScene]();
            }
            finally
            {
                _building = false;
            }

            foreach (var obj in Objects.ToList())
            {
                foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.awoken && obj.activeInHierarchy)
                    {
                        Activate(behaviour);
                    }
                }
            }
        }
    }
}
