// Stand-in for the engine's player loop (host side, not game code): object registry, life cycle, frames, level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal sealed class InvokeEntry { public MonoBehaviour owner; public string methodName; public float time, repeat; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Component> deferred = new List<Component>();
        static int building;
        static double clock, levelClock;
        const float Epsilon = 1e-4f;
        internal static string PendingLevel;

        // Raised by Reset so that other stand-ins clear their static state.
        public static event Action Resetting;

        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (var go in Objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            Objects.Clear(); Coroutines.Clear(); Invokes.Clear(); destroyQueue.Clear(); scenes.Clear(); deferred.Clear();
            building = 0; PendingLevel = null;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.timeSinceLevelLoad = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0; Time.timeScale = 1f; clock = levelClock = 0;
            Input.Clear();
            Debug.Errors.Clear();
            Application.loadedLevelName = "";
            Application.QuitRequested = false;
            Application.LastOpenedURL = Application.LastScreenshot = null;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Builds objects the way a scene file holds them: Awake and OnEnable run once everything exists.
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            var pending = deferred.ToList();
            deferred.Clear();
            foreach (var c in pending) if (c && c.gameObject.activeInHierarchy) Awaken(c);
        }

        // A prefab asset: it takes no part in the scene; Instantiate makes live copies of it.
        public static GameObject NewPrefab(string name) => new GameObject(name) { isAsset = true };

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0f; t < seconds - dt * 0.5f; t += dt) Step(dt);
        }

        public static void Step(float dt = 0.02f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            // Advances by the step's dt, not by wall-clock time as Unity's realtimeSinceStartup
            // does.
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            clock += Time.deltaTime;
            levelClock += Time.deltaTime;
            Time.time = (float)clock;
            Time.timeSinceLevelLoad = (float)levelClock;

            foreach (var mb in Behaviours().Where(b => b.awoken && !b.started))
                if (mb.isActiveAndEnabled && !mb.started) { mb.started = true; Messages.Call(mb, "Start"); }
            // FixedUpdate and physics run once per step with the frame's scaled dt, whereas Unity
            // runs them zero or more times per frame at the fixed timestep.
            if (Time.deltaTime > 0f)
            {
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            Graphics.Step();
            RunCoroutines(true);
            Input.EndFrame();
            foreach (var d in destroyQueue.ToList())
                if (d.time <= Time.time + Epsilon) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            if (PendingLevel != null) LoadNow();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Broadcast(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled && Messages.Has(mb, message)) Messages.Call(mb, message);
        }

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static void Awaken(Component c)
        {
            if (building > 0) { deferred.Add(c); return; }
            if (!(c is Behaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour mb) Messages.Call(mb, "Awake");
            }
            if (b && b.enabledFlag && !b.enableCalled && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                if (b is MonoBehaviour mb) Messages.Call(mb, "OnEnable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabledFlag) Awaken(b);
            else Disable(b);
        }

        static void Disable(Behaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            if (b is MonoBehaviour mb) Messages.Call(mb, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (var g in go.Tree().Where(g => g.activeInHierarchy == nowActive).ToList())
                foreach (var c in g.components.ToList())
                {
                    if (nowActive) { Awaken(c); continue; }
                    if (c is Behaviour b) Disable(b);
                    foreach (var co in Coroutines.Where(co => co.owner == c)) co.done = true;
                }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) destroyQueue.Add((obj, t > 0f ? Time.time + t : float.MinValue));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = go.Tree().ToList();
                foreach (var g in tree) foreach (var b in g.components.OfType<Behaviour>().ToList()) Disable(b);
                foreach (var g in tree)
                {
                    foreach (var c in g.components.ToList()) RemoveComponent(c);
                    g.destroyed = true;
                    Objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b) Disable(b);
                RemoveComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void RemoveComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken) Messages.Call(mb, "OnDestroy");
            c.OnRemoved();
            c.destroyed = true;
            foreach (var co in Coroutines.Where(co => co.owner == c)) co.done = true;
            Invokes.RemoveAll(i => i.owner == c);
        }

        internal static void RequestLevel(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded: no scene registered"); return; }
            PendingLevel = name;
        }

        static void LoadNow()
        {
            var name = PendingLevel;
            PendingLevel = null;
            foreach (var go in Objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            Application.loadedLevelName = name;
            Time.timeSinceLevelLoad = 0f; levelClock = 0;
            Build(scenes[name]);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            Coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            do
            {
                try
                {
                    if (!c.routine.MoveNext()) { Finish(c); return; }
                }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                c.waitingFor = c.routine.Current;
            } while (c.waitingFor is Coroutine inner && inner.done);
            c.resumeFrame = Time.frameCount + 1;
            if (c.waitingFor is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
        }

        // A coroutine waiting on this one resumes in the same frame.
        static void Finish(Coroutine c)
        {
            c.done = true;
            foreach (var parent in Coroutines.Where(p => !p.done && p.waitingFor == c).ToList()) Advance(parent);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in Coroutines.ToList())
            {
                if (c.done || (c.waitingFor is WaitForEndOfFrame) != endOfFrame) continue;
                bool ready = c.waitingFor switch
                {
                    WaitForEndOfFrame _ => true,
                    WaitForSeconds _ => Time.time >= c.resumeTime - Epsilon && Time.frameCount >= c.resumeFrame,
                    Coroutine inner => inner.done,
                    _ => Time.frameCount >= c.resumeFrame,
                };
                if (ready) Advance(c);
            }
            Coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeat) =>
            Invokes.Add(new InvokeEntry { owner = owner, methodName = methodName, time = Time.time + time, repeat = repeat });

        static void RunInvokes()
        {
            foreach (var i in Invokes.ToList())
            {
                if (i.time > Time.time + Epsilon || !Invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.time += i.repeat;
                else Invokes.Remove(i);
                if (i.owner) Messages.Call(i.owner, i.methodName);
            }
        }
    }
}
