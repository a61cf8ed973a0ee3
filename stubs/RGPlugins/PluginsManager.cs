// Stand-in for the RG game-balancing server's variable store (RGPlugins.PluginsManager): answers
// the variables that GameBalancingPlugin.Initialize read from the server's data file.
using System.Collections.Generic;

namespace RGPlugins
{
    public static class PluginsManager
    {
        static readonly Dictionary<string, string> variables = new Dictionary<string, string>();

        /// <summary>
        /// The server's value of the variable as text, or null when the server has no such
        /// variable or the balancing plugin has not been initialized.
        /// </summary>
        public static string GetVariableValue(string key)
        {
            if (key == null)
            {
                return null;
            }
            lock (variables)
            {
                string value;
                return variables.TryGetValue(key, out value) ? value : null;
            }
        }

        internal static void SetVariables(Dictionary<string, string> values)
        {
            lock (variables)
            {
                variables.Clear();
                foreach (KeyValuePair<string, string> pair in values)
                {
                    variables[pair.Key] = pair.Value;
                }
            }
        }
    }
}
