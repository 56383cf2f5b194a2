// Stand-in for the Unity engine: the frame that the host runs, and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        private static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        private static float gameTime;

        // One frame: pending Starts, physics, Updates, coroutines, then the destroys that are due.
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            gameTime += Time.deltaTime;

            List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && Runs(b)))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (Time.deltaTime > 0)
            {
                Physics2D.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Runs(b)))
            {
                Send(behaviour, "Update");
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.owner == null || !coroutine.routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
            foreach (var pending in destroys.Where(d => d.due <= gameTime).ToList())
            {
                destroys.Remove(pending);
                Remove(pending.target);
            }
        }

        // Checked at each call, so a behaviour turned off earlier in the frame is skipped.
        private static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        // Scripts' messages are private, so they are found by name; their exceptions pass through.
        internal static void Send(MonoBehaviour target, string message, params object[] arguments)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static void Destroy(Object target, float delay)
        {
            destroys.Add((target, gameTime + delay));
        }

        // A game object goes with its children and its components.
        private static void Remove(Object target)
        {
            if (target == null)
            {
                return;
            }
            target.destroyed = true;
            if (target is GameObject gameObject)
            {
                foreach (Transform child in components.OfType<Transform>().Where(t => ReferenceEquals(t.parent, gameObject.transform)).ToList())
                {
                    Remove(child.gameObject);
                }
                gameObject.components.ForEach(Remove);
            }
            else
            {
                components.Remove((Component)target);
            }
        }

        internal static void Unload()
        {
            foreach (Component component in components.ToList())
            {
                Remove(component.gameObject);
            }
            coroutines.Clear();
            destroys.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        // In place of the engine's scene files, the host registers how each scene is built.
        public static void Register(int sceneBuildIndex, Action build)
        {
            scenes[sceneBuildIndex] = build;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Unload();
            scenes[sceneBuildIndex]();
        }
    }
}
