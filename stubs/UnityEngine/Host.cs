// Stand-in for the Unity engine: the player loop (Host, stand-in only API), Time, Input, Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // What a host program uses to drive the stand-in engine; Unity has no such class.
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        // Destroys everything and starts over with the saves kept in persistentDataPath.
        public static void Reset(string persistentDataPath)
        {
            Engine.Clear();
            Time.ResetClock();
            Input.ResetState();
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            Random.InitState(1);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            string dir = Path.GetFullPath(persistentDataPath);
            Directory.CreateDirectory(dir);
            Application.persistentDataPath = dir;
            Application.dataPath = dir;
            PlayerPrefs.Load();
            Social.ResetActive();
            EventSystems.EventSystem.current = null;
        }

        public static void RegisterScene(int index, Action builder)
        {
            Engine.scenes[index] = builder;
        }

        // One frame: fixed steps with physics, Update, coroutines, LateUpdate, destroys, scene load.
        public static void Frame()
        {
            Engine.inFrame = true;
            try
            {
                Time.BeginFrame();
                Input.BeginFrame();
                Engine.RunPendingStarts();
                Time.fixedAccumulator += Time.deltaTimeExact;
                while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1E-7)
                {
                    Time.fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    Time.fixedTimeExact += Time.fixedDeltaTime;
                    try
                    {
                        Engine.Dispatch("FixedUpdate");
                        Physics.Step(Time.fixedDeltaTime);
                    }
                    finally
                    {
                        Time.inFixedStep = false;
                    }
                    Engine.RunPendingStarts();
                }
                Engine.RunPendingStarts();
                Engine.Dispatch("Update");
                Scheduler.Tick();
                Engine.Dispatch("LateUpdate");
                Engine.ProcessDestroys();
                Input.EndFrame();
            }
            finally
            {
                Engine.inFrame = false;
            }
            Engine.LoadPendingScene();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60f - 1E-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        // Mouse button 0 (a touch) goes down during exactly one frame, which runs now.
        public static void Tap()
        {
            Input.pendingMouseDown = true;
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.pendingKeys.Add(key);
            Frame();
        }

        public static void Focus(bool focus)
        {
            Engine.Broadcast("OnApplicationFocus", focus);
        }
    }

    public static class Time
    {
        internal static double timeExact;
        internal static double realtimeExact;
        internal static double fixedTimeExact;
        internal static double deltaTimeExact;
        internal static double fixedAccumulator;
        internal static bool inFixedStep;
        static float scale = 1f;

        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get => scale;
            set => scale = Mathf.Clamp(value, 0f, 100f);
        }

        public static float deltaTime => inFixedStep ? fixedDeltaTime : (float)deltaTimeExact;
        /// <summary>
        /// Always one sixtieth of a second in this stub; Unity reports the real time the last frame
        /// took.
        /// </summary>
        public static float unscaledDeltaTime => Host.FrameTime;
        public static float time => inFixedStep ? (float)fixedTimeExact : (float)timeExact;

        internal static void ResetClock()
        {
            timeExact = realtimeExact = fixedTimeExact = deltaTimeExact = fixedAccumulator = 0;
            scale = 1f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }

        internal static void BeginFrame()
        {
            frameCount++;
            // Each frame advances game time by exactly FrameTime times timeScale; Unity uses the
            // measured real frame time instead.
            deltaTimeExact = (double)Host.FrameTime * scale;
            timeExact += deltaTimeExact;
            realtimeExact += Host.FrameTime;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    // A host's taps and keys: each is down during exactly one frame.
    public static class Input
    {
        internal static bool pendingMouseDown;
        internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        static bool mouseDown;
        static readonly List<KeyCode> keysDown = new List<KeyCode>();

        /// <summary>
        /// Always the screen centre in this stub, since taps carry no position; Unity reports where
        /// the pointer actually is.
        /// </summary>
        public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

        /// <summary>
        /// Only button 0 can ever read as down here; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void ResetState()
        {
            pendingMouseDown = mouseDown = false;
            pendingKeys.Clear();
            keysDown.Clear();
        }

        internal static void BeginFrame()
        {
            mouseDown = pendingMouseDown;
            pendingMouseDown = false;
            keysDown.Clear();
            keysDown.AddRange(pendingKeys);
            pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            mouseDown = false;
            keysDown.Clear();
        }
    }

    public static class Debug
    {
        static readonly object gate = new object();

        internal static void WriteLine(string text)
        {
            lock (gate)
            {
                Console.Out.WriteLine(text);
            }
        }

        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => WriteLine(Text(message));
        /// <summary>
        /// Warnings and errors print exactly like Log, to standard output; Unity marks each with
        /// its own log type.
        /// </summary>
        public static void LogWarning(object message) => WriteLine(Text(message));
        public static void LogError(object message) => WriteLine(Text(message));
    }
}
