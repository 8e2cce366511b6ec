// Stand-in for the game's server: the console program. Args: [settings path] [--port N].
// Runs until killed (closing standard input does not stop it); a line "msg TEXT" pushes TEXT to every player (MSG255),
// a line "deliver" delivers every pending cash-out (status 1, with a card number and serial).
using System;
using System.IO;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "serversettings.json");
            int port = -1;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else path = args[i];
            }
            var settings = File.Exists(path) ? ServerSettings.Load(path) : new ServerSettings();
            if (port >= 0) settings.Port = port;
            var server = new Server(settings);
            server.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.StartsWith("msg ")) server.Announce(line.Substring(4));
                else if (line == "deliver") server.Deliver();
            }
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
