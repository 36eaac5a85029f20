// Stand-in for the Unity engine's player loop. The example and the tests drive it: Engine.Step runs
// one frame (pending Starts, FixedUpdate steps each followed by a physics step, Update, due Invokes
// and coroutines, end-of-frame destroys and scene loads); Engine.Reset clears all of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        static float fixedAccumulator;
        static int pendingScene = -1;

        /// <summary>Raised after every reset, so other stand-ins (physics, tweens) clear their state.</summary>
        public static event Action OnReset;

        /// <summary>Registers the code that lays out a scene, run by SceneManager.LoadScene.</summary>
        public static void RegisterScene(int buildIndex, Action build)
        {
            sceneBuilders[buildIndex] = build;
        }

        /// <summary>Loads a scene at once (the first scene at start).</summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (var go in GameObject.All())
            {
                if (go.transform.parent == null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            SceneManagement.SceneManager.activeIndex = buildIndex;
            Action build;
            if (sceneBuilders.TryGetValue(buildIndex, out build))
            {
                build();
            }
        }

        internal static void RequestScene(int buildIndex)
        {
            pendingScene = buildIndex;
        }

        /// <summary>Destroys every object and clears time, input, invokes and coroutines.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.All())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            sceneBuilders.Clear();
            pendingScene = -1;
            fixedAccumulator = 0f;
            Time.ResetClock();
            Input.Reset();
            SceneManagement.SceneManager.activeIndex = 0;
            if (OnReset != null)
            {
                OnReset();
            }
        }

        /// <summary>Runs frames of frameTime seconds until the given time has passed.</summary>
        public static void Run(float seconds, float frameTime = 1f / 60f)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / frameTime));
            for (int i = 0; i < frames; i++)
            {
                Step(frameTime);
            }
        }

        /// <summary>Runs one frame of the given real length.</summary>
        public static void Step(float frameTime)
        {
            Time.BeginFrame(frameTime);
            RunStarts();

            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Call("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                RunStarts();
            }
            Time.deltaTime = frameDelta;

            // Step sends only FixedUpdate and Update. Unity also sends LateUpdate after Update and
            // the coroutines each frame, and this loop never does.
            Call("Update");
            RunInvokes();
            RunCoroutines();
            EndOfFrame();
            Input.EndFrame();
        }

        static void RunStarts()
        {
            // Unity puts no cap on these passes. Here, if new behaviours still need Start after a
            // hundred passes, they wait for the next call to RunStarts, after a fixed step or in
            // the next frame.
            for (int guard = 0; guard < 100; guard++)
            {
                bool any = false;
                foreach (var b in Snapshot())
                {
                    if (!b.started && b.awoken && b.enabledCalled && !b.destroyed)
                    {
                        b.started = true;
                        any = true;
                        CallOn(b, "Start", null);
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        static List<Behaviour> Snapshot()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return new List<Behaviour>(behaviours);
        }

        static void Call(string message)
        {
            foreach (var b in Snapshot())
            {
                if (b.started && b.enabledCalled && !b.destroyed)
                {
                    CallOn(b, message, null);
                }
            }
        }

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (!invokes.Contains(e))
                {
                    continue;
                }
                if (e.owner.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (Time.time + 1e-5f < e.due)
                {
                    continue;
                }
                invokes.Remove(e);
                if (!CallOn(e.owner, e.method, null))
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                }
            }
        }

        static void RunCoroutines()
        {
            // A coroutine started during this frame's FixedUpdate or Update is already in this
            // list, so if it yielded null it resumes in the same frame. Unity resumes it in the
            // next frame.
            foreach (var c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (Time.time + 1e-5f < c.waitUntil || (c.waitFor != null && !c.waitFor.done))
                {
                    continue;
                }
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine c)
        {
            c.waitFor = null;
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            if (y is WaitForSeconds)
            {
                c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
            }
            else if (y is Coroutine)
            {
                c.waitFor = (Coroutine)y;
            }
            else if (y is IEnumerator)
            {
                c.waitFor = StartCoroutine(c.owner, (IEnumerator)y);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == (object)owner && e.method == method);
        }

        static void EndOfFrame()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.Value <= Time.time + 1e-5f)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.wasActive)
                {
                    go.SetActiveRaw(false);
                    RefreshActive(go);
                }
                MarkDestroyed(go);
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                return;
            }
            Component c = obj as Component;
            // A Transform is not removed here; it is only marked destroyed by the last line. Unity
            // refuses to destroy a Transform and logs an error.
            if (c != null && !(c is Transform))
            {
                var b = c as Behaviour;
                if (b != null && b.enabledCalled)
                {
                    b.enabledCalled = false;
                    CallOn(b, "OnDisable", null);
                }
                if (b != null && b.awoken)
                {
                    CallOn(b, "OnDestroy", null);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Physics.Forget(c);
                return;
            }
            obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (var c in go.components.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && b.awoken)
                {
                    CallOn(b, "OnDestroy", null);
                }
                c.destroyed = true;
                Physics.Forget(c);
            }
            go.destroyed = true;
            invokes.RemoveAll(e => e.owner.gameObject == (object)go);
        }

        internal static void Register(Behaviour b)
        {
            behaviours.Add(b);
        }

        /// <summary>Brings every behaviour under go in line with its object's activation.</summary>
        internal static void RefreshActive(GameObject go)
        {
            bool active = go.activeInHierarchy;
            bool changed = active != go.wasActive;
            go.wasActive = active;
            if (active)
            {
                foreach (var c in go.components.ToArray())
                {
                    RefreshComponent(c);
                }
            }
            else if (changed)
            {
                foreach (var c in go.components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b != null && b.enabledCalled)
                    {
                        b.enabledCalled = false;
                        CallOn(b, "OnDisable", null);
                    }
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                RefreshActive(child.gameObject);
            }
        }

        internal static void RefreshComponent(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.destroyed || b.gameObject == null)
            {
                return;
            }
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                CallOn(b, "Awake", null);
            }
            bool shouldBeEnabled = active && b.enabled && !b.destroyed;
            if (shouldBeEnabled && !b.enabledCalled)
            {
                b.enabledCalled = true;
                CallOn(b, "OnEnable", null);
            }
            else if (!shouldBeEnabled && b.enabledCalled)
            {
                b.enabledCalled = false;
                CallOn(b, "OnDisable", null);
            }
        }

        /// <summary>Sends a message to every behaviour of go; true when one had the method.</summary>
        internal static bool Send(GameObject go, string method, object value)
        {
            bool received = false;
            foreach (var c in go.components.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && !b.destroyed)
                {
                    received |= CallOn(b, method, value);
                }
            }
            return received;
        }

        /// <summary>Calls a message method by name, with the value or with nothing.</summary>
        internal static bool CallOn(Behaviour target, string method, object value)
        {
            var type = target.GetType();
            string key = type.FullName + ":" + method;
            MethodInfo[] candidates;
            if (!methodCache.TryGetValue(key, out candidates))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == method && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            list.Add(m);
                        }
                    }
                }
                candidates = list.ToArray();
                methodCache[key] = candidates;
            }
            foreach (var m in candidates)
            {
                var ps = m.GetParameters();
                object[] args;
                if (ps.Length == 0)
                {
                    args = null;
                }
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
                {
                    args = new[] { value };
                }
                else
                {
                    continue;
                }
                object result;
                try
                {
                    result = m.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                    return true;
                }
                if (result is IEnumerator && target is MonoBehaviour)
                {
                    StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
                }
                return true;
            }
            return false;
        }
    }
}
