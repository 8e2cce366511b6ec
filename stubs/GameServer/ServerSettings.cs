// Stand-in for the game's server: its settings, read from serversettings.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    public class DeskSettings
    {
        public string Id { get; set; }
        public long Blind { get; set; } = 100;
        public long MinChips { get; set; } = 1000;
        public List<long> Coins { get; set; } = new List<long> { 100, 500, 1000, 5000 };
        public int Seats { get; set; } = 8;
    }

    public class ServerSettings
    {
        public int Port { get; set; } = 7777;
        public double StartSeconds { get; set; } = 3;
        public double BetSeconds { get; set; } = 20;
        public double StopSeconds { get; set; } = 8;
        public double FinishSeconds { get; set; } = 10;
        public int LockNaptien { get; set; }
        public long StartingChips { get; set; } = 50000;
        public bool AskPhone { get; set; }
        public string AccountsFile { get; set; } = "accounts.json";
        public string PrxDataFile { get; set; } = "prxdata.json";
        public List<string> Dns { get; set; } = new List<string>();
        public List<DeskSettings> Desks { get; set; } = new List<DeskSettings>();
        // Red discs of the next rounds, in order (for tests); when empty the discs are random.
        public List<int> Reds { get; set; } = new List<int>();

        // Relative file paths are taken from here (the settings file's folder when loaded, else the program's).
        public string BaseDirectory { get; set; } = AppContext.BaseDirectory;

        public static ServerSettings Load(string path)
        {
            var s = JsonSerializer.Deserialize<ServerSettings>(File.ReadAllText(path),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip });
            s.BaseDirectory = Path.GetDirectoryName(Path.GetFullPath(path));
            return s;
        }

        public string PathOf(string file) => Path.IsPathRooted(file) ? file : Path.Combine(BaseDirectory, file);
    }
}
