// Stand-in for the game's server: desks, seats, chat and Xóc Đĩa rounds on timers
// (start -> bet window -> stop -> finish with four random discs and pay-outs).
// Seat 0 is the dealer ("cai_xocdia" when the house deals), seats 1..Seats are players.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Desk
    {
        public DeskSettings S;
        public string Id => S.Id;
        public readonly Dictionary<int, string> Seats = new Dictionary<int, string>();
        public readonly HashSet<string> Members = new HashSet<string>();
        public string Dealer;          // null: the house deals
        public string PendingDealer;
        public int Phase;              // 0 idle, 1 waiting for start, 2 betting, 3 stopped, 4 finished
        public DateTime Deadline;
        public readonly Dictionary<string, Dictionary<string, long>> Bets = new Dictionary<string, Dictionary<string, long>>();
        public readonly List<int> History = new List<int>();   // 0 even, 1 odd; newest last
    }

    public partial class Server
    {
        const string House = "cai_xocdia";
        static readonly string[] SlotIds = { "EVEN", "ODD", "4-0", "0-4", "3-1", "1-3" };
        static readonly int[] Rates = { 1, 1, 12, 12, 3, 3 };
        readonly List<Desk> desks = new List<Desk>();

        void LoadDesks()
        {
            var list = settings.Desks.Count > 0 ? settings.Desks : new List<DeskSettings> { new DeskSettings { Id = "XOC1" } };
            foreach (var d in list) desks.Add(new Desk { S = d });
        }

        void DeskHandlers()
        {
            On("FENSANOR1", (c, p) => Reply(c, p, DeskList()));
            On("FENSANOR2", Sit);
            On("FENSANOR3", (c, p) => Reply(c, p, new JsonArray(p[0]?.DeepClone())));
            On("FENSANOR4", (c, p) => Reply(c, p, new JsonArray()));
            On("FENSANOR5", Watch);
            On("FENSANOR9", Watch);
            On("FENSANOR6", GoOut);
            On("FENSANOR7", StandUp);
            On("GME0", Chat);
            On("GME1", (c, p) => Reply(c, p, new JsonArray(p.Str(0))));
            On("GME2", (c, p) => Error(c, p, "Bạn không có quyền mời người chơi khác ra khỏi bàn"));
            On("GME3", FindUsers);
            On("GME4", (c, p) => Reply(c, p, new JsonArray()));
            On("GME5", (c, p) => { LeaveDesk(c, false); Reply(c, p, new JsonArray()); });
            On("GME6", FindDesk);
            On("GME7", (c, p) => Reply(c, p, new JsonArray(p.Str(0))));
            On("GME8", (c, p) => Reply(c, p, new JsonArray(desks.Select(d => (JsonNode)new JsonArray(d.Id, d.S.Blind, d.S.MinChips)).ToArray())));
            On("GME9", (c, p) => Reply(c, p, new JsonArray(p.Str(0))));
            On("GME12", (c, p) => Reply(c, p, new JsonArray(Num(p[0]))));
            On("XOC1", Bet);
            On("XOC2", (c, p) => WithDesk(c, p, d => Reply(c, p, Watchers(d))));
            On("XOC3", SellSlot);
            On("XOC4", RequestDealer);
            On("XOC6", (c, p) => Reply(c, p, new JsonArray()));
            On("XOC7", (c, p) => WithDesk(c, p, d => Reply(c, p, HistoryJson(d))));
            On("XOC8", (c, p) => WithDesk(c, p, d => Reply(c, p, BetList(d))));
            On("XOC9", ResetBet);
            On("XOC11", (c, p) =>
            {
                var a = Account(c.User);
                long n = p[0] == null ? 10 : Num(p[0]);
                Reply(c, p, new JsonArray(Enumerable.Reverse(a.Rounds).Take((int)Math.Max(0, n)).Select(r => Clone(r)).ToArray()));
            });
        }

        // ---- shapes ----

        Desk DeskOf(string id) => desks.FirstOrDefault(d => d.Id == id);
        int PosOf(Desk d, string user) => d.Dealer == user ? 0 : d.Seats.Where(s => s.Value == user).Select(s => s.Key).DefaultIfEmpty(-1).First();
        int State(Desk d) => d.Phase == 2 || d.Phase == 3 ? 1 : 0;
        string Master(Desk d) => d.Dealer ?? House;
        long DealerMin(Desk d) => d.S.MinChips * 10;
        int Remaining(Desk d) => d.Phase == 2 || d.Phase == 3 ? (int)Math.Max(0, Math.Ceiling((d.Deadline - DateTime.UtcNow).TotalSeconds)) : 0;
        long Total(Desk d, string slot) => d.Bets.Values.Sum(b => b.TryGetValue(slot, out long v) ? v : 0);
        long MyBet(Desk d, string user, string slot) => user != null && d.Bets.TryGetValue(user, out var b) && b.TryGetValue(slot, out long v) ? v : 0;

        JsonArray PlayerRow(Desk d, string user)
        {
            var a = Account(user);
            return new JsonArray(user, a.Chips, PosOf(d, user), a.Avatar, a.Gift);
        }

        JsonArray Players(Desk d)
        {
            var list = new JsonArray();
            if (d.Dealer == null) list.Add(new JsonArray(House, 0, 0, "", ""));
            else list.Add(PlayerRow(d, d.Dealer));
            foreach (var s in d.Seats.OrderBy(s => s.Key)) list.Add(PlayerRow(d, s.Value));
            return list;
        }

        JsonArray Slots(Desk d, string user)
        {
            var list = new JsonArray();
            for (int i = 0; i < SlotIds.Length; i++)
                list.Add(new JsonArray(SlotIds[i], Rates[i], Total(d, SlotIds[i]), MyBet(d, user, SlotIds[i])));
            return list;
        }

        JsonArray HistoryJson(Desk d) => new JsonArray(d.History.Select(h => (JsonNode)h).ToArray());

        JsonObject JoinObject(Desk d, string user) => new JsonObject
        {
            ["ok"] = State(d),
            ["blind"] = d.S.Blind,
            ["coins"] = new JsonArray(d.S.Coins.Select(x => (JsonNode)x).ToArray()),
            ["players"] = Players(d),
            ["slots"] = Slots(d, user),
            ["time"] = d.Phase == 2 ? Remaining(d) : 0,
            ["history"] = HistoryJson(d),
            ["msg"] = ""
        };

        JsonArray DeskList() => new JsonArray(desks.Select(d => (JsonNode)new JsonArray(
            d.Id, d.Seats.Count + (d.Dealer == null ? 0 : 1), "XOCDIA", d.S.Blind, 0, State(d), d.S.MinChips, Master(d), d.S.Seats)).ToArray());

        JsonArray Watchers(Desk d)
        {
            var list = new JsonArray();
            foreach (var u in d.Members.Where(u => PosOf(d, u) < 0).OrderBy(u => u))
            {
                var a = Account(u);
                list.Add(new JsonArray(u, a.Chips, a.Avatar, a.Gift));
            }
            return list;
        }

        JsonArray BetList(Desk d)
        {
            var list = new JsonArray();
            foreach (var (user, slot, amount) in d.Bets.SelectMany(b => b.Value.Select(s => (b.Key, s.Key, s.Value))).OrderByDescending(x => x.Item3))
                list.Add(new JsonArray(user, amount, slot));
            return list;
        }

        void ToDesk(Desk d, string code, int type, JsonNode content, Client except = null)
        {
            string line = "1" + code + type + "(ok)" + content.ToJsonString(Json);
            foreach (var c in Online().Where(x => x.DeskId == d.Id && x != except).ToList()) Send(c, line);
        }

        void UpdateTable(Desk d, string msg) =>
            ToDesk(d, "XOC", 4, new JsonArray(State(d), Players(d), Slots(d, null), d.S.Blind, msg, d.Id));

        void WithDesk(Client c, Packet p, Action<Desk> act)
        {
            var d = DeskOf(p.Str(0)) ?? DeskOf(c.DeskId);
            if (d == null) Error(c, p, "Bàn chơi không tồn tại");
            else act(d);
        }

        // ---- joining and leaving ----

        void Sit(Client c, Packet p)
        {
            var a = Account(c.User);
            string deskId = p.Str(3);
            int pos = p[4] == null ? -1 : (int)Num(p[4]);
            var d = deskId == null ? ChooseDesk(a.Chips) : DeskOf(deskId);
            if (d == null) { Error(c, p, deskId == null ? "Không tìm thấy bàn phù hợp với số Xu của bạn" : "Bàn chơi không tồn tại"); return; }
            if (a.Chips < d.S.MinChips) { Error(c, p, "Bạn cần tối thiểu " + Money(d.S.MinChips) + " Xu để ngồi vào bàn này"); return; }
            if (PosOf(d, a.Name) >= 0) { Error(c, p, "Bạn đã ngồi trong bàn"); return; }
            if (pos == -1) pos = Enumerable.Range(1, d.S.Seats).FirstOrDefault(i => !d.Seats.ContainsKey(i), -1);
            if (pos == -1) { Error(c, p, "Bàn đã hết chỗ ngồi"); return; }
            if (pos < 1 || pos > d.S.Seats) { Error(c, p, "Vị trí ngồi không hợp lệ"); return; }
            if (d.Seats.ContainsKey(pos)) { Error(c, p, "Vị trí này đã có người ngồi"); return; }
            if (c.DeskId != d.Id) LeaveDesk(c, false);
            d.Seats[pos] = a.Name;
            Enter(c, d);
            Reply(c, p, JoinObject(d, a.Name));
            ToDesk(d, "FENSANOR", 2, PlayerRow(d, a.Name), c);
        }

        void Watch(Client c, Packet p)
        {
            var d = DeskOf(p.Str(0));
            if (d == null) { Error(c, p, "Bàn chơi không tồn tại"); return; }
            if (c.DeskId != d.Id) LeaveDesk(c, false);
            Enter(c, d);
            Reply(c, p, JoinObject(d, c.User));
        }

        void Enter(Client c, Desk d)
        {
            c.DeskId = d.Id;
            d.Members.Add(c.User);
            lastDesk.Remove(c.User);
            if (d.Phase == 0)
            {
                d.Phase = 1;
                d.Deadline = DateTime.UtcNow.AddSeconds(settings.StartSeconds);
            }
        }

        void GoOut(Client c, Packet p)
        {
            var d = DeskOf(c.DeskId);
            LeaveDesk(c, false);
            Reply(c, p, new JsonArray(d?.Id));
            if (d != null) Push(c, "FENSANOR", 7, new JsonArray(d.Id, State(d), c.User, -1, 0));
        }

        void StandUp(Client c, Packet p)
        {
            var d = DeskOf(c.DeskId);
            if (d == null || PosOf(d, c.User) < 0) { Error(c, p, "Bạn chưa ngồi vào bàn"); return; }
            Reply(c, p, new JsonArray(Account(c.User).Chips));
            Unseat(d, c.User, 0, "");
        }

        // Frees the user's seat (or the dealer's place) and tells the desk.
        void Unseat(Desk d, string user, int reason, string msg)
        {
            int pos = PosOf(d, user);
            if (d.PendingDealer == user) d.PendingDealer = null;
            if (pos < 0) return;
            if (pos == 0) d.Dealer = null;
            else d.Seats.Remove(pos);
            ToDesk(d, "FENSANOR", 7, new JsonArray(d.Id, State(d), user, pos, Master(d), "", reason, msg, 0));
            if (pos == 0)
            {
                ToDesk(d, "XOC", 18, new JsonArray(user, d.Id));
                UpdateTable(d, "Nhà cái " + user + " đã rời bàn, nhà cái Xóc Đĩa tiếp tục làm cái");
            }
        }

        void LeaveDesk(Client c, bool remember)
        {
            var d = DeskOf(c.DeskId);
            if (d == null) return;
            if (remember && PosOf(d, c.User) >= 0) lastDesk[c.User] = d.Id;
            Unseat(d, c.User, 0, "");
            d.Members.Remove(c.User);
            c.DeskId = null;
        }

        // A dropped connection or a logout: leave the desk, keep the seat's desk for LGI3.
        void Disconnected(Client c)
        {
            LeaveDesk(c, true);
            c.User = null;
        }

        Desk ChooseDesk(long chips) => desks
            .Where(d => d.S.MinChips <= chips && d.Seats.Count < d.S.Seats)
            .OrderByDescending(d => d.S.MinChips).FirstOrDefault();

        void FindDesk(Client c, Packet p)
        {
            long max = p[1] is JsonArray r && r.Count > 1 ? Num(r[1]) : Account(c.User).Chips;
            var d = ChooseDesk(max);
            if (d == null) Error(c, p, "Bạn không đủ Xu để vào bàn chơi nào");
            else Reply(c, p, new JsonArray("XOCDIA", d.S.Blind, d.S.MinChips, d.Id));
        }

        void FindUsers(Client c, Packet p)
        {
            string filter = p.Str(0) ?? "";
            int start = (int)Num(p[2]), number = p[3] == null ? 20 : (int)Num(p[3]);
            var found = Online().Select(x => x.User).Where(u => u != c.User && u.Contains(filter, StringComparison.OrdinalIgnoreCase)).Distinct().OrderBy(u => u).ToList();
            var rows = new JsonArray();
            foreach (var u in found.Skip(start).Take(number))
            {
                var a = Account(u);
                rows.Add(new JsonArray(u, a.Chips, a.Avatar));
            }
            Reply(c, p, new JsonArray(found.Count, rows));
        }

        void Chat(Client c, Packet p)
        {
            var d = DeskOf(c.DeskId);
            string text = p.Str(0) ?? "";
            if (d == null || PosOf(d, c.User) < 0) { Error(c, p, "Bạn cần ngồi vào bàn để trò chuyện"); return; }
            Reply(c, p, new JsonArray(text));
            ToDesk(d, "GME", 0, new JsonArray(c.User, text), c);
        }

        // ---- betting ----

        // The most a player dealer could have to pay out, over the five outcomes.
        long Liability(Desk d, string slot, long extra)
        {
            long worst = 0;
            for (int red = 0; red <= 4; red++)
            {
                var win = WinSlots(red);
                long owe = 0;
                for (int i = 0; i < SlotIds.Length; i++)
                {
                    long t = Total(d, SlotIds[i]) + (SlotIds[i] == slot ? extra : 0);
                    owe += win.Contains(SlotIds[i]) ? t * Rates[i] : -t;
                }
                worst = Math.Max(worst, owe);
            }
            return worst;
        }

        void Bet(Client c, Packet p)
        {
            var d = DeskOf(p.Str(0));
            var a = Account(c.User);
            string slot = p.Str(1);
            long money = Num(p[2]);
            if (d == null || c.DeskId != d.Id) { Error(c, p, "Bạn không ở trong bàn này"); return; }
            if (d.Phase != 2) { Error(c, p, "Chưa đến thời gian đặt cược"); return; }
            if (Array.IndexOf(SlotIds, slot) < 0 || money <= 0) { Error(c, p, "Cửa đặt cược không hợp lệ"); return; }
            if (d.Dealer == a.Name) { Error(c, p, "Nhà cái không được đặt cược"); return; }
            if (money > a.Chips) { Error(c, p, "Bạn không đủ Xu để đặt cược"); return; }
            if (d.Dealer != null && Liability(d, slot, money) > Account(d.Dealer).Chips) { Error(c, p, "Nhà cái không đủ Xu để nhận thêm cược"); return; }
            a.Chips -= money;
            if (!d.Bets.TryGetValue(a.Name, out var mine)) d.Bets[a.Name] = mine = new Dictionary<string, long>();
            mine[slot] = MyBet(d, a.Name, slot) + money;
            SaveAccounts();
            Reply(c, p, new JsonArray(slot, money, mine[slot], a.Chips > 0, a.Chips, Slots(d, a.Name), ""));
            ToDesk(d, "XOC", 1, new JsonArray(new JsonArray(a.Name, slot, money, Total(d, slot), a.Chips), "", d.Id), c);
        }

        void ResetBet(Client c, Packet p)
        {
            var d = DeskOf(p.Str(0)) ?? DeskOf(c.DeskId);
            var a = Account(c.User);
            if (d == null || d.Phase != 2) { Error(c, p, "Không thể hủy cược lúc này"); return; }
            if (!d.Bets.TryGetValue(a.Name, out var mine)) { Error(c, p, "Bạn chưa đặt cược"); return; }
            d.Bets.Remove(a.Name);
            a.Chips += mine.Values.Sum();
            SaveAccounts();
            var repay = new JsonArray();
            foreach (var s in SlotIds) repay.Add(new JsonArray(s, mine.TryGetValue(s, out long v) ? v : 0, Total(d, s)));
            Reply(c, p, new JsonArray(a.Chips, repay));
            ToDesk(d, "XOC", 9, new JsonArray(a.Name, a.Chips, Clone(repay), d.Id), c);
        }

        void SellSlot(Client c, Packet p)
        {
            var d = DeskOf(p.Str(0)) ?? DeskOf(c.DeskId);
            string slot = p.Str(1);
            if (d == null || d.Dealer != c.User) { Error(c, p, "Bạn không phải nhà cái"); return; }
            if (d.Phase != 2 && d.Phase != 3) { Error(c, p, "Không thể bán cửa lúc này"); return; }
            if (slot != "EVEN" && slot != "ODD") { Error(c, p, "Cửa không hợp lệ"); return; }
            var list = new JsonArray();
            foreach (var b in d.Bets.Where(b => b.Value.ContainsKey(slot)).ToList())
            {
                var a = Account(b.Key);
                long amount = b.Value[slot];
                a.Chips += amount;
                b.Value.Remove(slot);
                if (b.Value.Count == 0) d.Bets.Remove(b.Key);
                list.Add(new JsonArray(a.Name, amount, a.Chips));
            }
            SaveAccounts();
            string msg = "Nhà cái đã bán cửa " + (slot == "EVEN" ? "Chẵn" : "Lẻ") + ", tiền cược được hoàn trả";
            Reply(c, p, new JsonArray(slot, list, Remaining(d), msg));
            ToDesk(d, "XOC", 3, new JsonArray(slot, Clone(list), Remaining(d), msg, d.Id), c);
        }

        void RequestDealer(Client c, Packet p)
        {
            var d = DeskOf(p.Str(0)) ?? DeskOf(c.DeskId);
            var a = Account(c.User);
            if (d == null || PosOf(d, a.Name) <= 0) { Error(c, p, "Bạn cần ngồi vào bàn để làm nhà cái"); return; }
            if (d.Dealer != null || (d.PendingDealer != null && d.PendingDealer != a.Name)) { Error(c, p, "Bàn đã có người làm nhà cái"); return; }
            if (a.Chips < DealerMin(d)) { Error(c, p, "Bạn cần tối thiểu " + Money(DealerMin(d)) + " Xu để làm nhà cái"); return; }
            d.PendingDealer = a.Name;
            Reply(c, p, new JsonArray("Bạn sẽ làm nhà cái từ ván sau"));
        }

        // ---- rounds ----

        void TimerLoop()
        {
            while (running)
            {
                Thread.Sleep(20);
                lock (gate)
                    foreach (var d in desks)
                        if (d.Phase != 0 && DateTime.UtcNow >= d.Deadline)
                        {
                            try { Advance(d); }
                            catch (Exception e) { Console.Error.WriteLine("desk " + d.Id + ": " + e); d.Phase = 0; }
                        }
            }
        }

        void Advance(Desk d)
        {
            switch (d.Phase)
            {
                case 1:
                case 4:
                    if (d.Members.Count == 0) d.Phase = 0;
                    else StartRound(d);
                    break;
                case 2:
                    d.Phase = 3;
                    d.Deadline = DateTime.UtcNow.AddSeconds(settings.StopSeconds);
                    ToDesk(d, "XOC", 15, new JsonArray(2, "Dừng đặt cược", d.Id));
                    break;
                case 3:
                    Finish(d);
                    break;
            }
        }

        void StartRound(Desk d)
        {
            string pending = d.PendingDealer;
            d.PendingDealer = null;
            d.Bets.Clear();
            if (pending != null && d.Dealer == null && PosOf(d, pending) > 0 && Account(pending).Chips >= DealerMin(d))
            {
                d.Seats.Remove(PosOf(d, pending));
                d.Dealer = pending;
                UpdateTable(d, pending + " làm nhà cái");
            }
            d.Phase = 2;
            d.Deadline = DateTime.UtcNow.AddSeconds(settings.BetSeconds);
            var players = new JsonArray();
            foreach (var u in (d.Dealer == null ? new string[0] : new[] { d.Dealer }).Concat(d.Seats.OrderBy(s => s.Key).Select(s => s.Value)))
                players.Add(new JsonArray(u, Account(u).Chips));
            ToDesk(d, "XOC", 0, new JsonArray(players, (int)Math.Ceiling(settings.BetSeconds), Master(d), "", d.Id));
        }

        static List<string> WinSlots(int red)
        {
            var win = new List<string> { red % 2 == 0 ? "EVEN" : "ODD" };
            if (red == 4) win.Add("4-0");
            if (red == 0) win.Add("0-4");
            if (red == 3) win.Add("3-1");
            if (red == 1) win.Add("1-3");
            return win;
        }

        void Finish(Desk d)
        {
            int next = settings.Reds.Count > 0 ? settings.Reds[0] : -1;
            if (next >= 0) settings.Reds.RemoveAt(0);
            var discs = Enumerable.Range(0, 4).Select(i => next < 0 ? Random.Shared.Next(2) : i < next ? 0 : 1).ToList();   // 0 red, 1 white
            int red = discs.Count(x => x == 0);
            var win = WinSlots(red);
            d.History.Add(red % 2 == 0 ? 0 : 1);
            if (d.History.Count > 32) d.History.RemoveAt(0);
            string time = Now();

            var winLoss = new Dictionary<string, long>();
            var records = new Dictionary<string, JsonObject>();
            long dealerNet = 0;
            // The round's result for a player or the dealer, kept in their history (XOC11).
            void Record(Account a, long net, JsonObject betsJson)
            {
                var rec = new JsonObject
                {
                    ["time"] = time,
                    ["readable_total_money"] = (net > 0 ? "+" : net < 0 ? "-" : "") + Money(Math.Abs(net)) + " Xu",
                    ["win_slots"] = new JsonArray(win.Select(w => (JsonNode)w).ToArray()),
                    ["bets"] = betsJson
                };
                records[a.Name] = rec;
                a.Rounds.Add((JsonObject)Clone(rec));
                if (a.Rounds.Count > 50) a.Rounds.RemoveAt(0);
            }
            foreach (var (user, bets) in d.Bets)
            {
                var a = Account(user);
                long net = 0, payout = 0;
                var betsJson = new JsonObject();
                foreach (var (slot, amount) in bets)
                {
                    int rate = Rates[Array.IndexOf(SlotIds, slot)];
                    long back = win.Contains(slot) ? amount * (rate + 1) : 0;
                    payout += back;
                    net += back - amount;
                    betsJson[slot] = new JsonArray(amount, back);
                }
                a.Chips += payout;
                a.TotalHands++;
                if (net > 0) a.WinHands++;
                a.MaxWin = Math.Max(a.MaxWin, net);
                a.WinLoss += net;
                dealerNet -= net;
                winLoss[user] = net;
                Record(a, net, betsJson);
            }
            if (d.Dealer != null)
            {
                Account(d.Dealer).Chips += dealerNet;
                winLoss[d.Dealer] = dealerNet;
                Record(Account(d.Dealer), dealerNet, new JsonObject());
            }

            var winners = new JsonArray();
            foreach (var slot in win)
            {
                int rate = Rates[Array.IndexOf(SlotIds, slot)];
                var rows = new JsonArray();
                foreach (var (user, bets) in d.Bets)
                    if (bets.TryGetValue(slot, out long amount)) rows.Add(new JsonArray(user, amount * (rate + 1)));
                winners.Add(new JsonArray(slot, rows));
            }
            var players = new JsonArray();
            var shown = (d.Dealer == null ? new string[0] : new[] { d.Dealer }).Concat(d.Seats.Values).Concat(d.Bets.Keys).Distinct();
            foreach (var u in shown)
            {
                var a = Account(u);
                var gift = a.Gift.Length > 0 ? new JsonObject { ["url"] = a.Gift } : new JsonObject();
                players.Add(new JsonArray(u, winLoss.TryGetValue(u, out long n) ? n : 0, a.Chips, PosOf(d, u), a.Avatar, gift));
            }

            d.Phase = 4;
            d.Deadline = DateTime.UtcNow.AddSeconds(settings.FinishSeconds);
            ToDesk(d, "XOC", 5, new JsonArray(0, new JsonArray(discs.Select(x => (JsonNode)x).ToArray()), new JsonArray(win.Select(w => (JsonNode)w).ToArray()),
                winners, players, HistoryJson(d), d.Id));

            foreach (var c in Online().Where(x => x.DeskId == d.Id).ToList())
            {
                var rec = records.TryGetValue(c.User, out var r) ? r : new JsonObject
                {
                    ["readable_total_money"] = "0 Xu",
                    ["bets"] = new JsonObject()
                };
                var result = new JsonObject
                {
                    ["time"] = time,
                    ["win_slots"] = new JsonArray(win.Select(w => (JsonNode)w).ToArray()),
                    ["results"] = new JsonObject
                    {
                        [c.User] = new JsonObject { ["readable_total_money"] = Clone(rec["readable_total_money"]), ["bets"] = Clone(rec["bets"]) }
                    }
                };
                Push(c, "XOC", 10, new JsonArray(new JsonArray(result), d.Id));
            }

            foreach (var user in d.Bets.Keys)
            {
                var a = Account(user);
                int gained = winLoss[user] > 0 ? 10 : 5;
                a.Exp += gained;
                int level = 1 + a.Exp / 100;
                var c = ClientOf(user);
                if (c != null && c.DeskId == d.Id) Push(c, "LVL", 0, new JsonObject { ["userid"] = user, ["level"] = a.Level, ["exp"] = gained });
                if (level > a.Level)
                {
                    a.Level = level;
                    if (c != null && c.DeskId == d.Id) Push(c, "LVL", 1, new JsonObject { ["userid"] = user, ["level"] = level });
                }
            }

            if (d.Dealer != null && Account(d.Dealer).Chips < DealerMin(d))
                Unseat(d, d.Dealer, 0, "Bạn không đủ Xu để tiếp tục làm nhà cái");
            foreach (var s in d.Seats.ToList())
                if (Account(s.Value).Chips < d.S.MinChips)
                    Unseat(d, s.Value, 1, "Bạn không đủ Xu để tiếp tục chơi. Bạn có muốn nạp thêm Xu không?");
            SaveAccounts();
        }

        static string Money(long n) => n.ToString("#,0", CultureInfo.InvariantCulture).Replace(",", ".");
    }
}
