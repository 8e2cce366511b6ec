/*
 * Drives the Lobby as a user would: each test logs anna in with InLobby, clicks, types or presses
 * keys through Do, and checks label texts, the LobbyNavigation state, the server's accounts file
 * and the device's PlayerPrefs file. Rows and Shows read the labels of list rows under a parent,
 * Saved and Anna read the JSON files in the harness folder, and Message waits for the okDialog.
 * Some checks follow a Do at once, where the client is done within the Step that Do takes; others
 * wait with Until where the result takes longer.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using Xunit;

namespace XocDia.Tests
{
	// The Lobby's mailbox, gifts, settings, help, events, log out, server messages, navigation.
	public class LobbyServiceTests
	{
		/// <summary>
		/// The caller owns the returned harness and must dispose it; the default account gives anna
		/// 7000 chips.
		/// </summary>
		static Harness InLobby(Action<ServerSettings> configure = null, string account = "anna:secret1:7000")
		{
			Harness h = new Harness(configure, account);
			h.StartLoggedIn("anna", "secret1");
			return h;
		}

		// The label texts of the rows under parent (none when it is hidden).
		static string[] Rows(string parent, string label)
		{
			GameObject p = Host.FindObject(parent);
			// Rows come in child order; every row must have a labelled object at that path, or the
			// lookup on a missing one throws.
			return p == null ? new string[0] : p.transform.Cast<Transform>().Select(t => t.Find(label).GetComponent<UILabel>().text).ToArray();
		}

		/// <summary>
		/// True only for the same texts in the same order and count.
		/// </summary>
		static bool Shows(string parent, string label, params string[] texts) => Rows(parent, label).SequenceEqual(texts);

		// What the server recorded (its accounts file) or the device saved (PlayerPrefs).
		static JsonNode Saved(string file = "accounts.json") => JsonNode.Parse(File.ReadAllText(Path.Combine(Host.DataPath, file)));
		/// <summary>
		/// InLobby writes one account, so anna is always the first entry.
		/// </summary>
		static JsonNode Anna() => Saved()["Accounts"][0];

		/// <summary>
		/// Read fresh on each use, so each check sees the state at that moment.
		/// </summary>
		static LobbyState State => LobbyNavigation.CurrentGameState;

		// Waits for the Lobby's message dialog and returns its text.
		static string Message(Harness h)
		{
			// The wait makes this usable both for checks done on the client and for answers from
			// the server.
			h.Until(() => h.Active("LobbyView/okDialog"), "show a message");
			return h.Text("LobbyView/okDialog/lbInfo");
		}

		[Fact]
		public void MailboxListsBothTabsAndOpeningAMailShowsItAndCountsItRead()
		{
			using (Harness h = InLobby())
			{
				h.Do("click LobbyView Mail_Click");
				// The announcements tab comes first and lists two items; the mailbox tab then
				// lists the one mail.
				h.Until(() => Shows("parentThongBao", "lbMessage", "Chào mừng bạn đến với Xóc Đĩa", "Bảo trì hệ thống"), "list the announcements");
				h.Do("click ThongbaoScript TabHopthu_Click");
				h.Until(() => Shows("parentThongBao", "lbMessage", "Thư chào mừng"), "list the mailbox");
				h.Do("click ThongbaoItem ThongBaoItem_Click");
				h.Until(() => State == LobbyState.THONGBAODETAIL, "open the mail");
				Assert.Equal("Cảm ơn bạn đã đăng ký tài khoản.", h.Text("panelThongbaoContentDetail/content"));
				Assert.Equal("Thư chào mừng", h.Text("LobbyView/titleLabel"));
				// The first Back leaves the mail for the list, the second leaves the list for the
				// Lobby.
				h.Do("click LobbyView btnBack_Click");
				Assert.Equal(LobbyState.THONGBAO, State);
				h.Do("click LobbyView btnBack_Click");
				// The counter reads 2 once the opened mail counts as read.
				h.Until(() => h.Text("sprNumberMessage/count") == "2", "count the mail as read");
				Assert.Equal(LobbyState.LOBBY, State);
				Assert.False(h.Active("LobbyView/panelThongbao"));
			}
		}

		[Fact]
		public void DeletingAMailFromTheProfileMailboxRemovesItAndBackReturnsToTheProfile()
		{
			using (Harness h = InLobby())
			{
				h.Do("click LobbyView Profile_Click");
				h.Until(() => h.Text("panelProfile/lblNoGift") == "Chưa có quà tặng", "show the profile");
				h.Do("click LobbyView MailProfile_Click", "click ThongbaoScript TabHopthu_Click");
				h.Until(() => Shows("parentThongBao", "lbMessage", "Thư chào mừng"), "list the mailbox");
				// Deleting asks first; the row goes only after OK.
				h.Do("click ThongbaoItem Delete");
				Assert.Equal("Bạn có chắc chắn muốn xóa thư ?", h.Text("LobbyView/ynDialog/lbInfo"));
				h.Do("click LobbyView/ynDialog OkButton_Click");
				// Checked without waiting: the row leaves the list as soon as OK is clicked.
				Assert.Empty(Rows("parentThongBao", "lbMessage"));
				h.Do("click ThongbaoScript TabHopthu_Click");
				// Opening the tab again asks the server, whose empty answer shows the
				// empty-mailbox label.
				h.Until(() => h.Active("lbthongbao"), "find the mailbox empty on the server");
				h.Do("click LobbyView btnBack_Click");
				h.Until(() => State == LobbyState.PROFILE, "go back to the profile");
				// Alpha 1 means the profile panel is fully shown again after Back.
				Assert.Equal(1f, LobbyView.Instance.panelProfile.GetComponent<UIPanel>().alpha);
			}
		}

		[Fact]
		public void MarqueeAnnouncementOpensItsDetailAndEscapeReturnsToTheLobby()
		{
			using (Harness h = InLobby())
			{
				// A click on the scrolling announcement opens the same detail view as the mailbox.
				h.Do("click MessageRunner LabelMessage_Click");
				h.Until(() => State == LobbyState.THONGBAODETAIL, "open the announcement");
				Assert.Equal("Chúc bạn chơi vui vẻ!", h.Text("panelThongbaoContentDetail/content"));
				Assert.Equal("Chào mừng bạn đến với Xóc Đĩa", h.Text("LobbyView/titleLabel"));
				// Escape from the detail goes straight back to the Lobby and shows the desk list
				// again.
				h.Do("key Escape");
				h.Until(() => State == LobbyState.LOBBY && !h.Active("LobbyView/panelThongbao"), "go back to the Lobby");
				Assert.True(h.Active("LobbyView/scrollViewDesk"));
			}
		}

		[Fact]
		public void BuyingAGiftPaysItsChipsAndShowsItInTheProfile()
		{
			using (Harness h = InLobby())
			{
				// A double tap asks twice: the second answer draws the tabs again.
				h.Do("click LobbyView Profile_Click", "click LobbyView Gif_Click", "click LobbyView Gif_Click");
				h.Until(() => Shows("parentTangqua", "cateName", "HOA", "ĐỒ UỐNG") && Shows("parentItemTangqua", "vatpham", "Hoa hồng", "Hoa hướng dương"), "list the gifts");
				// One second lets both answers draw the tabs before the first tab's sprite is
				// checked.
				Host.Run(1);
				Assert.Equal("bg_tabnapxu", LobbyViewModel.Instance.parentTangqua.transform.GetChild(0).GetComponent<UIButton>().normalSprite);
				h.Do("click GiftCategory(Clone)#2 cate_Click");
				h.Until(() => Shows("parentItemTangqua", "vatpham", "Cà phê", "Bia"), "list the drinks");
				h.Do("click GiftItem(Clone)#2 Vatpham_Click");
				Assert.Equal("Mua tặng anna (300 Xu)", h.Text("giftDialog/lbBuyme"));
				h.Do("click giftDialog BuyMe_Click");
				h.Until(() => Shows("panelAsset", "name", "Bia"), "show the gift in the profile");
				Assert.Equal(LobbyState.PROFILE, State);
				Assert.False(h.Active("LobbyView/giftDialog") || h.Active("LobbyView/panelTangqua"));
				// The gift costs 300, so 7000 - 300 leaves 6700 chips in the server's file.
				Assert.Equal(6700, (long)Anna()["Chips"]);
			}
		}

		[Fact]
		public void GiftRefusedForTooFewChipsShowsTheServerMessage()
		{
			// With only 100 chips the server refuses the gift.
			using (Harness h = InLobby(null, "anna:secret1:100"))
			{
				h.Do("click LobbyView Profile_Click", "click LobbyView Gif_Click");
				h.Until(() => Rows("parentItemTangqua", "vatpham").Length == 2, "list the gifts");
				h.Do("click TangquaItem Vatpham_Click", "click giftDialog BuyMe_Click");
				Assert.Equal("Bạn không đủ Xu để tặng quà", Message(h));
				// The refusal keeps the gift list open and closes only the buy dialog.
				Assert.Equal(LobbyState.TANGQUA, State);
				Assert.False(h.Active("LobbyView/giftDialog"));
			}
		}

		[Fact]
		public void SettingTogglesAreSavedInPlayerPrefs()
		{
			using (Harness h = InLobby())
			{
				h.Do("click LobbyView Setting_Click");
				Assert.Equal("TÙY CHỈNH", h.Text("LobbyView/titleLabel"));
				h.Do("click SettingScript CbxSound_Click", "click SettingScript CbxRung_Click", "click SettingScript CbxChupAnh_Click");
				// Read with no wait, since PlayerPrefs writes the file on every change; each
				// toggle click leaves its key at 0.
				JsonNode prefs = Saved("PlayerPrefs.json");
				Assert.Equal(new[] { 0, 0, 0 }, new[] { "enableSound", "enableVibration", "takeScreenShot" }.Select(k => (int)prefs[k]));
			}
		}

		[Theory]
		[InlineData("", "newpass1", "newpass1", "Bạn chưa nhập mật khẩu cũ")]
		[InlineData("secret1", "newpass1", "newpass2", "Mật khẩu mới nhập lại không khớp")]
		[InlineData("secret1", "abc", "abc", "Mật khẩu chỉ cho phép 4 đến 20 kí tự")]
		[InlineData("secret1", "new-pass", "new-pass", "Mời bạn nhập mật khẩu.")]
		[InlineData("wrong12", "newpass1", "newpass1", "Mật khẩu cũ không đúng")]
		[InlineData("secret1", "newpass1", "newpass1", "Đổi mật khẩu thành công", "newpass1")]
		public void ChangePasswordShowsTheChecksOrTheServerAnswer(string old, string password, string again, string message, string saved = "secret1")
		{
			using (Harness h = InLobby())
			{
				h.Do("click LobbyView Setting_Click", "click SettingScript btnDoiMK_Click", "type iOldPass " + old, "type iNewpass " + password,
					"type iReNewpass " + again, "click SettingScript FinishDoiMk");
				// Only the start of the message is compared.
				Assert.StartsWith(message, Message(h));
				// The saved password defaults to secret1, so every row but the last expects it
				// unchanged on the server.
				Assert.Equal(saved, (string)Anna()["Password"]);
			}
		}

		[Fact]
		public void ChangeInfoIsSavedAndFillsTheFormNextTime()
		{
			using (Harness h = InLobby())
			{
				h.Do("click LobbyView Setting_Click", "click SettingScript btnDoiInfo_Click");
				// Typing starts only after the loading overlay hides, once the account info has
				// come back.
				h.Until(() => !LobbyView.Instance.loading.activeSelf, "get the account info");
				h.Do("type iPhone 0912345678", "type iEmail anna@mail.vn", "click SettingScript FinishDoiInfo");
				Assert.Equal("Cập nhật thông tin thành công", Message(h));
				h.Do("click LobbyView/okDialog OkButton_Click");
				Assert.Equal(LobbyState.SETTING, State);
				Assert.Equal("0912345678", (string)Anna()["Phone"]);
				SettingScript.Instance.iPhone.value = SettingScript.Instance.iEmail.value = "";  // a blank form
				// After the form was blanked, refilling it from MWE0 shows that the values come
				// back from the server.
				h.Do("click SettingScript btnDoiInfo_Click");
				h.Until(() => SettingScript.Instance.iEmail.value == "anna@mail.vn", "fill the form from MWE0");
				Assert.Equal("0912345678", SettingScript.Instance.iPhone.value);
			}
		}

		[Theory]
		[InlineData("", "anna@mail.vn", "Bạn chưa nhập số điện thoại")]
		[InlineData("912345678", "anna@mail.vn", "Số điện thoại không hợp lệ")]
		[InlineData("0912345678", "", "Bạn chưa nhập email")]
		[InlineData("0912345678", "anna@mail.v", "Email không hợp lệ")]
		public void ChangeInfoChecksShowTheirDialog(string phone, string email, string message)
		{
			using (Harness h = InLobby())
			{
				h.Do("click LobbyView Setting_Click", "click SettingScript btnDoiInfo_Click");
				h.Until(() => !LobbyView.Instance.loading.activeSelf, "get the account info");
				h.Do("type iPhone " + phone, "type iEmail " + email, "click SettingScript FinishDoiInfo");
				Assert.Equal(message, Message(h));
				Host.Run(0.3f);  // nothing reaches the server
				// Phone and email are joined, so the check passes only when both are still empty
				// on the server.
				Assert.Equal("", (string)Anna()["Phone"] + (string)Anna()["Email"]);
			}
		}

		[Fact]
		public void HelpSendsFeedbackChatsWithTheOperatorAndOpensTheContacts()
		{
			using (Harness h = InLobby())
			{
				h.Do("click HelpScript OpenHelp", "type textGopy Bàn chơi hay quá", "click HelpScript btnSendGopy_Click");
				// The server's accounts file must hold exactly one feedback entry with this text.
				h.Until(() => Saved()["Feedback"].AsArray().Select(f => (string)f["message"]).SequenceEqual(new[] { "Bàn chơi hay quá" }), "record the feedback");
				h.Do("click HelpScript TabChat_Click", "click HelpScript SendChat_Click");
				// An empty chat is refused on the client with a dialog.
				Assert.Equal("Quý khách chưa nhập nội dung", Message(h));
				h.Do("type textChat Cho hỏi cách nạp xu", "click HelpScript SendChat_Click");
				h.Until(() => Shows("parentChatTongdai", "1.User", "anna"), "show the operator chat");
				Assert.Equal("Cho hỏi cách nạp xu", Rows("parentChatTongdai", "1.Chat")[0]);
				h.Do("click HelpScript HotlineCall", "click HelpScript MailContact", "click HelpScript ViberCall");
				// Substring(21) cuts the 21-character prefix "Application.OpenURL: ", leaving the
				// three links in click order.
				Assert.Equal(new[] { "tel:1900 0000", "mailto:hotro@games.example", "market://details?id=com.viber.voip" },
					h.Logged().Where(l => l.StartsWith("Application.OpenURL: ")).Select(l => l.Substring(21)));
			}
		}

		[Fact]
		public void EventsListTheirRowsAndCloseBackToTheLobby()
		{
			using (Harness h = InLobby())
			{
				h.Do("click LobbyView OpenEvent");
				h.Until(() => State == LobbyState.EVENT, "open the events");
				Assert.Equal(new[] { "Đua top đổi thưởng", "Tặng Xu người chơi mới" }, Rows("parentItemEvent", "lbEvent"));
				Assert.False(h.Active("LobbyView/scrollViewDesk"));
				h.Do("click LobbyView CloseEvent");
				// Closing the events clears their rows, hides the panel with alpha 0 and shows the
				// desk list again.
				Assert.Empty(Rows("parentItemEvent", "lbEvent"));
				Assert.True(LobbyView.Instance.panelEvent.alpha == 0f && h.Active("LobbyView/scrollViewDesk") && State == LobbyState.LOBBY);
			}
		}

		[Fact]
		public void LogOutAsksThenReturnsToLogin()
		{
			using (Harness h = InLobby())
			{
				h.Do("click LobbyView btnThoat_Click");
				Assert.Equal("Bạn có chắc chắn muốn đăng xuất?", h.Text("LobbyView/ynDialog/lbInfo"));
				h.Do("click LobbyView/ynDialog OkButton_Click");
				h.Until(() => Application.loadedLevelName == "Login", "reach Login");
				// Logging out clears the saved user name on the device and the session on the
				// server.
				Assert.Equal("", SaveDataInfo.UserName);
				Assert.Equal("", (string)Anna()["Session"]);
			}
		}

		[Fact]
		public void ServerMessagePopsUpAndLoggingInElsewhereSendsThisGameToLogin()
		{
			using (Harness h = InLobby())
			using (TcpClient other = new TcpClient("127.0.0.1", h.Server.Port))
			{
				// A message announced by the server shows in the Lobby's okDialog.
				h.Server.Announce("Máy chủ bảo trì lúc 2 giờ");
				Assert.Equal("Máy chủ bảo trì lúc 2 giờ", Message(h));
				h.Do("click LobbyView/okDialog OkButton_Click");
				// The same account logs in from a second device.
				byte[] login = Encoding.UTF8.GetBytes("0LGI0(ok)[\"anna\",\"secret1\",\"x56\",\"\"]\n");
				// A raw login line for the same account, written on the second socket, stands for
				// the second device.
				other.GetStream().Write(login, 0, login.Length);
				Assert.Equal("Tài khoản của bạn đã đăng nhập ở nơi khác", Message(h));
				h.Do("click LobbyView/okDialog OkButton_Click");
				h.Until(() => Application.loadedLevelName == "Login", "reach Login");
			}
		}

		[Fact]
		public void AccountWithoutPhoneIsAskedForItAndEscapeClosesTheAsk()
		{
			using (Harness h = InLobby(s => s.AskPhone = true))
			{
				h.Until(() => h.Active("PopUpNhapSDT"), "ask for the phone");
				h.Do("key Escape");
				Assert.False(h.Active("PopUpNhapSDT"));
				// Escape closes the phone popup without opening the log-out question that Escape
				// gives in the plain Lobby.
				Assert.False(h.Active("LobbyView/ynDialog"));
			}
		}

		[Fact]
		public void BackHomeAndEscapeWalkTheLobbyStates()
		{
			using (Harness h = InLobby())
			{
				h.Do("click LobbyView Setting_Click", "click SettingScript btnDoiMK_Click");
				Assert.Equal("ĐỔI MẬT KHẨU", h.Text("LobbyView/titleLabel"));
				// Escape steps back one level: from the password form to the settings main panel.
				h.Do("key Escape");
				Assert.Equal(LobbyState.SETTING, State);
				Assert.True(h.Active("panelSetting/panelMain") && !h.Active("panelSetting/panelDoiMk"));
				h.Do("key Escape");
				h.Until(() => State == LobbyState.LOBBY && !h.Active("LobbyView/panelSetting"), "leave the settings");
				// Home goes straight to the Lobby from a nested form, skipping the settings level.
				h.Do("click LobbyView Setting_Click", "click SettingScript btnDoiMK_Click", "click LobbyView btnHome_Click");
				Assert.Equal(LobbyState.LOBBY, State);
				Assert.False(h.Active("LobbyView/panelSetting"));
				// Escape in the plain Lobby asks to log out.
				h.Do("key Escape");
				Assert.Equal("Bạn có chắc chắn muốn đăng xuất?", h.Text("LobbyView/ynDialog/lbInfo"));
			}
		}
	}
}
