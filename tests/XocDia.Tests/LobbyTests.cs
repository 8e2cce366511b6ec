/*
 * Drives the Lobby scene through a Harness that starts a local server with the given accounts and
 * logs a player in, then checks label texts, active objects and LobbyViewModel state. Each account
 * string is "name:password:chips". Seeded also patches the server's accounts file before the
 * server reads it. Clicks only send requests, so every test waits with Until for the server's
 * answer before asserting. Money texts follow Settings.FormatMoney, so 7000 chips read "7N Xu".
 */
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace XocDia.Tests
{
	// The Lobby and its screens (play, profile, top-up, cash-out and its history, top lists).
	public class LobbyTests
	{
		// seed: {"name": {account members}, ...} merged into the accounts file before the server reads it.
		static Harness Seeded(string seed, params string[] accounts)
		{
			// The callback reads the accounts file the Harness wrote from the account strings and
			// rewrites it in place. Seeded members therefore land on accounts that already exist.
			return new Harness(s =>
			{
				// Both documents are parsed as JsonNode. The seed's keys are account names and are
				// matched against each account's Name.
				JsonNode store = JsonNode.Parse(File.ReadAllText(s.AccountsFile)), extra = JsonNode.Parse(seed);
				// An account missing from the seed gets an empty object and stays unchanged, and a
				// seed name with no account is ignored. A seeded key overwrites a member of the
				// same name. DeepClone is needed because a JsonNode can have only one parent, so
				// assigning the seed's own node would throw.
				foreach (JsonNode a in store["Accounts"].AsArray())
					foreach (var kv in extra[(string)a["Name"]]?.AsObject() ?? new JsonObject())
						a[kv.Key] = kv.Value.DeepClone();
				// The whole file is replaced with compact JSON.
				File.WriteAllText(s.AccountsFile, store.ToJsonString());
			}, accounts);
		}

		// A pending card cash-out record of the server's history (status 0 pending, 1 card received, 2 refunded).
		const string Card = """
			{"customer":"anna","status":"0","url_unregister":"http://games.example/cashoutv2/historyApi.php?act=huy&type=0&id=1",
			"type":"0","name":"Thẻ Viettel 10.000","time_process":"","price":"12000","item_kind_id":"Thẻ Viettel 10.000","mathe":"",
			"note":"","request_id":"1","item_id":"101","request_time":"01/01/2026 10:00:00","chips":"12000","image":"","seri":""}
			""";

		// The text of each row's label (child: the label's name in the row, null: the row itself).
		static string[] Labels(GameObject rows, string child)
		{
			// There is one entry per direct child of rows, in transform order, so the arrays
			// compare against the order the screen built its rows in.
			string[] texts = new string[rows.transform.childCount];
			for (int i = 0; i < texts.Length; i++)
			{
				Transform row = rows.transform.GetChild(i);
				// With child null the row itself must carry the UILabel. Otherwise Find must reach
				// a child that has one; a missing child throws instead of giving null text.
				texts[i] = (child == null ? row : row.Find(child)).GetComponent<UILabel>().text;
			}
			return texts;
		}

		// A tap on the i-th row (rows share one name: the Player's path finds the first).
		static LobbyViewModel Vm => LobbyViewModel.Instance;

		/// <summary>
		/// Two accounts give the new-user list an entry besides the logged-in one. The second
		/// Harness checks the locked top-up case.
		/// </summary>
		[Fact]
		public void LobbyShowsDesksUserOnlineCountNewUsersAndUnreadAnnouncements()
		{
			using (Harness h = new Harness(null, "anna:secret1:7000", "binh:secret1:9000"))
			{
				// Saved before login, this marks message id "1" as read for anna. Of the three
				// messages listed, two stay unread, hence the badge text "2".
				PlayerPrefs.SetString("readMessagesId", "{\"anna\":[\"1\"]}");
				h.StartLoggedIn("anna", "secret1");
				// The online count, the new-user rows and the unread badge come from separate
				// answers, so the wait covers all three.
				h.Until(() => h.Text("CCU") != "" && Vm.newUserParent.transform.childCount == 2 && h.Active("sprNumberMessage"), "fill the Lobby");
				Assert.Equal(new[] { "10", "100", "1000" }, Labels(Vm.DeskGrid, "mucCuoc"));
				Assert.Equal("ANNA", h.Text("LobbyView/username"));
				Assert.Equal("7N Xu", h.Text("LobbyView/chip"));
				Assert.Equal("1 người online", h.Text("LobbyViewModel/CCU"));
				Assert.Equal("binh", Vm.newUserParent.transform.GetChild(0).GetComponent<NewUserScript>().username);
				Assert.Equal(new[] { "Chào mừng bạn đến với Xóc Đĩa", "Bảo trì hệ thống", "Thư chào mừng" }, Labels(MessageContainer.Instance.gameObject, null));
				Assert.Equal("2", h.Text("sprNumberMessage/count"));
				Assert.True(h.Active("LobbyView/btnnapxu") && h.Active("LobbyView/btndoithuong"));
			}
			// With LockNaptien set to 1 on the server, both the top-up and cash-out buttons stay
			// hidden.
			using (Harness h = new Harness(s => s.LockNaptien = 1, "anna:secret1:7000"))
			{
				h.StartLoggedIn("anna", "secret1");
				Assert.False(h.Active("LobbyView/btnnapxu"));
				Assert.False(h.Active("LobbyView/btndoithuong"));
			}
		}

		/// <summary>
		/// Tapping the second desk enters XOC2 as a viewer: IsView is set and no PlayerSeat is
		/// created.
		/// </summary>
		[Fact]
		public void RoomClickWatchesTheDeskAsAViewer()
		{
			using (Harness h = new Harness(null, "anna:secret1:7000"))
			{
				h.StartLoggedIn("anna", "secret1");
				h.Do("click DeskGameObject#2 Room_Click");
				h.Until(() => Application.loadedLevelName == "XOC" && XOC_NetworkHandler.Instance != null, "watch the desk");
				Host.Run(0.3f);
				Assert.True(Settings.IsView);
				Assert.Equal("XOC2", Settings.currentDeskId);
				Assert.Equal("100 Xu", h.Text("XOC_NetworkHandler/lblInfo"));
				Assert.Null(Host.FindObject("PlayerSeat(Clone)"));
			}
		}

		/// <summary>
		/// Play-now lets the server choose the desk. With 7000 chips it seats the player in Slot1
		/// of XOC2.
		/// </summary>
		[Fact]
		public void PlayNowSitsAtTheDeskTheServerFinds()
		{
			using (Harness h = new Harness(null, "anna:secret1:7000"))
			{
				h.StartLoggedIn("anna", "secret1");
				h.Do("click LobbyView btnPlayNow_Click");
				h.Until(() => Application.loadedLevelName == "XOC" && h.Active("PlayerSeat(Clone)/goName"), "sit at a desk");
				Assert.True(Settings.PlayerSitting);
				Assert.Equal("XOC2", Settings.currentDeskId);
				Assert.Equal("anna", h.Text("Slot1/PlayerSeat(Clone)/goName"));
			}
		}

		[Fact]
		public void PlayNowWithoutEnoughChipsShowsTheServerMessage()
		{
			// With 50 chips the server refuses every desk, and the scene is still Lobby after
			// running on.
			using (Harness h = new Harness(null, "anna:secret1:50"))
			{
				h.StartLoggedIn("anna", "secret1");
				h.Do("click LobbyView btnPlayNow_Click");
				h.Until(() => h.Active("LobbyView/okDialog"), "show the message");
				Assert.Equal("Bạn không đủ Xu để vào bàn chơi nào", h.Text("LobbyView/okDialog/lbInfo"));
				Host.Run(0.3f);
				Assert.Equal("Lobby", Application.loadedLevelName);
			}
		}

		[Fact]
		public void ProfileShowsGiftsAndAchievementsAndExitHidesIt()
		{
			// One gift record seeded into Assets alongside WinHands 3, so the profile has a row
			// and a counter to show.
			string gift = "{\"item_id\":1,\"cate_id\":1,\"item_name\":\"Hoa hồng\",\"item_url\":\"\",\"item_url_large\":\"\",\"ncoin\":500,\"gcoin\":0,\"level_request\":0,\"active\":1,\"permanent\":1,\"message\":\"\",\"sell_ncoin\":0}";
			using (Harness h = Seeded("{\"anna\":{\"WinHands\":3,\"Assets\":[" + gift + "]}}", "anna:secret1:7000"))
			{
				h.StartLoggedIn("anna", "secret1");
				h.Do("click LobbyView Profile_Click");
				h.Until(() => h.Active("panelAsset/ProfileGift(Clone)"), "show the gifts");
				// The profile is shown and hidden through UIPanel alpha (1 open, 0 closed), not
				// active state. Exit also removes the gift rows and returns navigation to LOBBY.
				Assert.Equal(1f, LobbyView.Instance.panelProfile.GetComponent<UIPanel>().alpha);
				Assert.Equal("Hoa hồng", h.Text("panelAsset/ProfileGift(Clone)/name"));
				Assert.Equal("3", h.Text("panelProfile/lblWinHands"));
				h.Do("click LobbyView btnExitProfile_Click");
				Assert.Equal(0f, LobbyView.Instance.panelProfile.GetComponent<UIPanel>().alpha);
				Assert.False(h.Active("panelAsset/ProfileGift(Clone)"));
				Assert.Equal(LobbyState.LOBBY, LobbyNavigation.CurrentGameState);
			}
		}

		/// <summary>
		/// Walks the whole top-up panel: tabs, denominations per tab, the empty-code check, a
		/// server refusal, Escape back to the card list, the billing tab and the history.
		/// </summary>
		[Fact]
		public void TopUpShowsCardTypesDenominationsAndHistory()
		{
			using (Harness h = new Harness(null, "demo:secret1:9000"))
			{
				h.StartLoggedIn("demo", "secret1");
				h.Do("click LobbyView Napxu_Click");
				// The default tab lists five denominations, and tab 2 swaps in six.
				h.Until(() => Vm.parentMenhgia.transform.childCount == 5, "show the denominations");
				Assert.Equal(new[] { "Viettel", "Mobifone", "Vinaphone", "Google Play" }, Labels(Vm.parentThecao, "lblName"));
				Assert.Equal(new[] { "10N Xu", "20N Xu", "50N Xu", "100N Xu", "200N Xu" }, Labels(Vm.parentMenhgia, "lblXu"));
				h.Do("click CardTab(Clone)#2 Thecao_Click");
				h.Until(() => Vm.parentMenhgia.transform.childCount == 6, "show Mobifone's denominations");
				Assert.Equal("Mobifone bg_hide_hide bg_tabnapxu", h.Text("lblTitNapthe") + " " + Vm.lstGoNaptien[0].GetComponent<UIButton>().normalSprite + " " + Vm.lstGoNaptien[1].GetComponent<UIButton>().normalSprite);
				h.Do("click CardValue(Clone) Menhgia_Click", "click NaptheScript btnNapthe_Click");
				// The empty-code message is asserted right after the click with no wait, so it
				// comes from the client without a server round trip.
				Assert.Equal("Bạn chưa nhập mã thẻ", h.Text("okDialog/lbInfo"));
				h.Do("click okDialog OkButton_Click", "type iMathe 123456789012", "type iSeri 98765432100", "click NaptheScript btnNapthe_Click");
				h.Until(() => h.Active("okDialog"), "refuse the card (ACC4)");
				// The server refuses the card and the chip label still reads 9N, so the 9000 chips
				// are unchanged.
				Assert.Equal("Hệ thống không hỗ trợ nạp thẻ, giao dịch không được thực hiện 9N Xu", h.Text("okDialog/lbInfo") + " " + h.Text("LobbyView/chip"));
				h.Do("click okDialog OkButton_Click", "key Escape");
				Assert.True(h.Active("panelMucthe") && !h.Active("panelFormNapthe"));
				h.Do("click CardTab(Clone)#4 Thecao_Click");
				// The list pattern waits until exactly the two billing products are shown.
				h.Until(() => Labels(Vm.parentMenhgia, "lblXu") is ["20N Xu", "100N Xu"], "list the billing products");
				h.Do("click CardValue(Clone) Menhgia_Click");
				// Picking a billing product shows the billing error straight after the tap.
				Assert.Equal("Nạp Xu thông qua Google Billing gặp lỗi.", h.Text("okDialog/lbInfo"));
				h.Do("click LobbyView HisNapxu");
				h.Until(() => h.Active("TopupHistoryRow(Clone)"), "show the history");
				// The card code in the history row is shown masked.
				Assert.Equal("1234xxxx", h.Text("TopupHistoryRow(Clone)/mathe"));
				Assert.Equal("Viettel", h.Text("TopupHistoryRow(Clone)/loaithe"));
				Assert.False(h.Active("noLsNapTheLb"));
			}
		}

		[Fact]
		public void TopUpHistoryWithoutTopUpsSaysSo()
		{
			using (Harness h = new Harness(null, "anna:secret1:7000"))
			{
				h.StartLoggedIn("anna", "secret1");
				h.Do("click LobbyView Napxu_Click", "click LobbyView HisNapxu");
				h.Until(() => h.Active("noLsNapTheLb"), "say there is no history");
				// The empty-history label is shown and no rows are created.
				Assert.Equal(0, Vm.parentItemLsNapthe.transform.childCount);
			}
		}

		[Fact]
		public void CashOutConfirmedPaysTheItemInChips()
		{
			// Starts with 70000 chips. The chosen item costs 30N according to the dialog, so after
			// the server accepts the request the label reads 70000 - 30000 = 40N.
			using (Harness h = new Harness(null, "anna:secret1:70000"))
			{
				h.StartLoggedIn("anna", "secret1");
				h.Do("click LobbyView OptionDoiQua_Click", "click LobbyView DoiQua_Click");
				// The card category opens first with three items. Category 2 swaps in the two
				// goods.
				h.Until(() => Vm.parentItemDoithuong.transform.childCount == 3, "show the cards");
				Assert.Equal(new[] { "THẺ CÀO", "VẬT PHẨM" }, Labels(Vm.parentDoithuong, "title"));
				h.Do("click CashoutCategory(Clone)#2 doithuongItem_Click");
				h.Until(() => Labels(Vm.parentItemDoithuong, "vatpham") is [ "Áo phông Xóc Đĩa", "Điện thoại" ], "show the items");
				h.Do("click CashoutItem(Clone) Vatpham_Click");
				Assert.Equal("Quý khách có chắc chắn muốn đổi sản phẩm Áo phông Xóc Đĩa với giá 30N Xu không?", h.Text("LobbyView/ynDialog/lbInfo"));
				h.Do("click LobbyView/ynDialog OkButton_Click");
				h.Until(() => h.Active("LobbyView/okDialog"), "show the answer");
				Assert.Equal("Yêu cầu đổi Áo phông Xóc Đĩa đã được ghi nhận", h.Text("LobbyView/okDialog/lbInfo"));
				Assert.Equal("40N Xu", h.Text("LobbyView/chip"));
			}
		}

		[Fact]
		public void CashOutWithTooFewChipsShowsTheMessageAndKeepsTheChips()
		{
			// With 7000 chips the first card item is refused, and both the label and
			// UserInfo.chipsAmount stay at 7000.
			using (Harness h = new Harness(null, "anna:secret1:7000"))
			{
				h.StartLoggedIn("anna", "secret1");
				h.Do("click LobbyView OptionDoiQua_Click", "click LobbyView DoiQua_Click");
				h.Until(() => h.Active("CashoutItem(Clone)"), "show the cards");
				h.Do("click CashoutItem(Clone) Vatpham_Click", "click LobbyView/ynDialog OkButton_Click");
				h.Until(() => h.Active("LobbyView/okDialog"), "show the message");
				Assert.Equal("Bạn không đủ Xu để đổi phần thưởng này", h.Text("LobbyView/okDialog/lbInfo"));
				Assert.Equal("7N Xu", h.Text("LobbyView/chip"));
				Assert.Equal(7000, UserInfo.chipsAmount);
			}
		}

		[Fact]
		public void CashOutHistoryListsByCategoryAndCancelGivesTheChipsBack()
		{
			// Seeds one pending card cash-out with CashedOut 12000 on 58000 chips. Cancelling
			// refunds its price of 12000, so 58000 + 12000 = 70000 reads 70N.
			using (Harness h = Seeded("{\"anna\":{\"CashedOut\":12000,\"Cashouts\":[" + Card + "]}}", "anna:secret1:58000"))
			{
				h.StartLoggedIn("anna", "secret1");
				h.Do("click LobbyView OptionDoiQua_Click", "click LobbyView LsDoithuong_Click");
				h.Until(() => h.Active("CashoutHistoryItem(Clone)"), "show the history");
				Assert.Equal(new[] { "THẺ CÀO", "VẬT PHẨM" }, Labels(Vm.parentLsDoithuong, "title"));
				Assert.Equal("Đang thực hiện(có thể hủy)", h.Text("CashoutHistoryItem(Clone)/mathe"));
				h.Do("click CashoutHistoryItem(Clone) Vatpham_Click");
				Assert.Equal("Quý khách có muốn hủy giao dịch này không?", h.Text("LobbyView/ynDialog/lbInfo"));
				h.Do("click LobbyView/ynDialog OkButton_Click");
				// The wait needs the refunded status text, not just an active row, because the old
				// row remains until the list is rebuilt.
				h.Until(() => h.Active("CashoutHistoryItem(Clone)") && h.Text("CashoutHistoryItem(Clone)/mathe") == "Đã hoàn trả", "reload the list");
				Assert.Equal("70N Xu", h.Text("LobbyView/chip"));
				h.Do("click CashoutHistoryCategory(Clone)#2 doithuongItem_Click");
				// The item category has no records, so its empty label shows.
				h.Until(() => h.Active("lbLichsudoithuong"), "say there are no items");
			}
		}

		[Fact]
		public void CashInOfAReceivedCardShowsTheRefusal()
		{
			using (Harness h = Seeded("{\"anna\":{\"Cashouts\":[" + Card + "]}}", "anna:secret1:7000"))
			{
				// Delivering before login makes the seeded card arrive in the history already
				// holding a code and serial. The patterns below only check their shape.
				h.Server.Deliver();  // the server console's "deliver"
				h.StartLoggedIn("anna", "secret1");
				h.Do("click LobbyView OptionDoiQua_Click", "click LobbyView LsDoithuong_Click");
				h.Until(() => h.Active("CashoutHistoryItem(Clone)"), "show the history");
				Assert.Matches("^MT: [0-9]{12}$", h.Text("CashoutHistoryItem(Clone)/mathe"));
				Assert.Matches("^SN: [0-9]{12}$", h.Text("CashoutHistoryItem(Clone)/seria"));
				Assert.True(h.Active("CashoutHistoryItem(Clone)/CashInBtn"));
				// The server refuses the cash-in, the button is hidden afterwards and the chips
				// stay at 7000.
				h.Do("click CashoutHistoryItem(Clone) CashIn");
				h.Until(() => h.Active("LobbyView/okDialog"), "show the refusal");
				Assert.Equal("Hệ thống không hỗ trợ nạp thẻ, giao dịch không được thực hiện", h.Text("LobbyView/okDialog/lbInfo"));
				Assert.False(h.Active("CashoutHistoryItem(Clone)/CashInBtn"));
				Assert.Equal("7N Xu", h.Text("LobbyView/chip"));
			}
		}

		[Fact]
		public void TopListsShowCashOutAndBigWinRows()
		{
			// The cash-out top is ordered by CashedOut from high to low: binh at 36000 before anna
			// at 24000. Only anna is seeded with MaxWin, so she is the only big-win row.
			using (Harness h = Seeded("{\"anna\":{\"CashedOut\":24000,\"MaxWin\":5000},\"binh\":{\"CashedOut\":36000}}", "anna:secret1:7000", "binh:secret1:9000"))
			{
				h.StartLoggedIn("anna", "secret1");
				h.Do("click LobbyView Top_Click");
				h.Until(() => Vm.parentTop.transform.childCount == 2, "show the cash-out top");
				Assert.Equal(new[] { "binh", "anna" }, Labels(Vm.parentTop, "username"));
				Assert.Equal(new[] { "36N Xu", "24N Xu" }, Labels(Vm.parentTop, "money"));
				h.Do("click TopScript TopBigWin_Click");
				h.Until(() => Labels(Vm.parentTop, "username") is [ "anna" ], "show the big win top");
				Assert.Equal(new[] { "5N Xu" }, Labels(Vm.parentTop, "money"));
				Assert.False(h.Active("lbTop"));
			}
		}
	}
}
