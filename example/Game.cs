using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIns;
using TeltaNex;
using UISystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The engine's part: builds the two scenes, runs frames and turns command lines into touches,
    /// button calls and looks at the screen.
    /// </summary>
    public class Game
    {
        public TextWriter Output { get; private set; }
        public string DataDir { get; private set; }

        // The data assets, one each per run, shared by both scenes.
        public SessionData Session { get; private set; }
        public RemoteData Remote { get; private set; }
        public ChallengeData Challenges { get; private set; }
        public GameDatabase Database { get; private set; }

        /// <summary>The leaderboard server stand-in, on 127.0.0.1 at a free port.</summary>
        public LeaderboardServer Server { get; private set; }

        /// <summary>
        /// A fresh start: the engine and the game's statics reset, the saves read from dataDir, the
        /// splash scene loaded and a few frames run. With an output, everything printed goes there.
        /// </summary>
        public static Game Start(string dataDir, TextWriter output = null)
        {
            if (output != null)
                Console.SetOut(output);
            Game g = new Game { Output = output ?? Console.Out, DataDir = Path.GetFullPath(dataDir) };
            Host.Reset(g.DataDir);
            SdkStandIns.ResetAll();
            ResetGameEvents();
            g.LoadAssets();
            g.Server = new LeaderboardServer(Path.Combine(g.DataDir, "leaderboard.json"));
            g.Server.Start();
            Host.RegisterScene(0, () => SplashScene.Build(g));
            Host.RegisterScene(1, () => MainScene.Build(g));
            SceneManager.LoadScene(0);
            Host.Run(0.1f);
            return g;
        }

        /// <summary>Stops the leaderboard server.</summary>
        public void Stop()
        {
            Server?.Stop();
        }

        /// <summary>
        /// GameEvents' static events back to their empty start, as in a new process: handlers of
        /// an earlier run's objects are dropped.
        /// </summary>
        static void ResetGameEvents()
        {
            foreach (FieldInfo f in typeof(GameEvents).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (f.GetValue(null) is Delegate d)
                    f.SetValue(null, d.GetInvocationList()[0]);
            }
        }

        void LoadAssets()
        {
            // The repository's src/Data, found above the program (or else the working directory).
            string dir = null;
            foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null && dir == null; d = d.Parent)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "src", "Data")))
                        dir = Path.Combine(d.FullName, "src", "Data");
                }
            }
            if (dir == null)
                throw new DirectoryNotFoundException("src/Data not found above " + AppContext.BaseDirectory);
            Session = Asset<SessionData>(dir);
            Remote = Asset<RemoteData>(dir);
            Challenges = Asset<ChallengeData>(dir);
            Database = Asset<GameDatabase>(dir);
            Session._GameDatabase = Database;
            Session._ChallengeData = Challenges;
        }

        static T Asset<T>(string dir) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = typeof(T).Name;
            string file = Path.Combine(dir, typeof(T).Name + ".json");
            if (File.Exists(file))
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            return asset;
        }

        IEnumerable<ScriptableObject> Assets()
        {
            return new ScriptableObject[] { Session, Remote, Challenges, Database };
        }

        void Print(string line)
        {
            Output.WriteLine(line);
        }

        /// <summary>Runs one command line (see README); prints an error line for a bad one.</summary>
        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                return;
            Print("> " + line);
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (w[0])
                {
                    case "wait":
                        Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                        break;
                    case "tap":
                        Host.Tap();
                        break;
                    case "call":
                        Call(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                        break;
                    case "toggle":
                        object owner = FindTarget(w[1], null);
                        Toggle toggle = (Toggle)Wiring.Field(owner.GetType(), w[2]).GetValue(owner);
                        if (!Pressable(toggle))
                            throw new Exception("the toggle " + w[1] + "." + w[2] + " is hidden or not interactable");
                        toggle.isOn = !toggle.isOn;
                        Host.Frame();
                        break;
                    case "key":
                        Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                        break;
                    case "focus":
                        Host.Focus(bool.Parse(w[1]));
                        break;
                    case "network":
                        Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                        break;
                    case "screen":
                        Screen();
                        break;
                    default:
                        Print("error: unknown command " + w[0]);
                        break;
                }
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Print("error: " + (e.GetType() == typeof(Exception) ? "" : e.GetType().Name + ": ") + e.Message);
            }
        }

        /// <summary>
        /// What a button's persistent call does: METHOD on the TYPE asset or the active TYPE
        /// component, with the argument read as the parameter's type; then one frame runs.
        /// </summary>
        public object Call(string typeName, string methodName, string arg)
        {
            object target = FindTarget(typeName, methodName);
            int given = arg == null ? 0 : 1;
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == methodName))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length < given || ps.Count(p => !p.IsOptional) > given)
                    continue;
                object[] args = ps.Select(p => p.IsOptional ? p.DefaultValue : null).ToArray();
                if (given == 1 && !TryParse(arg, ps[0].ParameterType, out args[0]))
                    continue;
                object result = m.Invoke(target, args);
                if (m.ReturnType != typeof(void))
                    Print("= " + result);
                Host.Frame();
                return result;
            }
            throw new MissingMethodException(typeName + "." + methodName + (arg == null ? "()" : "(" + arg + ")"));
        }

        static bool TryParse(string text, Type type, out object value)
        {
            value = null;
            try
            {
                if (type == typeof(string))
                    value = text;
                else if (type.IsEnum)
                    value = Enum.Parse(type, text, true);
                else if (type == typeof(bool))
                    value = bool.Parse(text);
                else
                    value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The TYPE asset, else the active component of that type (or a subclass): one in an open
        /// popup first, then one that an active button calls METHOD on, then the exact type. When
        /// buttons call METHOD on it but none is shown and interactable, nothing can press it.
        /// </summary>
        object FindTarget(string typeName, string methodName)
        {
            foreach (ScriptableObject asset in Assets())
            {
                if (asset.GetType().Name == typeName)
                    return asset;
            }
            List<ButtonCall> buttons = UnityEngine.Object.FindObjectsOfType<ButtonCall>(true).Where(c => c.method == methodName && c.target != null).ToList();
            HashSet<Component> pressable = new HashSet<Component>(buttons
                .Where(c => Pressable(c.GetComponent<Button>())).Select(c => c.target));
            Component best = null;
            int bestScore = -1;
            foreach (Component c in Components())
            {
                if (!IsA(c.GetType(), typeName) || (c is Behaviour b && !b.enabled))
                    continue;
                int score = (OpenPopup(c) != null ? 4 : 0) + (pressable.Contains(c) ? 2 : 0) + (c.GetType().Name == typeName ? 1 : 0);
                if (score > bestScore)
                {
                    best = c;
                    bestScore = score;
                }
            }
            if (best == null)
                throw new Exception("no active " + typeName);
            // A button that is hidden or off can't be pressed.
            if (buttons.Any(c => c.target == best) && !pressable.Contains(best))
                throw new Exception("the button for " + typeName + "." + methodName + " is hidden or not interactable");
            return best;
        }

        static bool IsA(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.Name == name)
                    return true;
            }
            return false;
        }

        /// <summary>Whether a button or toggle can be pressed: shown, interactable and not hidden.</summary>
        static bool Pressable(Selectable s)
        {
            return s.gameObject.activeInHierarchy && s.interactable && !Hidden(s.transform);
        }

        /// <summary>
        /// Whether t is under a hidden popup or module: both stay active while hidden; a module's
        /// animator last played its hide animation.
        /// </summary>
        static bool Hidden(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Popup p = t.GetComponent<Popup>();
                UISystem.Module m = t.GetComponent<UISystem.Module>();
                if ((p != null && !p.isActive) || (m != null && m.animator != null && m.animator.GetCurrentAnimatorStateInfo(0).IsName(UIAnimationType.Hide.ToString())))
                    return true;
            }
            return false;
        }

        /// <summary>The open popup the component is in, or null.</summary>
        static Popup OpenPopup(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Popup p = t.GetComponent<Popup>();
                if (p != null && p.isActive)
                    return p;
            }
            return null;
        }

        /// <summary>Every component of the active objects, in the order they were made.</summary>
        public static IEnumerable<Component> Components()
        {
            return UnityEngine.Object.FindObjectsOfType<Component>();
        }

        /// <summary>
        /// The open popups and their texts, the guide that shows, the main screen's texts, and the
        /// player's figures.
        /// </summary>
        void Screen()
        {
            List<Component> all = Components().ToList();
            foreach (Popup p in all.OfType<Popup>().Where(p => p.isActive))
                Print("popup " + p.popupName + ": " + Texts(p.transform));
            TutorialsHandler guides = all.OfType<TutorialsHandler>().FirstOrDefault();
            if (guides != null)
            {
                foreach (GameObject s in guides.TutorialScreens.Where(s => s.activeInHierarchy))
                    Print("guide " + s.name + ": " + Texts(s.transform));
            }
            TeltaNex.Screen main = all.OfType<TeltaNex.Screen>().FirstOrDefault();
            if (main != null)
            {
                string texts = Texts(main.transform);
                if (texts.Length > 0)
                    Print("screen " + main.screenName + ": " + texts);
            }
            if (all.OfType<Data>().Any())
            {
                SessionData s = Session;
                Print(string.Format(CultureInfo.InvariantCulture,
                    "state {0} | cash {1} | diamonds {2} | balls {3}/{4} | level {5} | power {6} speed {7} bounce {8} offline {9} | distance {10} | highest {11}",
                    s.CurrentState(), s.GetTotalCash(), s.GetCoinCount(), s.GetBallCount(), s.GetTotalBallCount(), s.GetPlayerLevel(),
                    s.GetUpgradeLevel(Upgrade.Power), s.GetUpgradeLevel(Upgrade.Speed), s.GetUpgradeLevel(Upgrade.Bounce), s.GetUpgradeLevel(Upgrade.Offline),
                    s.GetDistanceCovered(), s.GetHighestDistanceCovered()));
            }
            else
            {
                Print("scene: splash");
            }
        }

        /// <summary>The texts shown under t, none of a hidden module; a bare number is named by its object.</summary>
        static string Texts(Transform t)
        {
            return string.Join(" | ", t.GetComponentsInChildren<Text>(false)
                .Where(x => x.enabled && !string.IsNullOrWhiteSpace(x.text) && !Hidden(x.transform))
                .Select(x => (x.text.Any(char.IsLetter) ? "" : x.name + " ") + x.text.Replace("\n", " ").Trim()));
        }
    }
}
