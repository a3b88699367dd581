// Stand-in for the Unity engine: the player loop (life cycle, frames, coroutines, scene loading).
// The start registers each scene as code and calls Frame; nothing here draws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject gameObject, double at)> doomed = new List<(GameObject, double)>();
        internal static double time;
        private static int frameCount;
        private static bool loading;
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // One frame: Start where due and Update for every enabled behaviour on an active object,
        // then the coroutines whose wait is over, the destructions that are due and a pending scene.
        public static void Frame()
        {
            frameCount++;
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in objects.ToArray().SelectMany(o => o.GetComponents<MonoBehaviour>()))
            {
                if (!Live(behaviour))
                    continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                if (Live(behaviour))
                    Call(behaviour, "Update");
            }
            foreach (Coroutine coroutine in running.ToArray())
            {
                if (!coroutine.done && coroutine.waitingOn == null && coroutine.resumeAt <= time && coroutine.steppedFrame < frameCount)
                    Step(coroutine);
            }
            foreach (var due in doomed.Where(d => d.at <= time).ToArray())
            {
                doomed.Remove(due);
                DestroyNow(due.gameObject);
            }
            StopOrphanedCoroutines();
            Input.keysDown.Clear();
            SceneManager.LoadPending();
        }

        private static bool Live(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        internal static void Call(MonoBehaviour behaviour, string name)
        {
            (Type, string) key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Awake (once) and OnEnable for the behaviours of these objects and their children that are
        // active in a scene, all gathered before any is called.
        internal static void Wake(params GameObject[] roots)
        {
            if (loading)
                return;
            MonoBehaviour[] behaviours = roots.SelectMany(Tree).Where(o => !o.prefab && o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.enabled)
                    Call(behaviour, "OnEnable");
            }
        }

        private static IEnumerable<GameObject> Tree(GameObject root) => new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        // Runs a coroutine to its next yield; one that ends resumes the coroutine waiting on it.
        private static void Step(Coroutine coroutine)
        {
            coroutine.steppedFrame = frameCount;
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                running.Remove(coroutine);
                Coroutine waiter = coroutine.waiter;
                if (waiter != null && !waiter.done)
                {
                    waiter.waitingOn = null;
                    Step(waiter);
                }
                return;
            }
            switch (coroutine.routine.Current)
            {
                case WaitForSeconds wait:
                    coroutine.resumeAt = time + wait.seconds;
                    break;
                case Coroutine child when !child.done:
                    child.waiter = coroutine;
                    coroutine.waitingOn = child;
                    break;
                default:
                    coroutine.resumeAt = time;
                    break;
            }
        }

        // Deactivating or destroying an object stops the coroutines of its behaviours.
        internal static void StopOrphanedCoroutines()
        {
            foreach (Coroutine coroutine in running.Where(c => !c.owner.gameObject.activeInHierarchy).ToArray())
            {
                coroutine.done = true;
                running.Remove(coroutine);
            }
        }

        // The callers stop the destroyed objects' coroutines once, after all their destructions.
        private static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed)
                return;
            foreach (Transform child in gameObject.transform.children.ToArray())
                DestroyNow(child.gameObject);
            gameObject.destroyed = true;
            gameObject.transform.parent = null;
            objects.Remove(gameObject);
        }

        // Destroys the whole scene, builds the next one, then wakes it.
        internal static void Load(Action build)
        {
            foreach (GameObject gameObject in objects.ToArray())
                DestroyNow(gameObject);
            StopOrphanedCoroutines();
            doomed.Clear();
            loading = true;
            build();
            loading = false;
            Wake(objects.Where(o => o.transform.parent == null).ToArray());
        }
    }

    public static class Time
    {
        public static float deltaTime => 1 / 60f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string pending;

        public static event Action<string> sceneLoaded;

        // The start registers each scene as the code that builds it.
        public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

        // Loads at the end of the frame; an unknown name is reported and loads nothing.
        public static void LoadScene(string sceneName)
        {
            if (scenes.ContainsKey(sceneName))
                pending = sceneName;
            else
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded: it is not registered.");
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            string sceneName = pending;
            pending = null;
            Engine.Load(scenes[sceneName]);
            sceneLoaded?.Invoke(sceneName);
        }
    }
}
