// Stand-in for the Unity engine, which is not here: only the UnityEngine types and members that the
// scripts in src/ call, and the engine's own part of running them (Engine: creating the scene's
// objects, stepping frames that call Start and Update, and clicks that call OnMouseDown).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Q, A, W, S, Escape }

    public class GameObject
    {
        internal readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        public bool activeSelf { get; private set; } = true;

        public GameObject()
        {
            Engine.Objects.Add(this);
        }
        public void SetActive(bool value)
        {
            activeSelf = value;
        }
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var behaviour = new T { gameObject = this };
            Behaviours.Add(behaviour);
            return behaviour;
        }
    }

    public class MonoBehaviour
    {
        public GameObject gameObject { get; internal set; }
        public bool enabled { get; set; } = true;
        internal bool Started;
        internal bool Runs => enabled && gameObject.activeSelf;
    }

    public static class Input
    {
        internal static KeyCode[] Held = new KeyCode[0];

        public static bool GetKey(KeyCode key) => Held.Contains(key);
        public static bool GetKey(string name) =>
            Held.Any(key => string.Equals(key.ToString(), name, StringComparison.OrdinalIgnoreCase));
        public static float GetAxis(string axis) => axis == "Horizontal"
            ? Axis(KeyCode.LeftArrow, KeyCode.RightArrow)
            : Axis(KeyCode.DownArrow, KeyCode.UpArrow);
        static float Axis(KeyCode negative, KeyCode positive) =>
            (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random _random = new System.Random();

        /// <summary>The upper bound is exclusive.</summary>
        public static int Range(int min, int max) => _random.Next(min, max);
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Quitted = true;
        }
    }

    /// <summary>
    /// The engine's part: the objects of the one scene, frames and clicks.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        public static bool Quitted { get; internal set; }

        /// <summary>Starts an empty scene; the objects made after it are its objects.</summary>
        public static void NewScene()
        {
            Objects.Clear();
            Quitted = false;
        }
        /// <summary>
        /// One frame, with the keys held during it: Start once on each running behaviour that has
        /// not started, then Update on each running behaviour. Nothing runs after Application.Quit.
        /// </summary>
        public static void Frame(float deltaTime, params KeyCode[] held)
        {
            if (Quitted)
                return;
            Time.deltaTime = deltaTime;
            Input.Held = held;
            var behaviours = Objects.SelectMany(o => o.Behaviours).ToList();
            foreach (var behaviour in behaviours)
                if (behaviour.Runs && !behaviour.Started)
                {
                    behaviour.Started = true;
                    Send(behaviour, "Start");
                }
            foreach (var behaviour in behaviours)
                if (behaviour.Runs && behaviour.Started)
                    Send(behaviour, "Update");
        }
        public static void Click(GameObject clicked)
        {
            if (clicked.activeSelf)
                foreach (var behaviour in clicked.Behaviours)
                    Send(behaviour, "OnMouseDown");
        }
        static void Send(MonoBehaviour behaviour, string message)
        {
            behaviour.GetType()
                .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
