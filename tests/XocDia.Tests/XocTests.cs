/*
 * Drives the XOC desk scene end to end against the Harness server. Each test logs in as anna,
 * enters a desk from the Lobby and often sits. A Peer plays a second account over a raw socket by
 * sending the same lines a game client sends. The discs dealt and the round timing are fixed
 * through ServerSettings (Reds, BetSeconds, StartSeconds), so outcomes are known in advance. The
 * helpers at the end wrap entering, sitting and waiting for a round, and build the object paths
 * the assertions read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace XocDia.Tests
{
	// The XOC scene on desk XOC1 (blind 10, chips 10/50/100/500, 100 Xu to sit; seat 0 is the dealer's).
	public class XocTests
	{
		/// <summary>
		/// Account strings are name:password:chips. Money and Note are label paths reused by many
		/// assertions.
		/// </summary>
		const string Anna = "anna:secret1:7000", Bob = "bob:secret1:5000", Money = "XOC_Events/lblMoneyMe", Note = "notify/text";

		[Fact]
		public void EnterDrawsTheDeskThenOthersJoinAndLeave()
		{
			// Bob sits at seat 2 and bets 50 on ODD before anna enters. Entering must then draw
			// his seat, his chips, the ODD total and the history, and the first round deals 3 red
			// discs.
			using (Harness h = new Harness(s => { s.Reds.Add(3); s.BetSeconds = 6; }, Anna, Bob))
			{
				Peer bob = new Peer(h, "bob");
				bob.Ask(h, Peer.Sit(2));
				// Waits for bob's 1XOC5 and then 1XOC0 pushes, so his bet is sent inside a running
				// round.
				bob.Await(h, "1XOC5");
				bob.Await(h, "1XOC0");
				bob.Ask(h, Peer.Bet("ODD", 50));
				Enter(h);
				Assert.Equal("10 Xu 10 50 100 500", Texts(h, "lblInfo", "Chip1", "Chip2", "Chip3", "Chip4"));
				// 5000 - 50 = 4950 reads 4.950, and the history counts one LẺ from the 3 red
				// discs.
				Assert.Equal("bob 4.950 50 1 his_le", Texts(h, Seat(2) + "goName", Seat(2) + "goChip", "SlotLe/betTotal", "lblHisLe") + " " + Host.FindObject("His1").GetComponent<UISprite>().spriteName);
				// FENSANOR7 frees Slot2 and shows its SitButton again. Sitting at seat 3 redraws
				// bob there.
				bob.Ask(h, "0FENSANOR7(ok)[]");
				h.Until(() => !h.Active(Seat(2) + "goName") && h.Active("Slot2/SitButton"), "free the seat (1FENSANOR7)");
				bob.Ask(h, Peer.Sit(3));
				h.Until(() => h.Active(Seat(3) + "goName"), "seat bob (1FENSANOR2)");
				Assert.Equal("bob", h.Text(Seat(3) + "goName"));
			}
		}

		[Fact]
		public void SitThenStandUpThenGoOutBackToTheLobby()
		{
			using (Harness h = new Harness(null, Anna))
			{
				Enter(h);
				Sit(h);
				Assert.True(h.Text(Seat(1) + "goName") == "anna" && h.Active("Grid/StandUp"));
				h.Do("click XOC_MenuScript BtnStandUp_Click");
				h.Until(() => !h.Active(Seat(1) + "goName"), "stand up (FENSANOR7)");
				Assert.False(Settings.PlayerSitting || h.Active("Grid/StandUp"));
				// Going out during a running round only registers the leave, and the scene returns
				// to Lobby once the round ends.
				h.Until(() => Ev.StatePlaying == 1, "a round to be on");
				h.Do("click XOC_MenuScript BtnGoOut_Click");
				Assert.Equal(TextPopup.strIsGoOut, h.Text("ynDialog/lbInfo"));
				h.Do("click ynDialog OkButton_Click");
				Assert.Equal("Bạn đã đăng ký rời bàn thành công. Bạn sẽ rời bàn khi hết ván.", h.Text("okDialog/lbInfo"));
				h.Until(() => Application.loadedLevelName == "Lobby", "leave at the round end (FENSANOR6)", 15);
			}
		}

		[Theory]
		[InlineData(2, 7000, "Vị trí này đã có người ngồi")]
		[InlineData(1, 50, "Bạn cần tối thiểu 100 Xu để ngồi vào bàn này")]
		public void SitErrorsShowTheirDialog(int seat, int chips, string message)
		{
			// Bob takes seat 2 first. Tapping seat 2 gives the occupied message, and 50 chips is
			// under the 100 needed to sit. In both cases no sitting state or loading overlay
			// remains.
			using (Harness h = new Harness(null, "anna:secret1:" + chips, Bob))
			{
				new Peer(h, "bob").Ask(h, Peer.Sit(2));
				Enter(h);
				h.Do("click Slot" + seat + " BtnSitInvite_Click");
				h.Until(() => h.Active("okDialog"), "show a dialog");
				Assert.Equal(message + " bob", Texts(h, "okDialog/lbInfo", Seat(2) + "goName"));
				Assert.False(Settings.PlayerSitting || h.Active("XOC_NetworkHandler/loading"));
			}
		}

		[Fact]
		public void ARoundStopsFinishesPaysOutAndGivesExpAndALevel()
		{
			// Exp 95 is inserted after anna's name in the accounts file, so the +10 EXP from this
			// round takes her to level 2. Betting(2) deals two red discs, an even result.
			using (Harness h = new Harness(s => { Betting(2)(s); File.WriteAllText(s.AccountsFile, File.ReadAllText(s.AccountsFile).Replace("\"anna\"", "\"anna\",\"Exp\":95")); }, Anna))
			{
				SeatedInARound(h);
				h.Do("click SlotChan EVEN_Click");
				h.Until(() => h.Text("tbCenter/text") == "Dừng đặt cược", "stop the bets (1XOC15)");
				h.Until(() => h.Active("lvUp"), "level up (1LVL1)");
				Assert.Equal("2", h.Text("lvUp/level"));
				h.Until(() => h.Text("lblHisChan") == "1", "add to the history (1XOC5)");
				h.Until(() => h.Active("XOC_Events/lblExp"), "fly the exp (1LVL0)");
				Assert.Equal("+10 EXP", h.Text("XOC_Events/lblExp"));
				h.Until(() => h.Active("lblChiptru"), "pay out", 15);
				// The 10 on EVEN wins +10, so 7000 + 10 = 7010 on both the money label and the
				// seat.
				Assert.Equal("+10 Xu 7.010 Xu 7.010", Texts(h, "lblChiptru", Money, Seat(1) + "goChip"));
			}
		}

		// 10 Xu on the tapped slot. The results badge counts white discs on CHẴN and red ones on LẺ.
		[Theory]
		[InlineData(4, "Slot4Do _4Do_Click", "SlotChan Slot4Do", "CHẴN 0 +120 Xu")]
		[InlineData(0, "Slot4Trang _4Trang_Click", "SlotChan Slot4Trang", "CHẴN 4 +120 Xu")]
		[InlineData(2, "SlotLe ODD_Click", "SlotChan", "CHẴN 2 -10 Xu")]
		[InlineData(3, "Slot3Do1Trang _1Trang3Do_Click", "SlotLe Slot3Do1Trang", "LẺ 3 +30 Xu")]
		[InlineData(1, "Slot1Do3Trang _1Do3Trang_Click", "SlotLe Slot1Do3Trang", "LẺ 1 +30 Xu")]
		public void PayOutsMatchTheDiscs(int red, string tap, string wins, string shown)
		{
			// Each row gives the red discs dealt, the slot tapped, the slots expected to light and
			// the results text. With 4 red, Slot4Do and CHẴN both light; with 2 red, the 10 on ODD
			// loses.
			using (Harness h = new Harness(Betting(red), Anna))
			{
				SeatedInARound(h);
				h.Do("click " + tap);
				h.Until(() => Results == 1f, "show the results (1XOC10)");
				Assert.Equal("KẾT QUẢ VÁN CHƠI: " + shown, Texts(h, "lblKetqua", "veTop/text", "totalMoney"));
				// Waits on the first winning slot, then compares every lit slot in a fixed order.
				h.Until(() => h.Active(wins.Split(' ')[0] + "/goWin"), "light the winning slots (1XOC5)");
				Assert.Equal(wins, string.Join(" ", new[] { "SlotChan", "SlotLe", "Slot4Do", "Slot4Trang", "Slot3Do1Trang", "Slot1Do3Trang" }.Where(s => h.Active(s + "/goWin"))));
				// The number of disc sprites named xeng_do must equal the red count.
				Assert.Equal(red, Ev.lstCham.Count(c => c.GetComponentInChildren<UISprite>().spriteName == "xeng_do"));
			}
		}

		// On XOC2 (chips 100, 500, 1N, 5N): the chip labels read back as the amounts bet.
		[Fact]
		public void BetPicksAChipThenDoublesRebetsAndCancels()
		{
			// 70000 chips on desk XOC2, with one red disc dealt each round.
			using (Harness h = new Harness(Betting(1), "anna:secret1:70000"))
			{
				SeatedInARound(h, 2);
				// Chip3 (1N) goes on EVEN and Chip4 (5N) on ODD. Only the chip picked last stays
				// selected.
				h.Do("click Chip3 Chip_Click", "click SlotChan EVEN_Click", "click Chip4 Chip_Click", "click SlotLe ODD_Click");
				Assert.True(h.Active("Chip4/selected") && !h.Active("Chip3/selected"));
				h.Until(() => Texts(h, "SlotChan/myBet", "SlotLe/myBet") == "1N 5N", "take my bets (XOC1)");
				// 70000 - 1000 - 5000 = 64000 reads 64N, and SlotChan holds one chip object.
				Assert.Equal("1N 5N 64N Xu 1", Texts(h, "SlotChan/betTotal", "SlotLe/betTotal", Money) + " " + Host.FindObject("SlotChan/chips").transform.childCount);
				h.Do("click XOC_Events BtnRight_Click");
				// BtnRight doubles both bets to 2N and 10N, taking another 6N: 64N - 6N = 58N.
				h.Until(() => Texts(h, "SlotChan/myBet", "SlotLe/myBet", Money) == "2N 10N 58N Xu", "double my bets");
				h.Until(() => Results == 1f, "show the results (1XOC10)");
				h.Until(() => Results == 0f, "start the next round (1XOC0)");
				h.Do("click XOC_Events BtnCenter_Click");
				Assert.Equal("Đặt lại tiền cược ván trước", h.Text("tbRebet/text"));
				// The round returned 20N for the 10N on ODD, giving 58N + 20N = 78N. BtnCenter
				// re-bets the last round's 12N, leaving 66N.
				h.Until(() => h.Text(Money) == "66N Xu", "re-bet 12N");
				Assert.Equal("2N 10N", Texts(h, "SlotChan/myBet", "SlotLe/myBet"));
				h.Do("click XOC_Events BtnLeft_Click");
				h.Until(() => Texts(h, "SlotChan/myBet", "SlotLe/myBet") == "0 0", "cancel my bets (XOC9)");
				// BtnLeft cancels and gives the 12N back: 66N + 12N = 78N.
				Assert.Equal("78N Xu", h.Text(Money));
			}
		}

		[Fact]
		public void BetOutsideTheWindowOrWithNoChipsLeftChangesNothing()
		{
			// 100 chips with StartSeconds 3 and BetSeconds 12. A tap before the bet window changes
			// nothing and shows no note, and after all 100 chips are bet a further tap changes
			// nothing.
			using (Harness h = new Harness(s => { s.StartSeconds = 3; s.BetSeconds = 12; }, "anna:secret1:100"))
			{
				Enter(h);
				Sit(h);
				h.Do("click SlotChan EVEN_Click", "wait 1");
				Assert.Equal(" 0 100 Xu", Texts(h, Note, "SlotChan/myBet", Money));
				// Ev.isDatchip marks the open bet window.
				h.Until(() => Ev.isDatchip, "open the bet window after the shake", 15);
				h.Do("click Chip3 Chip_Click", "click SlotChan EVEN_Click");
				h.Until(() => h.Text("SlotChan/myBet") == "100", "bet all my chips");
				h.Do("click Chip1 Chip_Click", "click SlotChan EVEN_Click", "wait 1");  // sends nothing: no server refusal
				Assert.Equal(" 100 0 Xu", Texts(h, Note, "SlotChan/myBet", Money));
			}
		}

		[Fact]
		public void DealerSellsASlotAndStandingUpWaitsForTheRoundEnd()
		{
			using (Harness h = new Harness(Betting(2), Anna, Bob))
			{
				Peer bob = new Peer(h, "bob");
				bob.Ask(h, Peer.Sit(2));
				Enter(h);
				Sit(h);
				h.Do("click XOC_Events BtnLamCai_Click");
				// anna asks to deal. From a later round she holds seat 0, and BtnLeft sells a side
				// instead of cancelling.
				h.Until(() => h.Text(Note) == "Bạn sẽ làm nhà cái từ ván sau" && !h.Active("btnDealer"), "accept (XOC4)");
				h.Until(() => h.Text("lblLeft") == "Bán cửa chẵn", "make anna dealer (1XOC4)", 15);
				Assert.Equal("anna", h.Text(Seat(0) + "goName"));
				bob.Ask(h, Peer.Bet("ODD", 500));
				bob.Ask(h, Peer.Bet("EVEN", 100));
				// Selling EVEN refunds bob's 100 on it: 5000 - 500 - 100 + 100 = 4500.
				h.Do("click XOC_Events BtnLeft_Click");
				h.Until(() => h.Text(Note) == "Nhà cái đã bán cửa Chẵn, tiền cược được hoàn trả", "sell EVEN (XOC3)");
				Assert.Equal("4.500", h.Text(Seat(2) + "goChip"));
				bob.Await(h, "1XOC3");
				h.Until(() => Ev.StatePlaying == 1, "the round to be on");
				h.Do("click XOC_MenuScript BtnStandUp_Click");
				// Standing up while dealing only schedules the stop. Ev.isDealer stays true until
				// 1XOC18, which names anna.
				Assert.True(h.Text("okDialog/lbInfo") == "Bạn sẽ ngừng làm nhà cái sau ván này" && Ev.isDealer);
				Assert.Contains("\"anna\"", bob.Await(h, "1XOC18"));
				h.Until(() => !Ev.isDealer && h.Active("XOC_NetworkHandler/dealer"), "hand back to the house (1XOC18)");
				Assert.Equal("Hủy cược", h.Text("lblLeft"));
				// With two red discs EVEN wins, so bob's 500 on ODD goes to the dealer. This shows
				// as +500 in totalMoney and in her single history row.
				h.Until(() => h.Text("totalMoney") == "+500 Xu", "show the dealer's win on bob's ODD (1XOC10)");
				h.Do("click XOC_Events History_Click");
				h.Until(() => Ev.panelLichsu.alpha == 1f, "list my rounds (XOC11)");
				Assert.Equal("+500 Xu", Rows<LichsuScript>("lichsuParent").Single().totalMoney.text);
			}
		}

		[Fact]
		public void OthersBetsAndListsOfBetsWatchersAndMyRounds()
		{
			using (Harness h = new Harness(Betting(2), Anna, Bob))
			{
				SeatedInARound(h);
				h.Do("click SlotChan EVEN_Click");
				Peer bob = new Peer(h, "bob");
				// Bob enters XOC1 as a watcher with FENSANOR5, without sitting, and then bets 50
				// on ODD.
				bob.Ask(h, "0FENSANOR5(ok)[\"XOC1\"]");
				bob.Ask(h, Peer.Bet("ODD", 50));
				h.Until(() => h.Text("SlotLe/betTotal") == "50", "show bob's bet (1XOC1)");
				h.Do("click XOC_Events btnGetOverDealer_Click");
				h.Until(() => Ev.panelListOverDealer.alpha == 1f, "list the bets (XOC8)");
				// The bet list shows bob's row before anna's.
				Assert.Equal(new[] { "bob 50 Cửa lẻ", "anna 10 Cửa chẵn" }, Rows<ItemOverDealer>("overDealerContainer").Select(r => r.user.text + " " + r.money.text + " " + r.slot.text));
				h.Do("click XOC_Events btnGetListUserView_Click");
				h.Until(() => Ev.panelListUserStand.alpha == 1f, "list the watchers (XOC2)");
				Assert.Equal("Danh sách người đứng xem (1) bob", h.Text("lblView") + " " + Rows<XOC_PlayerScript>("gridListStand").Single().lbName.text);
				h.Until(() => Results == 1f, "finish the round");
				h.Do("click XOC_Events History_Click");
				h.Until(() => Ev.panelLichsu.alpha == 1f, "list my rounds (XOC11)");
				LichsuScript round = Rows<LichsuScript>("lichsuParent").Single();
				// Her round row shows +10, the 10 bet in lbcuoc5, and 2 on the result badge.
				Assert.Equal("+10 Xu 10 2", round.totalMoney.text + " " + round.lbcuoc5.text + " " + round.ve.GetComponentInChildren<UILabel>().text);
			}
		}

		[Fact]
		public void ChatSendsTypedAndQuickPhrasesAndShowsOthersBubbles()
		{
			// A large StartSeconds is set and bob sits at seat 2 before anna enters.
			using (Harness h = new Harness(s => s.StartSeconds = 1000, Anna, Bob))
			{
				Peer bob = new Peer(h, "bob");
				bob.Ask(h, Peer.Sit(2));
				Enter(h);
				h.Do("click ChatView OpenChatPanel");
				// While standing, the chat panel stays at alpha 0 and a note explains why.
				Assert.True(h.Text(Note) == "Bạn cần ngồi xuống mới có thể chat" && ChatView.Instance.panelChat.alpha == 0f);
				Sit(h);
				h.Do("click ChatView OpenChatPanel", "type iChat Xin chào cả bàn", "click ChatView btnSendChat_Click");
				h.Until(() => Said(h, 1, "Xin chào cả bàn"), "show my bubble (GME0)");
				// A quick phrase is sent and the panel closes straight away.
				h.Do("click ChatView OpenChatPanel", "click QuickChat1 ChatSelect_Click");
				Assert.Equal(0f, ChatView.Instance.panelChat.alpha);
				h.Until(() => Said(h, 1, "Chào cả nhà"), "say a quick phrase");
				// Bob's text is encoded with ConvertUniCodeToJson and then FormatStringJson before
				// it goes into the JSON line.
				bob.Ask(h, "0GME0(ok)[\"" + FormatStringtoJson.FormatStringJson(StringClass.ConvertUniCodeToJson("Chẵn đi")) + "\"]");
				h.Until(() => Said(h, 2, "Chẵn đi"), "show bob's bubble (1GME0)");
				// Chat history rows appear in sending order, each with 1.User and 1.Chat labels.
				Assert.Equal(new[] { "anna Xin chào cả bàn", "anna Chào cả nhà", "bob Chẵn đi" },
					Host.FindObject("chatHisPrt").transform.Cast<Transform>().Select(r => r.Find("1.User").GetComponent<UILabel>().text + " " + r.Find("1.Chat").GetComponent<UILabel>().text));
			}
		}

		[Fact]
		public void ProfileThenAGiftChargesMeAndFliesToTheirSeat()
		{
			// Opens bob's profile from his avatar, lists gifts by category, and buys from the
			// second category for 500: 7000 - 500 = 6500. Standing up clears the flying gift, and
			// a watcher can still send one.
			using (Harness h = new Harness(s => s.StartSeconds = 1000, Anna, Bob))
			{
				new Peer(h, "bob").Ask(h, Peer.Sit(2));
				Enter(h);
				Sit(h);
				h.Do("click Slot2/PlayerSeat(Clone) Avatar_Click");
				h.Until(() => h.Text("lblLevel") == "Cấp 1", "load bob's profile (PRX)");
				Assert.Equal("BOB 5N Xu", Texts(h, "panelProfile/username", "panelProfile/chip"));
				h.Do("click Slot2/PlayerSeat(Clone) Gif_Click");
				h.Until(() => Rows<TangquaItem>("parentItemTangqua").Length == 2, "list the gifts (PRX)");
				Assert.Equal(new[] { "HOA", "ĐỒ UỐNG" }, Rows<TangquaObject>("parentTangqua").Select(c => c.cateName.text));
				h.Do("click GiftCategory(Clone)#2 cate_Click", "click Slot2/PlayerSeat(Clone) Gif_Click");
				// Gif_Click reloads the list. The wait needs the rose first, not just any rows.
				h.Until(() => Rows<TangquaItem>("parentItemTangqua").Select(i => i.name).FirstOrDefault() == "Hoa hồng", "list the gifts again (PRX)");
				Assert.Equal("bg_tabnapxu", Rows<TangquaObject>("parentTangqua")[0].GetComponent<UIButton>().normalSprite);
				h.Do("click GiftItem(Clone) Vatpham_Click");
				Assert.Equal("Mua tặng bob (500 Xu)", h.Text("giftDialog/lbBuyme"));
				h.Do("click giftDialog BuyMe_Click");
				h.Until(() => h.Active(Seat(2) + "goGif/GiftFly(Clone)"), "fly the gift (TSA0, 1TSA0)");
				Assert.Equal("6.500 Xu 6.500", Texts(h, Money, Seat(1) + "goChip"));
				Assert.False(h.Active("panelQuatang") || h.Active("giftDialog"));
				h.Until(() => Said(h, 1, "Tặng bạn một bông hoa hồng"), "say its message");
				h.Do("click XOC_MenuScript BtnStandUp_Click");
				h.Until(() => !Settings.PlayerSitting && !h.Active(Seat(2) + "goGif/GiftFly(Clone)"), "stand up (FENSANOR7)");
				h.Do("click Slot2/PlayerSeat(Clone) Gif_Click");
				h.Until(() => Rows<TangquaItem>("parentItemTangqua").Length == 2, "list the gifts (PRX)");
				h.Do("click GiftItem(Clone) Vatpham_Click", "click giftDialog BuyMe_Click");
				h.Until(() => h.Active(Seat(2) + "goGif/GiftFly(Clone)"), "fly a watcher's gift (TSA0, 1TSA0)");
			}
		}

		[Fact]
		public void TopUpAndAnnouncementScreensOpenAndEscapeBacksOut()
		{
			using (Harness h = new Harness(s => s.StartSeconds = 1000, Anna))
			{
				Enter(h);
				h.Do("click XOC_Events Napxu_Click");
				// Escape unwinds one level per press: history, then the form, then the card list,
				// then closed.
				h.Until(() => Rows<menhgiaObject>("parentMenhgia").Length == 5, "list the cards (ACC1, ACC2)");
				Assert.Equal("4 Viettel", Rows<thecaoObject>("parentThecao").Length + " " + h.Text("lblTitNapthe"));
				h.Do("click CardTab(Clone)#3 Thecao_Click");
				h.Until(() => Rows<menhgiaObject>("parentMenhgia").Length == 4 && h.Text("lblTitNapthe") == "Vinaphone", "show Vinaphone's denominations");
				h.Do("click XOC_Events Napxu_Click");
				h.Until(() => Rows<menhgiaObject>("parentMenhgia").Length == 5 && h.Text("lblTitNapthe") == "Viettel", "list the cards again (ACC1, ACC2)");
				Assert.Equal("bg_tabnapxu", Rows<thecaoObject>("parentThecao")[0].GetComponent<UIButton>().normalSprite);
				// HisNapxu shows the history panel in place of the card list.
				h.Do("click CardValue(Clone) Menhgia_Click", "click XOC_Events HisNapxu");
				Assert.True(h.Active("panelLichsuNapthe") && !h.Active("panelMucthe"));
				Escape(h);
				Assert.True(h.Text("titleLabel") == "NẠP XU" && h.Active("panelFormNapthe"));
				Escape(h);
				Assert.True(h.Active("panelMucthe") && !h.Active("panelFormNapthe"));
				Escape(h);
				h.Until(() => !h.Active("panelNapXu"), "close it");

				Sit(h);
				// The announcements open from her own seat's profile, so she sits first.
				h.Do("click Slot1/PlayerSeat(Clone) Avatar_Click", "click XOC_Events MailProfile_Click");
				h.Until(() => Rows<ThongbaoItem>("parentThongBao").Length == 2, "list them (PRX)");
				h.Do("click MessageRow(Clone) ThongBaoItem_Click");
				h.Until(() => h.Active("panelThongbaoContentDetail"), "show one (ANC100)");
				Assert.Equal("Chào mừng bạn đến với Xóc Đĩa Chúc bạn chơi vui vẻ!", Texts(h, "titleLabel", "panelThongbaoContentDetail/content"));
				Escape(h);
				Assert.True(h.Active("panelThongbaoContent") && !h.Active("panelThongbaoContentDetail"));
				Escape(h);
				h.Until(() => !h.Active("panelThongbao"), "go back");
				Escape(h);
				// The last Escape closes the profile panel.
				Assert.Equal(0f, Ev.panelProfile.alpha);
			}
		}

		[Fact]
		public void HelpPagesResultsToggleScreenshotAndMenuFollowTheirTaps()
		{
			using (Harness h = new Harness(null, Anna))
			{
				Enter(h);
				HelpIngame help = HelpIngame.Instance;
				// Help has four pages. After three Next taps the fourth page is shown, next is
				// hidden and the last dot is green. Reopening help starts over with next shown.
				h.Do("click HelpIngame HelpClick", "click HelpIngame NextClick", "click HelpIngame NextClick", "click HelpIngame NextClick");
				Assert.Equal("1 help4 False white_dot white_dot white_dot green_dot", help.helpPanel.alpha + " " + help.help.mainTexture.name + " " + h.Active("HelpIngame/next") + " " + string.Join(" ", help.lstDot.Select(d => d.spriteName)));
				Escape(h);
				Assert.Equal(0f, help.helpPanel.alpha);
				h.Do("click HelpIngame HelpClick");
				Assert.True(h.Active("HelpIngame/next"));
				// With help closed, the next Escape opens the menu (scale one) and the one after
				// closes it (scale zero).
				Escape(h);
				Escape(h);
				Assert.Equal(Vector3.one, Host.FindObject("Menu").transform.localScale);
				Escape(h);
				Assert.Equal(Vector3.zero, Host.FindObject("Menu").transform.localScale);

				// While CheckInvi is set, results still arrive but panelKetqua stays at alpha 0.
				h.Do("click KetquaScripts CheckInvi");
				Assert.True(Settings.IsAnketqua && h.Active("KetquaScripts/check"));
				h.Until(() => h.Text("panelKetqua/time") != "", "get results (1XOC10)");
				Assert.Equal(0f, Results);
				h.Do("click KetquaScripts CheckInvi", "click XOC_Events CameraClick");
				Assert.False(Settings.IsAnketqua || h.Active("KetquaScripts/check"));
				// The screenshot note ends with .png and exactly one CaptureScreenshot line is
				// logged. With EnableTakeScreenShot off, the camera shows the disabled note
				// instead.
				h.Until(() => h.Text(Note).EndsWith(".png"), "take a screenshot");
				Assert.Single(h.Logged(), l => l.StartsWith("Application.CaptureScreenshot: "));
				SaveDataInfo.EnableTakeScreenShot = false;
				h.Do("click XOC_Events CameraClick");
				Assert.Equal("Bạn đã tắt chức năng chụp ảnh", h.Text(Note));
			}
		}

		// From the Lobby onto the desk as a watcher (Room_Click, FENSANOR5, ViewToDesk).
		static void Enter(Harness h, int desk = 1)
		{
			// Logs in as anna with secret1. #desk picks the desk grid child, where #2 leads to
			// XOC2.
			h.StartLoggedIn("anna", "secret1");
			h.Do("click DeskGameObject#" + desk + " Room_Click");
			h.Until(() => XOC_NetworkHandler.Instance != null && XOC_NetworkHandler.Instance.serverObject != null, "enter the desk");
		}

		static void Sit(Harness h)
		{
			// Slot1 is the first player seat, since seat 0 is the dealer's.
			h.Do("click Slot1 BtnSitInvite_Click");
			h.Until(() => Settings.PlayerSitting, "sit down (FENSANOR2)");
		}

		// Alone at the desk, sit once a round starts: the join answer opens the bet window.
		static void SeatedInARound(Harness h, int desk = 1)
		{
			// Sitting only after the round's start text appears means the join answer arrives
			// inside that round.
			Enter(h, desk);
			h.Until(() => h.Text("tbCenter/text") == TextPopup.strXoc, "see a round start (1XOC0)");
			Sit(h);
			h.Until(() => Ev.isDatchip, "open the bet window");
		}

		// 5 s bets; the rounds deal `red` red discs (random when -1).
		static Action<ServerSettings> Betting(int red = -1)
		{
			// Betting(2) adds [2,2,2,2,2] to Reds, while a negative red adds nothing.
			return s => { s.BetSeconds = 5; s.Reds.AddRange(Enumerable.Repeat(red, red < 0 ? 0 : 5)); };
		}

		static XOC_Events Ev => XOC_Events.Instance;

		static float Results => KetquaScripts.Instance.panelKetqua.alpha;

		static string Seat(int seat) => "Slot" + seat + "/PlayerSeat(Clone)/";

		static bool Said(Harness h, int seat, string text) => h.Active(Seat(seat) + "goChat") && h.Text(Seat(seat) + "goChat/text") == text;

		static string Texts(Harness h, params string[] paths) => string.Join(" ", paths.Select(h.Text));

		/// <summary>
		/// Returns component T of each direct child of parent, in transform order, with null where
		/// a child lacks it.
		/// </summary>
		static T[] Rows<T>(string parent) => Host.FindObject(parent).transform.Cast<Transform>().Select(t => t.GetComponent<T>()).ToArray();

		static void Escape(Harness h)
		{
			// Escape is pressed only when loading is hidden and no iTween animation runs, so the
			// key acts on the settled panel.
			h.Until(() => !h.Active("XOC_NetworkHandler/loading") && iTween.Count() == 0, "settle");
			h.Do("key Escape");
		}
	}

	// A second player on a raw connection, sending the lines another device's game sends.
	sealed class Peer
	{
		/// <summary>
		/// lines collects every server line from the reader thread. seen is the index after the
		/// last line Await returned, so each line is taken at most once.
		/// </summary>
		readonly TcpClient tcp;
		readonly List<string> lines = new List<string>();
		int seen;

		public Peer(Harness h, string user)
		{
			tcp = new TcpClient("127.0.0.1", h.Server.Port);
			StreamReader reader = new StreamReader(tcp.GetStream());
			// The background thread adds each line under the lock until the stream ends.
			// Exceptions are swallowed, so a closed connection ends the thread quietly.
			new Thread(() => { try { for (string l; (l = reader.ReadLine()) != null;) lock (lines) lines.Add(l); } catch (Exception) { } }) { IsBackground = true }.Start();
			// Logs in with the same password every account here uses.
			Ask(h, "0LGI0(ok)[\"" + user + "\",\"secret1\",\"x56\",\"\"]");
		}

		// FENSANORPackageSender.JoinToDesk("XOC1", seat) and XOCPackageData.SendPackage_DatTien("XOC1", slot, money).
		public static string Sit(int seat) => "0FENSANOR2(ok)[\"XOCDIA\",null,null,\"XOC1\"," + seat + ",0]";
		public static string Bet(string slot, int money) => "0XOC1(ok)[\"XOC1\", \"" + slot + "\"," + money + "]";

		// Sends a line and runs the game until its "ok" answer.
		public void Ask(Harness h, string line)
		{
			// The awaited answer starts with the request's flag and command followed by (ok), for
			// example 0FENSANOR2(ok) for Sit.
			tcp.GetStream().Write(System.Text.Encoding.UTF8.GetBytes(line + "\n"));
			Await(h, line.Substring(0, line.IndexOf('(')) + "(ok)");
		}

		// Runs the game until a line starting with `start` comes after those already taken; returns it.
		public string Await(Harness h, string start)
		{
			string found = null;
			// FindIndex starts at seen, so a matching line is never returned twice and the lines
			// before it are skipped for good.
			h.Until(() => { lock (lines) { int i = lines.FindIndex(seen, l => l.StartsWith(start)); if (i >= 0) { found = lines[i]; seen = i + 1; } } return found != null; }, "get " + start, 15);
			return found;
		}
	}
}
