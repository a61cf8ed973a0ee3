// Stand-in for Firebase Remote Config (Firebase.RemoteConfig.FirebaseRemoteConfig, ConfigValue):
// the project's published values are the data file Firebase/RemoteConfig.json next to the stand-in
// assembly. FetchAsync reads them, ActivateFetched makes them the active ones, GetValue answers
// from the active values (a key never published reads as empty, i.e. 0).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        readonly string text;

        internal ConfigValue(string text)
        {
            this.text = text;
        }

        public long LongValue
        {
            get
            {
                if (string.IsNullOrEmpty(text))
                {
                    return 0;
                }
                return long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
        }
    }

    public static class FirebaseRemoteConfig
    {
        static readonly object gate = new object();
        static Dictionary<string, string> fetched;
        static Dictionary<string, string> active = new Dictionary<string, string>();

        public static string DataFile
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Firebase", "RemoteConfig.json"); }
        }

        /// <summary>Fetches the published values; the task faults when they cannot be read.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            try
            {
                Dictionary<string, string> values = new Dictionary<string, string>();
                JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(DataFile), options))
                {
                    foreach (JsonProperty property in document.RootElement.EnumerateObject())
                    {
                        values[property.Name] = property.Value.ValueKind == JsonValueKind.String
                            ? property.Value.GetString()
                            : property.Value.GetRawText();
                    }
                }
                lock (gate)
                {
                    fetched = values;
                }
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }

        /// <summary>True when fetched values were waiting and are now active.</summary>
        public static bool ActivateFetched()
        {
            lock (gate)
            {
                if (fetched == null)
                {
                    return false;
                }
                active = fetched;
                fetched = null;
                return true;
            }
        }

        public static ConfigValue GetValue(string key)
        {
            lock (gate)
            {
                string value;
                return new ConfigValue(key != null && active.TryGetValue(key, out value) ? value : null);
            }
        }

        internal static void Reset()
        {
            lock (gate)
            {
                fetched = null;
                active = new Dictionary<string, string>();
            }
        }
    }
}
