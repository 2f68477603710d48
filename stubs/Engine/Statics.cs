// Stand-in for UnityEngine's static services: Debug, Screen, Application, Time, Random, Resources
// and Input (mouse button 0, fed by the host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        public static bool isPlaying => true;
    }

    // Advanced only by EngineHost.Step.
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale => 1;

        internal static void Advance(float dt)
        {
            deltaTime = unscaledDeltaTime = dt;
            time += dt;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = frameCount = 0;
        }
    }

    // A fixed seed, so runs repeat.
    public static class Random
    {
        static System.Random rng = new System.Random(1);

        public static float value => (float)rng.NextDouble();

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                    v = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1);
                while (v.magnitude > 1);
                return v;
            }
        }

        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
        public static float Range(float min, float max) => min + value * (max - min);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Add(string path, Object asset) => assets[path] = asset;
        public static T Load<T>(string path) where T : Object => assets.GetValueOrDefault(path) as T;
    }

    public static class Input
    {
        // The host's calls in order; each frame applies them up to and including one button change,
        // so a press and a release between two frames are both seen.
        static readonly Queue<(bool, Vector3)> queue = new Queue<(bool, Vector3)>();
        static bool held, down, up;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static void SetMouse(bool pressed, Vector3 position) => queue.Enqueue((pressed, position));

        internal static void Advance()
        {
            down = up = false;
            while (queue.Count > 0 && !down && !up)
            {
                (bool pressed, Vector3 position) = queue.Dequeue();
                mousePosition = position;
                down = pressed && !held;
                up = !pressed && held;
                held = pressed;
            }
        }

        internal static void Reset()
        {
            queue.Clear();
            held = down = up = false;
            mousePosition = Vector3.zero;
        }
    }
}
