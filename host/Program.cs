// The start: sets the paths, loads the Splash scene and plays the commands typed on standard input.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = null;
            for (int i = 0; i < args.Length - 1; i++)
                if (args[i] == "--data") data = args[i + 1];
            var host = new GameHost(data ?? GameHost.DefaultDataFolder(), Console.Out);
            host.Start();
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
                host.Execute(line);
            host.Stop();
            return 0;
        }
    }
}
