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
        internal static double levelLoadTime;
        internal static bool inFixedStep;
        static float scale = 1f;

        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        public static float timeScale
        {
            get => scale;
            set
            {
                if (value < 0f || value > 100f) throw new ArgumentException("Time.timeScale is out of range. Needs to be between 0 and 100.");
                scale = value;
            }
        }

        public static float deltaTime => inFixedStep ? fixedDeltaTime : (float)deltaTimeExact;
        public static float unscaledDeltaTime => Host.FrameTime;
        public static float smoothDeltaTime => (float)deltaTimeExact;
        public static float time => inFixedStep ? (float)fixedTimeExact : (float)timeExact;
        public static float fixedTime => (float)fixedTimeExact;
        public static float unscaledTime => (float)realtimeExact;
        public static float realtimeSinceStartup => (float)realtimeExact;
        public static float timeSinceLevelLoad => (float)(timeExact - levelLoadTime);

        internal static void ResetClock()
        {
            timeExact = realtimeExact = fixedTimeExact = deltaTimeExact = fixedAccumulator = levelLoadTime = 0;
            scale = 1f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }

        internal static void BeginFrame()
        {
            frameCount++;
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

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static bool pendingMouseDown;
        internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        static bool mouseDown, mouseHeld, mouseUp, mouseUpNext;
        static readonly List<KeyCode> keysDown = new List<KeyCode>();
        static readonly List<KeyCode> keysUp = new List<KeyCode>();

        public static Vector3 mousePosition => new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key) || (key == KeyCode.Mouse0 && mouseDown);
        public static bool GetKey(KeyCode key) => keysDown.Contains(key) || (key == KeyCode.Mouse0 && mouseHeld);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key) || (key == KeyCode.Mouse0 && mouseUp);
        public static bool anyKeyDown => mouseDown || keysDown.Count > 0;
        public static bool anyKey => mouseHeld || keysDown.Count > 0;
        public static int touchCount => mouseHeld ? 1 : 0;
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; } = true;

        public static Touch GetTouch(int index)
        {
            if (index != 0 || !mouseHeld) throw new ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0, position = mousePosition, phase = TouchPhase.Began };
        }

        internal static void ResetState()
        {
            pendingMouseDown = mouseDown = mouseHeld = mouseUp = mouseUpNext = false;
            pendingKeys.Clear();
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void BeginFrame()
        {
            mouseUp = mouseUpNext;
            mouseUpNext = false;
            mouseDown = mouseHeld = pendingMouseDown;
            pendingMouseDown = false;
            keysDown.Clear();
            keysDown.AddRange(pendingKeys);
            pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            if (mouseHeld) mouseUpNext = true;
            mouseDown = mouseHeld = mouseUp = false;
            keysUp.Clear();
            keysUp.AddRange(keysDown);
            keysDown.Clear();
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        static readonly object gate = new object();

        public static bool isDebugBuild => true;

        internal static void WriteLine(string text)
        {
            lock (gate)
            {
                Console.Out.WriteLine(text);
            }
        }

        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => WriteLine(Text(message));
        public static void Log(object message, Object context) => WriteLine(Text(message));
        public static void LogFormat(string format, params object[] args) => WriteLine(string.Format(format, args));
        public static void LogWarning(object message) => WriteLine(Text(message));
        public static void LogWarning(object message, Object context) => WriteLine(Text(message));
        public static void LogWarningFormat(string format, params object[] args) => WriteLine(string.Format(format, args));
        public static void LogError(object message) => WriteLine(Text(message));
        public static void LogError(object message, Object context) => WriteLine(Text(message));
        public static void LogErrorFormat(string format, params object[] args) => WriteLine(string.Format(format, args));
        public static void LogException(Exception exception) => WriteLine(exception.GetType().Name + ": " + exception.Message);
        public static void LogException(Exception exception, Object context) => LogException(exception);

        public static void Assert(bool condition)
        {
            if (!condition) WriteLine("Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) WriteLine("Assertion failed: " + Text(message));
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
