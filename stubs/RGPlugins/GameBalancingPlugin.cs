// Stand-in for the RG game-balancing plugin (RGPlugins.GameBalancing.GameBalancingPlugin): the
// "server" is the data file RGPlugins/GameBalancing.json next to the stand-in assembly (a JSON
// object of variable name -> value). Initialize reads it into PluginsManager and, like the real
// plugin, answers on a later frame by calling the init callback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StandIns;

namespace RGPlugins.GameBalancing
{
    public static class GameBalancingPlugin
    {
        /// <summary>The data file that plays the server.</summary>
        public static string DataFile
        {
            get { return Path.Combine(AppContext.BaseDirectory, "RGPlugins", "GameBalancing.json"); }
        }

        public static void Initialize(string language, bool verboseLogs, Action onInitialized, bool useCachedValues)
        {
            RGPluginsLogs.Log("Game balancing: fetching variables (language " + language + ")");
            Dictionary<string, string> values;
            try
            {
                values = ReadVariables(DataFile);
            }
            catch (Exception e)
            {
                // A server that cannot be read never answers, so the callback is not called.
                RGPluginsLogs.Log("Game balancing: could not read " + DataFile + ": " + e.Message);
                return;
            }

            SdkCallbacks.Later(() =>
            {
                PluginsManager.SetVariables(values);
                if (verboseLogs)
                {
                    RGPluginsLogs.Log("Game balancing: " + values.Count + " variables received");
                }
                if (onInitialized != null)
                {
                    onInitialized();
                }
            });
        }

        static Dictionary<string, string> ReadVariables(string path)
        {
            JsonDocumentOptions options = new JsonDocumentOptions
            {
                CommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true
            };
            Dictionary<string, string> values = new Dictionary<string, string>();
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path), options))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    // Numbers keep their text as written; strings are given unquoted.
                    values[property.Name] = property.Value.ValueKind == JsonValueKind.String
                        ? property.Value.GetString()
                        : property.Value.GetRawText();
                }
            }
            return values;
        }
    }
}
