// Stand-in for the game's server: the loopback listener, the line protocol
// (<flag><CODE><TYPE>(<status>)<content>), the dispatch table and the small requests
// (handshake, device config, lock flag, ping, online count, new accounts, feedback, operator chat...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Packet
    {
        public string Code;
        public int Type;
        public string Content;
        public JsonNode Json;
        public JsonNode this[int i] => Json is JsonArray a && i < a.Count ? a[i] : null;
        public string Str(int i) => Server.Text(this[i]);
    }

    public class Client
    {
        public TcpClient Tcp;
        public Stream Stream;
        public string User;
        public string DeskId;
        public bool Closed;
        public bool PhoneAsked;
    }

    public partial class Server
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = false };

        readonly ServerSettings settings;
        readonly object gate = new object();
        readonly List<Client> clients = new List<Client>();
        readonly Dictionary<string, Action<Client, Packet>> handlers = new Dictionary<string, Action<Client, Packet>>();
        readonly HashSet<string> openCodes = new HashSet<string> { "PNG", "UDT", "SVE", "CRT", "LGI", "CCU", "NSU", "ANC" };
        TcpListener listener;
        Thread acceptThread, timerThread;
        volatile bool running;

        public Server(ServerSettings s)
        {
            settings = s;
            LoadAccounts();
            LoadPrxData();
            LoadDesks();
            On("PNG0", (c, p) => Reply(c, p, new JsonArray()));
            On("UDT0", DeviceConfig);
            On("SVE3", (c, p) => Reply(c, p, new JsonArray(settings.LockNaptien)));
            On("CRT2", (c, p) => Reply(c, p, new JsonArray("127.0.0.1", Port)));
            On("CCU0", (c, p) => { Reply(c, p, new JsonArray(Online().Count())); AskPhone(c); });
            On("NSU0", NewestAccounts);
            On("HLP0", Feedback);
            On("MSG11", OperatorChat);
            On("THM4", (c, p) => Reply(c, p, new JsonObject { ["url"] = "http://games.example/apis/avatar/upload?username=" + c.User }));
            On("INV1", (c, p) => Reply(c, p, new JsonArray()));
            On("INV2", (c, p) => Reply(c, p, new JsonArray(p.Str(0))));
            On("FRE0", (c, p) => Reply(c, p, new JsonArray(new JsonArray(), true)));
            AccountHandlers();
            DeskHandlers();
            ProxyHandlers();
        }

        public int Port { get; private set; }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, settings.Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true };
            acceptThread.Start();
            timerThread = new Thread(TimerLoop) { IsBackground = true };
            timerThread.Start();
        }

        public void Stop()
        {
            running = false;
            try { listener?.Stop(); } catch { }
            lock (gate)
            {
                foreach (var c in clients.ToList()) Close(c);
                SaveAccounts();
            }
            timerThread?.Join(1000);
        }

        // Pushes a server message (MSG255) to every logged-in player.
        public void Announce(string text)
        {
            lock (gate)
                foreach (var c in Online()) Push(c, "MSG", 255, new JsonArray(text));
        }

        void On(string command, Action<Client, Packet> h) => handlers[command] = h;

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient tcp;
                try { tcp = listener.AcceptTcpClient(); } catch { break; }
                var c = new Client { Tcp = tcp, Stream = tcp.GetStream() };
                tcp.NoDelay = true;
                lock (gate)
                {
                    clients.Add(c);
                    Send(c, "0CRT1(ok)[]");
                }
                new Thread(() => ReadLoop(c)) { IsBackground = true }.Start();
            }
        }

        void ReadLoop(Client c)
        {
            try
            {
                var reader = new StreamReader(c.Stream, new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var p = Parse(line);
                    if (p == null) continue;
                    lock (gate) Handle(c, p);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (gate) Close(c);
        }

        static Packet Parse(string line)
        {
            line = line.TrimEnd('\r');
            int i = 1, open = line.IndexOf('('), close = open < 0 ? -1 : line.IndexOf(')', open);
            if (line.Length < 2 || close < 0) return null;
            while (i < open && char.IsLetter(line[i])) i++;
            if (!int.TryParse(line.Substring(i, open - i), out int type)) return null;
            var p = new Packet { Code = line.Substring(1, i - 1), Type = type, Content = line.Substring(close + 1) };
            try { p.Json = JsonNode.Parse(p.Content); } catch (JsonException) { }
            return p;
        }

        void Handle(Client c, Packet p)
        {
            if (!handlers.TryGetValue(p.Code + p.Type, out var h))
            {
                Error(c, p, "Yêu cầu không được hỗ trợ");
                return;
            }
            if (c.User == null && !openCodes.Contains(p.Code))
            {
                Error(c, p, "Bạn chưa đăng nhập");
                return;
            }
            if (p.Json == null && p.Content.Trim().Length > 0)
            {
                Error(c, p, "Dữ liệu không hợp lệ");
                return;
            }
            try { h(c, p); }
            catch (Exception e)
            {
                Console.Error.WriteLine(p.Code + p.Type + ": " + e.Message);
                Error(c, p, "Dữ liệu không hợp lệ");
            }
        }

        void Close(Client c)
        {
            if (c.Closed) return;
            c.Closed = true;
            clients.Remove(c);
            if (c.User != null) Disconnected(c);
            try { c.Tcp.Close(); } catch { }
        }

        // ---- sending ----

        void Send(Client c, string line)
        {
            if (c.Closed) return;
            try
            {
                var bytes = Encoding.UTF8.GetBytes(line + "\n");
                c.Stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
                c.Closed = true;
                try { c.Tcp.Close(); } catch { }
            }
        }

        void Send(Client c, char flag, string code, int type, bool ok, JsonNode content) =>
            Send(c, flag + code + type + (ok ? "(ok)" : "(error)") + (content == null ? "null" : content.ToJsonString(Json)));

        void Reply(Client c, Packet p, JsonNode content, bool ok = true) => Send(c, '0', p.Code, p.Type, ok, content);
        void Error(Client c, Packet p, string message) => Reply(c, p, new JsonObject { ["message"] = message }, false);
        void Push(Client c, string code, int type, JsonNode content) => Send(c, '1', code, type, true, content);

        IEnumerable<Client> Online() => clients.Where(x => x.User != null && !x.Closed);
        Client ClientOf(string user) => Online().FirstOrDefault(x => x.User == user);

        public static string Text(JsonNode n)
        {
            if (n == null) return null;
            if (n is JsonValue v && v.TryGetValue(out string s)) return s;
            return n.ToJsonString();
        }

        public static long Num(JsonNode n)
        {
            var s = Text(n);
            return long.TryParse(s, out long x) ? x : 0;
        }

        static JsonNode Clone(JsonNode n) => n == null ? null : JsonNode.Parse(n.ToJsonString());
        static string Now() => DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");

        // ---- small requests ----

        void DeviceConfig(Client c, Packet p)
        {
            Reply(c, p, new JsonArray());
            var dns = new JsonArray();
            foreach (var d in settings.Dns) dns.Add(d);
            Push(c, "UDT", 5, new JsonObject
            {
                ["server"] = new JsonObject { ["ip"] = "127.0.0.1", ["port"] = Port },
                ["dns"] = dns
            });
        }

        void NewestAccounts(Client c, Packet p)
        {
            var list = new JsonArray();
            foreach (var a in store.Accounts.OrderByDescending(a => a.Id).Take(10))
                list.Add(new JsonObject { ["username"] = a.Name, ["avatar"] = a.Avatar, ["ncoin"] = a.Chips });
            Reply(c, p, list);
        }

        void Feedback(Client c, Packet p)
        {
            string text = p.Str(0) ?? "";
            int sep = text.IndexOf("$$$$", StringComparison.Ordinal);
            store.Feedback.Add(new JsonObject
            {
                ["username"] = c.User,
                ["option"] = sep < 0 ? "0" : text.Substring(0, sep),
                ["message"] = sep < 0 ? text : text.Substring(sep + 4),
                ["time"] = Now()
            });
            SaveAccounts();
            Reply(c, p, new JsonArray("Cảm ơn bạn đã góp ý, chúng tôi sẽ xem xét sớm nhất."));
        }

        void OperatorChat(Client c, Packet p)
        {
            var a = Account(c.User);
            string text = p.Str(0) ?? "";
            if (text.Trim().Length > 0)
            {
                a.Chat.Add(new JsonObject { ["from_username"] = a.Name, ["message"] = text });
                SaveAccounts();
            }
            var rows = new JsonArray();
            foreach (var r in a.Chat) rows.Add(Clone(r));
            Reply(c, p, rows);
        }
    }
}
