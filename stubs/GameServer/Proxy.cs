// Stand-in for the game's server: the PRX (type 88) proxy paths, answered from prxdata.json and from
// the accounts' state; cash-out (TSA1) and gifts (TSA0) paid in chips; announcements (ANC100).
// An answer is {"path": <the request's path, a URL's host given as games.example>, "code", "data"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        JsonObject prx;

        void LoadPrxData()
        {
            var path = settings.PathOf(settings.PrxDataFile);
            prx = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
        }

        void ProxyHandlers()
        {
            On("PRX88", Proxy);
            On("TSA0", SendGift);
            On("TSA1", CashOut);
            On("ANC100", Announcements);
        }

        static string Normalize(string path)
        {
            foreach (var scheme in new[] { "http://", "https://" })
                if (path.StartsWith(scheme))
                {
                    int slash = path.IndexOf('/', scheme.Length);
                    return "http://games.example" + (slash < 0 ? "" : path.Substring(slash));
                }
            return path;
        }

        static string Param(string path, string name)
        {
            int q = path.IndexOf('?');
            if (q < 0) return null;
            foreach (var kv in path.Substring(q + 1).Split('&'))
            {
                int eq = kv.IndexOf('=');
                if (eq > 0 && kv.Substring(0, eq) == name) return Uri.UnescapeDataString(kv.Substring(eq + 1));
            }
            return null;
        }

        JsonArray PrxList(string key) => prx[key] as JsonArray ?? new JsonArray();

        void Proxy(Client c, Packet p)
        {
            string path = Normalize(Text(p.Json?["path"]) ?? "");
            var query = p.Json?["query"];
            var me = Account(c.User);
            int code = 0;
            JsonNode content;
            if (path.Contains("/apis/profile/game")) content = new JsonObject { ["XOCDIA"] = Achievement(Account(Text(query?["username"])) ?? me) };
            else if (path.Contains("/apis/profile/assets"))
                content = new JsonArray(((Account(Text(query?["username"])) ?? me).Assets.Select(x => Clone(x))).ToArray());
            else if (path.Contains("historyApi.php?act=huy")) content = CancelCashOut(me, Param(path, "id"), out code);
            else if (path.Contains("historyApi.php?act=listitems"))
                content = new JsonObject { ["items"] = new JsonArray(me.Cashouts.Where(x => Text(x["type"]) == (Param(path, "type") ?? "0")).Reverse().Select(x => Clone(x)).ToArray()) };
            else if (path.Contains("/services/ingame/fin.php"))
                content = new JsonObject { ["data"] = Clone(prx["topups"]?[me.Name]) ?? new JsonArray() };
            else if (path.Contains("function=get_list_announce"))
            {
                string cate = Param(path, "cate_id") ?? "1";
                content = new JsonObject { ["data"] = new JsonArray(PrxList("announcements").Where(x => Text(x["cate_id"]) == cate && !me.DeletedMail.Contains(Text(x["id"]))).Select(x => Clone(x)).ToArray()) };
            }
            else if (path.Contains("announce_action.php"))
            {
                string id = Text(query?["id"]);
                if (id != null && !me.DeletedMail.Contains(id)) { me.DeletedMail.Add(id); SaveAccounts(); }
                content = new JsonObject { ["error"] = 0 };
            }
            else if (path.Contains("top_cashout.php")) content = Top(a => a.CashedOut);
            else if (path.Contains("top_winner.php")) content = Top(a => a.MaxWin);
            else if (path.Contains("register.php"))
            {
                me.RegId = Text(query?["reg_id"]) ?? "";
                SaveAccounts();
                content = new JsonObject { ["error"] = 0 };
            }
            else if (prx["paths"]?[path] is JsonNode data) { Reply(c, p, new JsonObject { ["path"] = path, ["code"] = 0, ["data"] = Clone(data) }); return; }
            else { code = 404; content = null; }
            Reply(c, p, new JsonObject { ["path"] = path, ["code"] = code, ["data"] = new JsonObject { ["content"] = content } });
        }

        static JsonObject Achievement(Account a) => new JsonObject
        {
            ["achievement"] = new JsonObject
            {
                ["win_hands"] = a.WinHands,
                ["max_win_hand_money"] = (int)Math.Min(int.MaxValue, a.MaxWin),
                ["win_lose_money"] = (int)Math.Clamp(a.WinLoss, int.MinValue, int.MaxValue),
                ["total_hands"] = a.TotalHands,
                ["draw_hands"] = 0
            },
            ["level"] = new JsonObject { ["max_exp"] = a.Level * 100, ["exp"] = a.Exp, ["level"] = a.Level }
        };

        JsonObject Top(Func<Account, long> by)
        {
            var rows = new JsonArray();
            foreach (var a in store.Accounts.Where(a => by(a) > 0).OrderByDescending(by).Take(10))
                rows.Add(new JsonObject
                {
                    ["username"] = a.Name,
                    ["ncoin"] = a.Chips.ToString(),
                    ["money"] = by(a).ToString(),
                    ["avatar"] = a.Avatar,
                    ["online"] = ClientOf(a.Name) != null ? "1" : "0"
                });
            return new JsonObject { ["data"] = rows };
        }

        // Items the data file lists under the paths whose key contains `part`.
        IEnumerable<JsonNode> Items(string part) =>
            (prx["paths"] as JsonObject ?? new JsonObject()).Where(kv => kv.Key.Contains(part) && kv.Value?["content"] is JsonArray)
                .SelectMany(kv => kv.Value["content"].AsArray().Select(item => { var x = Clone(item); x["_path"] = kv.Key; return x; }));

        void CashOut(Client c, Packet p)
        {
            var a = Account(c.User);
            string id = Text(p.Json?["item_id"]);
            var item = Items("/cashoutv2/api.php").FirstOrDefault(x => Text(x["item_id"]) == id);
            if (item == null) { Reply(c, p, new JsonObject { ["message"] = "Vật phẩm không tồn tại", ["code"] = 1, ["data"] = new JsonObject { ["money"] = a.Chips } }, false); return; }
            long price = Num(item["ncoin"]);
            if (a.Chips < price)
            {
                Reply(c, p, new JsonObject { ["message"] = "Bạn không đủ Xu để đổi phần thưởng này", ["code"] = 1, ["data"] = new JsonObject { ["money"] = a.Chips } }, false);
                return;
            }
            a.Chips -= price;
            a.CashedOut += price;
            string type = Param(Text(item["_path"]), "type") ?? "0";
            string rid = (a.Cashouts.Count + 1).ToString();
            a.Cashouts.Add(new JsonObject
            {
                ["customer"] = a.Name, ["status"] = "0",
                ["url_unregister"] = "http://games.example/cashoutv2/historyApi.php?act=huy&type=" + type + "&id=" + rid,
                ["type"] = type, ["name"] = Text(item["item_name"]), ["time_process"] = "", ["price"] = price.ToString(),
                ["item_kind_id"] = Text(item["item_name"]), ["mathe"] = "", ["note"] = "", ["request_id"] = rid, ["item_id"] = id,
                ["request_time"] = Now(), ["chips"] = price.ToString(), ["image"] = Text(item["item_url_large"]) ?? "", ["seri"] = ""
            });
            SaveAccounts();
            Reply(c, p, new JsonObject
            {
                ["message"] = "Yêu cầu đổi " + Text(item["item_name"]) + " đã được ghi nhận",
                ["code"] = 0,
                ["data"] = new JsonObject { ["money"] = a.Chips }
            });
        }

        JsonObject CancelCashOut(Account a, string id, out int code)
        {
            var rec = a.Cashouts.FirstOrDefault(x => Text(x["request_id"]) == id && Text(x["status"]) == "0");
            code = rec == null ? 1 : 0;
            if (rec != null)
            {
                long price = Num(rec["chips"]);
                a.Chips += price;
                a.CashedOut -= price;
                rec["status"] = "2";
                rec["time_process"] = Now();
                SaveAccounts();
            }
            return new JsonObject { ["ncoin"] = a.Chips, ["error"] = code };
        }

        // The console's "deliver": every pending cash-out becomes delivered (status 1) with a card number and serial made for it.
        public void Deliver()
        {
            lock (gate)
            {
                foreach (var rec in store.Accounts.SelectMany(a => a.Cashouts).Where(x => Text(x["status"]) == "0"))
                {
                    rec["status"] = "1";
                    rec["mathe"] = Random.Shared.NextInt64(100000000000, 1000000000000).ToString();
                    rec["seri"] = Random.Shared.NextInt64(100000000000, 1000000000000).ToString();
                }
                SaveAccounts();
            }
        }

        void SendGift(Client c, Packet p)
        {
            var a = Account(c.User);
            string itemId = Text(p.Json?["item_id"]);
            var item = Items("/apis/shopping/listitems").FirstOrDefault(x => Text(x["item_id"]) == itemId);
            long price = item != null ? Num(item["ncoin"]) : Num(p.Json?["price"]);
            var to = (p.Json?["to"] as JsonArray ?? new JsonArray()).Select(Text).Select(Account).Where(x => x != null).Distinct().ToList();
            var money = new JsonObject { ["money"] = a.Chips };
            if (to.Count == 0) { Reply(c, p, new JsonObject { ["msg"] = "Không tìm thấy người nhận quà", ["data"] = money }, false); return; }
            if (price <= 0 || a.Chips < price * to.Count) { Reply(c, p, new JsonObject { ["msg"] = "Bạn không đủ Xu để tặng quà", ["data"] = money }, false); return; }
            a.Chips -= price * to.Count;
            string url = Text(p.Json["url"]) ?? "", large = Text(p.Json["url_large"]) ?? "";
            foreach (var r in to)
            {
                r.Gift = url;
                r.Assets.Add(new JsonObject
                {
                    ["gcoin"] = 0, ["item_url"] = url, ["level_request"] = 0, ["item_name"] = Text(item?["item_name"]) ?? "",
                    ["item_url_large"] = large, ["active"] = 1, ["permanent"] = 1, ["cate_id"] = (int)Num(item?["cate_id"]),
                    ["item_id"] = (int)Num(p.Json["item_id"]), ["ncoin"] = (int)price, ["message"] = "Quà tặng từ " + a.Name, ["sell_ncoin"] = 0
                });
            }
            SaveAccounts();
            Reply(c, p, new JsonObject { ["code"] = 0, ["data"] = new JsonObject { ["money"] = a.Chips } });
            var d = DeskOf(c.DeskId);
            if (d != null)
                ToDesk(d, "TSA", 0, new JsonObject
                {
                    ["url"] = url,
                    ["to"] = new JsonArray(to.Select(x => (JsonNode)x.Name).ToArray()),
                    ["url_large"] = large,
                    ["from"] = new JsonObject { ["userid"] = a.Name, ["money"] = a.Chips }
                });
        }

        void Announcements(Client c, Packet p)
        {
            string function = Text(p.Json?["function"]);
            var args = p.Json?["args"];
            var me = Account(c.User ?? Text(args?["userid"]));
            var all = PrxList("announcements").Where(x => me == null || !me.DeletedMail.Contains(Text(x["id"])));
            JsonObject Row(JsonNode x) => new JsonObject
            {
                ["id"] = (int)Num(x["id"]), ["title"] = Text(x["title"]) ?? "", ["url"] = Text(x["url"]) ?? "", ["content"] = Text(x["content"]) ?? ""
            };
            if (function == "get_detail")
            {
                var x = all.FirstOrDefault(n => Text(n["id"]) == Text(args?["id"]));
                Reply(c, p, new JsonObject { ["data"] = x != null ? Row(x) : new JsonObject { ["id"] = 0, ["title"] = "", ["url"] = "", ["content"] = "Thông báo không tồn tại" } });
                return;
            }
            int start = (int)Num(args?["start"]), number = function == "get_top_announce" ? 5 : (int)Num(args?["number"]);
            if (number <= 0) number = 100;
            var rows = all.Skip(start).Take(number).Select(x => (JsonNode)Row(x)).ToArray();
            Reply(c, p, new JsonObject { ["msg"] = rows.Length == 0 ? "Không có thông báo" : "", ["data"] = new JsonArray(rows) });
        }
    }
}
