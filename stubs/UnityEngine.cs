// A plain stand-in for the Unity engine, which can't run here: only the members the scripts in
// src/ call, plus a frame loop, flat ground at y = 0 and gravity for the host to drive them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    }

    // Keeps the Euler angles.
    public struct Quaternion
    {
        public float X, Y, Z;

        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion { X = x, Y = y, Z = z };
    }

    public static class Mathf
    {
        public static float Sign(float f) => f < 0 ? -1f : 1f;

        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public enum KeyCode
    {
        R
    }

    public static class Input
    {
        internal static ICollection<string> Held = new string[0], LastHeld = Held;

        public static bool GetButton(string buttonName) => Held.Contains(buttonName);

        // Horizontal is the only axis.
        public static float GetAxisRaw(string axisName) =>
            (GetButton("Right") ? 1 : 0) - (GetButton("Left") ? 1 : 0);

        public static bool GetKeyDown(KeyCode key) =>
            GetButton(key.ToString()) && !LastHeld.Contains(key.ToString());
    }

    public static class LayerMask
    {
        internal const int Ground = 1 << 8;

        public static int GetMask(string layerName) => layerName == "Ground" ? Ground : 0;
    }

    // Stands for its game object too.
    public class Transform
    {
        internal static readonly List<Transform> Objects = new();
        internal readonly List<Component> Components = new();
        public string name;
        public Transform parent;
        public Vector2 position;
        public Quaternion rotation;

        public Transform(string name, Transform parent = null)
        {
            this.name = name;
            this.parent = parent;
            Objects.Add(this);
        }

        public Transform root => parent == null ? this : parent.root;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { transform = this };
            Components.Add(component);
            return component;
        }

        internal IEnumerable<Component> WithChildren() =>
            Components.Concat(Objects.Where(o => o.parent == this)
                .SelectMany(o => o.WithChildren()));
    }

    public abstract class Component
    {
        public Transform transform;

        public string name => transform.name;

        public T GetComponent<T>() => transform.Components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() =>
            transform.WithChildren().OfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() =>
            Transform.Objects.SelectMany(o => o.Components).OfType<T>().ToArray();

        public static void Frame(float time, ICollection<string> held)
        {
            Input.LastHeld = Input.Held;
            Input.Held = held;

            foreach (Component component in
                FindObjectsOfType<Component>().OrderBy(c => c is not MonoBehaviour))
            {
                component.Step(time);
            }
        }

        internal abstract void Step(float time);
    }

    public class MonoBehaviour : Component
    {
        private readonly List<IEnumerator> _coroutines = new();

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                _coroutines.Add(routine);
            }
        }

        public void StopAllCoroutines() => _coroutines.Clear();

        /// <summary>
        /// Only non-public instance methods are found, so a public Update or Start is never called,
        /// unlike Unity, which calls them at any access level.
        /// </summary>
        internal void Call(string methodName) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic)
                ?.Invoke(this, null);

        internal override void Step(float time)
        {
            Call("Update");
            // Any yielded value waits exactly one frame here, unlike Unity, where a yielded
            // WaitForSeconds sets the wait.
            _coroutines.RemoveAll(routine => !routine.MoveNext());
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>
        /// Touching means being at y = 0 or below, with no colliders involved, unlike Unity, which
        /// checks real contacts.
        /// </summary>
        public bool IsTouchingLayers(int layerMask) =>
            transform.position.y <= 0 && (layerMask & LayerMask.Ground) != 0;

        internal override void Step(float time)
        {
            velocity.y -= 9.81f * time;
            transform.position.x += velocity.x * time;
            transform.position.y += velocity.y * time;

            if (transform.position.y <= 0)
            {
                transform.position.y = 0;
                velocity = default;
            }
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public class PlayableDirector : Component
    {
        /// <summary>
        /// This is a settable one-second field here, while Unity's duration is read-only and comes
        /// from the played asset.
        /// </summary>
        public float duration = 1f;
        private float _time = float.PositiveInfinity;

        public PlayState state => _time < duration ? PlayState.Playing : PlayState.Paused;

        public void Play() => _time = 0;

        internal override void Step(float time) => _time += time;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        private Action<T> _listeners;

        public void AddListener(Action<T> call) => _listeners += call;

        public void Invoke(T arg) => _listeners?.Invoke(arg);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> BuildScenes = new();
        private static Scene _activeScene;

        public static Scene GetActiveScene() => _activeScene;

        public static void LoadScene(string sceneName)
        {
            Transform.Objects.Clear();
            _activeScene.name = sceneName;
            BuildScenes[sceneName]();

            foreach (MonoBehaviour behaviour in Component.FindObjectsOfType<MonoBehaviour>())
            {
                behaviour.Call("Start");
            }
        }
    }
}
