// Host: the console program: dotnet run --project host [--data DIR] [--scene NAME]; commands on standard input, the screen on standard output.
using System;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string data = "data", scene = "MainMenu";
            for (int i = 0; i + 1 < args.Length; i += 2)
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--scene") scene = args[i + 1];
            var host = new GameHost();
            Console.Write(host.Start(data, scene));
            for (string line; !host.Quit && (line = Console.ReadLine()) != null;) Console.Write(host.Run(line));
        }
    }
}
