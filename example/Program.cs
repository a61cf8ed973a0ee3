using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// [--data DIR] [SCRIPT]: starts the game with the saves in DIR (default ./save) and runs
        /// the commands of SCRIPT, or those typed on standard input.
        /// </summary>
        public static int Main(string[] args)
        {
            string dataDir = "save";
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                    dataDir = args[++i];
                else
                    script = args[i];
            }

            TextReader input = script == null ? Console.In : new StreamReader(script);
            Game game = Game.Start(dataDir);
            try
            {
                string line;
                while ((line = input.ReadLine()) != null)
                    game.Execute(line);
            }
            finally
            {
                game.Stop();
                input.Dispose();
            }
            return 0;
        }
    }
}
