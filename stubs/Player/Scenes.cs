// Stand-in for the game's Unity scene files (Loading, Login, Lobby, XOC): the scene table the Player
// registers with the Unity stand-in (UnityEngine.Host). Each scene holds the game's components in Awake
// order, the objects they reach through X.Instance, GetComponent and their inspector fields, and the lists,
// names, counts, tags and tween callbacks the code relies on. No art, no layout: every other null public
// GameObject/Component field is filled by the host with a blank child named after the field.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Builds the game's scenes in code: Register first creates the prefabs, then gives Host one
	/// builder method per scene name. Each builder makes root objects with Make, adds the game's
	/// components and fills their fields with child objects, dialogs, panels, labels and Prefabs
	/// entries. Helpers build subtrees that are shared between scenes or repeated within one. They
	/// return, or pass out, the objects that the caller then wires into a second component. A field
	/// can only take an object already made, so Lobby calls Help before it hangs parentChatTongdai
	/// under help.scrollChat.
	/// </summary>
	public static class Scenes
	{
		// Registers the four scenes and builds the prefabs (again after Host.Reset).
		public static void Register()
		{
			Prefabs.Create();
			Host.RegisterScene("Loading", Loading);
			Host.RegisterScene("Login", Login);
			Host.RegisterScene("Lobby", Lobby);
			Host.RegisterScene("XOC", Xoc);
		}

		// The Loading scene's object kept across scenes: the connection watchers (ping, lost connection dialogs).
		// Like the scene's other objects it comes anew with each load of Loading; the one kept from before goes.
		static void Persistent()
		{
			GameObject go = Make.Obj("Network", null);
			go.AddComponent<ConnectErrorHandler>();
			go.AddComponent<NetworkViewModel>();
			go.AddComponent<LoadSaveImage>();
			Object.DontDestroyOnLoad(go);
		}

		static void Loading()
		{
			if (ConnectErrorHandler.Instance != null)
				Object.Destroy(ConnectErrorHandler.Instance.gameObject);
			Persistent();

			GameObject root = Make.Obj("UIRoot", null);
			root.tag = "Stretch";
			Make.Comp<RescaleObject>("Background", root).StretchView = root;

			GameObject go = Make.Obj("LoadingViewModel", null);
			LoadingViewModel vm = go.AddComponent<LoadingViewModel>();
			vm.yNDialog = Make.Dialog("yNDialog", go);
			vm.lblCopyRight = Make.Label("lblCopyRight", go);

			Make.Obj("StartUp", null).AddComponent<StartUp>();
		}

		static void Login()
		{
			GameObject go = Make.Obj("LoginScript", null);
			LoginScript login = go.AddComponent<LoginScript>();
			login.yNDialog = Make.Dialog("yNDialog", go);
			login.oKDialog = Make.Dialog("oKDialog", go);
			login.loading = Make.Obj("loading", go, false);
			login.gameMove = Make.Mover("gameMove", go, login, "HidePanel");
			login.btnBack = Make.Obj("btnBack", go, false);
			login.bgTitle = Make.Obj("bgTitle", go, false);
			Make.Label("Title", login.bgTitle);
			login.btnHelp = Make.Obj("btnHelp", go);

			login.panelLogin = Make.Obj("panelLogin", go, false);
			login.edtUserLg = Input("edtUserLg", login.panelLogin, true);
			login.edtPassLg = Input("edtPassLg", login.panelLogin, true);
			login.panelRegister = Make.Obj("panelRegister", go, false);
			login.edtUserReg = Input("edtUserReg", login.panelRegister, false);
			login.edtPassReg = Input("edtPassReg", login.panelRegister, false);
			login.edtRePassReg = Input("edtRePassReg", login.panelRegister, false);

			GameObject net = Make.Obj("LoginNetworkHandle", null);
			LoginNetworkHandle handle = net.AddComponent<LoginNetworkHandle>();
			handle.lblCopyRight = Make.Label("lblCopyRight", net);
			handle.btnHelp = login.btnHelp;

			Help(false);

			Make.Obj("LoginNavigation", null).AddComponent<LoginNavigation>();
		}

		static UIInput Input(string name, GameObject parent, bool clearButton)
		{
			UIInput input = Make.Comp<UIInput>(name, parent);
			if (clearButton)
				input.gameObject.AddComponent<ChangeEditext>().clearText = Make.Obj("clearText", input.gameObject, false);
			return input;
		}

		// HelpScript (Login and Lobby): the help panel, feedback, operator chat and contacts.
		static HelpScript Help(bool lobby)
		{
			GameObject go = Make.Obj("HelpScript", null);
			HelpScript help = go.AddComponent<HelpScript>();
			// Login shows it by alpha; Lobby by SetActive.
			help.panelHelp = Make.Panel("panelHelp", go, lobby ? 1f : 0f, !lobby);
			GameObject panel = help.panelHelp.gameObject;
			help.labelGioithieu = Make.Label("labelGioithieu", panel,
				"Phiên bản [VERSION] (build [BUILD], [SIZE], [LANGUAGE]), cập nhật [UPDATE]. Phát triển: [DEVBY]. Phát hành: [BUYBY] ([WEBDEV], kênh [CHANEL]). Liên hệ: [WEBIBET], [PHONE], [MAIL].");
			help.selectGopyPanel = Make.Obj("selectGopyPanel", panel, false);
			for (int i = 1; i <= 3; i++)
				Make.Comp<SelectGopyClick>("Gopy" + i, help.selectGopyPanel);
			help.textGopy = Make.Comp<UIInput>("textGopy", panel);
			help.highlightChat = Make.Obj("highlightChat", panel, false);
			help.scrollChat = Make.Obj("scrollChat", panel, false);
			help.textChat = Make.Comp<UIInput>("textChat", help.scrollChat);
			return help;
		}

		static void Lobby()
		{
			GameObject go = Make.Obj("LobbyView", null);
			LobbyView view = go.AddComponent<LobbyView>();
			view.okDialog = Make.Dialog("okDialog", go);
			view.ynDialog = Make.Dialog("ynDialog", go);
			view.yncDialog = Make.Dialog("yncDialog", go);
			view.loading = Make.Obj("loading", go, false);
			view.gameMove = Make.Mover("gameMove", go, view, "ClearDataAfterMove");
			view.optionDoiQua = Make.Popup("optionDoiQua", go);
			view.lobbyPopUp = Make.Popup("lobbyPopUp", go);
			view.btnLichsu = Make.Obj("btnLichsu", go, false);
			view.btnnapxu = Make.Obj("btnnapxu", go);
			view.btnnapxu.AddComponent<HideIfNotShow>();

			// The desk list and the announcements marquee.
			view.scrollViewDesk = Make.Comp<UIScrollView>("scrollViewDesk", go).gameObject;
			GameObject deskGrid = Make.Obj("DeskGrid", view.scrollViewDesk);
			deskGrid.AddComponent<UIGrid>();
			view.scrollMessNgang = Make.Obj("scrollMessNgang", go);
			GameObject marquee = Make.Obj("sprMessageContainer", view.scrollMessNgang, false);
			Make.Comp<MessageContainer>("MessageContainer", marquee).PrfMessThongBao = Prefabs.MessageRunner;

			// Profile (shown by alpha): ProfileScripts, its gifts under panelAsset.
			view.panelProfile = Make.Panel("panelProfile", go, 0f).gameObject;
			ProfileScripts profile = Profile(view.panelProfile);
			view.panelAsset = profile.parentGif.GetComponent<UIPanel>();
			view.panelEvent = Make.Panel("panelEvent", go, 0f);

			// Top-up screen.
			view.panelNapXu = Make.Obj("panelNapXu", go, false);
			TopUp(view.panelNapXu, out GameObject parentThecao, out GameObject parentMenhgia, out GameObject parentItemLsNapthe, out UILabel noLsNapThe);

			// Cash-out and its history.
			view.panelDoiQua = Make.Obj("panelDoiQua", go, false);
			GameObject parentDoithuong = Make.Obj("parentDoithuong", view.panelDoiQua);
			GameObject parentItemDoithuong = Make.Panel("parentItemDoithuong", view.panelDoiQua).gameObject;
			view.panelLsDoiQua = Make.Obj("panelLsDoiQua", go, false);
			view.panelLsDoiQua.AddComponent<LsDoiquaScripts>();
			GameObject parentLsDoithuong = Make.Obj("parentLsDoithuong", view.panelLsDoiQua);
			GameObject parentItemLsDoithuong = Make.Panel("parentItemLsDoithuong", view.panelLsDoiQua).gameObject;
			GameObject lbLichsudoithuong = Make.Label("lbLichsudoithuong", view.panelLsDoiQua, "Chưa có lịch sử đổi thưởng", false).gameObject;

			// Announcements and mailbox.
			view.panelThongbao = Make.Obj("panelThongbao", go, false);
			GameObject parentThongBao = Mailbox(view.panelThongbao);

			// Settings.
			view.panelSetting = Make.Obj("panelSetting", go, false);
			SettingPanel(view.panelSetting);

			// Gifts: categories and items; the buy popup.
			view.panelTangqua = Make.Obj("panelTangqua", go, false);
			GameObject parentTangqua = Make.Obj("parentTangqua", view.panelTangqua);
			GameObject parentItemTangqua = Make.Panel("parentItemTangqua", view.panelTangqua).gameObject;
			GameObject giftDialog = GiftDialog(go);

			// Top lists.
			view.panelTop = Make.Obj("panelTop", go, false);
			TopScript top = view.panelTop.AddComponent<TopScript>();
			top.panelTopdoithuong = Make.Button("tabTopDoithuong", view.panelTop);
			top.panelTopwin = Make.Button("tabTopBigWin", view.panelTop);
			GameObject parentTop = Make.Panel("parentTop", view.panelTop).gameObject;
			GameObject lbTop = Make.Label("lbTop", view.panelTop, "Chưa có dữ liệu", false).gameObject;

			PopupChooseAvatar avatarPopup = Make.Comp<PopupChooseAvatar>("ChooseAvatarPopup", go, false);
			view.ChooseAvatarPopup = avatarPopup;

			GameObject vmGo = Make.Obj("LobbyViewModel", null);
			LobbyViewModel vm = vmGo.AddComponent<LobbyViewModel>();
			vm.lstDeskContainer = view.scrollViewDesk;
			vm.DeskGrid = deskGrid;
			vm.deskPrf = Prefabs.DeskRow;
			vm.sprMessageContainer = marquee;
			vm.sprNumberMessage = Make.Obj("sprNumberMessage", vmGo, false);
			Make.Label("count", vm.sprNumberMessage);
			vm.CCU = Make.Label("CCU", vmGo);
			vm.newUserParent = Make.Obj("newUserParent", vmGo);
			vm.newUserPrf = Prefabs.NewUser;
			vm.parentThecao = parentThecao;
			vm.parentMenhgia = parentMenhgia;
			vm.parentItemLsNapthe = parentItemLsNapthe;
			vm.noLsNapTheLb = noLsNapThe;
			vm.thecaoPrf = Prefabs.CardTab;
			vm.menhgiaPrf = Prefabs.CardValue;
			vm.lsNapthePrf = Prefabs.TopupHistoryRow;
			vm.parentDoithuong = parentDoithuong;
			vm.parentItemDoithuong = parentItemDoithuong;
			vm.doithuongPrf = Prefabs.CashoutCategory;
			vm.itemDoithuongPrf = Prefabs.CashoutItem;
			vm.parentLsDoithuong = parentLsDoithuong;
			vm.parentItemLsDoithuong = parentItemLsDoithuong;
			vm.lsdoithuongPrf = Prefabs.CashoutHistoryCategory;
			vm.itemLsDoithuongPrf = Prefabs.CashoutHistoryItem;
			vm.lbLichsudoithuong = lbLichsudoithuong;
			vm.parentThongBao = parentThongBao;
			vm.parentTangqua = parentTangqua;
			vm.parentItemTangqua = parentItemTangqua;
			vm.cateGiftPrf = Prefabs.GiftCategory;
			vm.itemTangquaPrf = Prefabs.GiftItem;
			vm.giftDialog = giftDialog;
			vm.parentTop = parentTop;
			vm.lbTop = lbTop;
			vm.itemTopPrf = Prefabs.TopRow;
			vm.itemEventPrf = Prefabs.EventRow;
			vm.parentItemEvent = Make.Obj("parentItemEvent", view.panelEvent.gameObject);
			vm.msgChatTongdaiPrf = Prefabs.ChatRow;
			vm.PopUpNhapSDT = Make.Obj("PopUpNhapSDT", vmGo, false);
			vm.PopupSelectAvatar = avatarPopup;

			Make.Obj("LobbyNavigation", null).AddComponent<LobbyNavigation>();

			HelpScript help = Help(true);
			vm.parentChatTongdai = Make.Obj("parentChatTongdai", help.scrollChat);
		}

		static ProfileScripts Profile(GameObject panel)
		{
			ProfileScripts profile = panel.AddComponent<ProfileScripts>();
			profile.parentGif = Make.Panel("panelAsset", panel).gameObject;
			profile.giftPrf = Prefabs.ProfileGift;
			return profile;
		}

		// NaptheScript's panels (Lobby and XOC): card tabs, denominations, the card form, the history.
		static void TopUp(GameObject panel, out GameObject parentThecao, out GameObject parentMenhgia, out GameObject parentItemLsNapthe, out UILabel noHistory)
		{
			NaptheScript napthe = panel.AddComponent<NaptheScript>();
			parentThecao = Make.Obj("parentThecao", panel);
			napthe.panelMucthe = Make.Obj("panelMucthe", panel);
			parentMenhgia = Make.Obj("parentMenhgia", napthe.panelMucthe);
			napthe.panelFormNapthe = Make.Obj("panelFormNapthe", panel, false);
			napthe.iMathe = Make.Comp<UIInput>("iMathe", napthe.panelFormNapthe);
			napthe.iSeri = Make.Comp<UIInput>("iSeri", napthe.panelFormNapthe);
			napthe.panelLichsuNapthe = Make.Obj("panelLichsuNapthe", panel, false);
			parentItemLsNapthe = Make.Panel("parentItemLsNapthe", napthe.panelLichsuNapthe).gameObject;
			noHistory = Make.Label("noLsNapTheLb", napthe.panelLichsuNapthe, "Bạn chưa có giao dịch nào", false);
		}

		// ThongbaoScript's panel (Lobby and XOC); returns the rows' parent.
		static GameObject Mailbox(GameObject panel)
		{
			ThongbaoScript mail = panel.AddComponent<ThongbaoScript>();
			mail.panelThongbao = Make.Button("tabThongbao", panel);
			mail.panelHopthu = Make.Button("tabHopthu", panel);
			mail.prfMessThongBao = Prefabs.MessageRow;
			mail.panelThongbaoContent = Make.Obj("panelThongbaoContent", panel);
			mail.scrollThongbao = Make.Panel("scrollThongbao", mail.panelThongbaoContent);
			GameObject rows = Make.Panel("parentThongBao", mail.scrollThongbao.gameObject).gameObject;
			mail.lbthongbao = Make.Label("lbthongbao", mail.panelThongbaoContent, "Không có thông báo", false).gameObject;
			mail.panelThongbaoContentDetail = Make.Obj("panelThongbaoContentDetail", panel, false);
			mail.title = Make.Label("title", mail.panelThongbaoContentDetail);
			mail.content = Make.Label("content", mail.panelThongbaoContentDetail);
			return rows;
		}

		static void SettingPanel(GameObject panel)
		{
			SettingScript setting = panel.AddComponent<SettingScript>();
			setting.panelMain = Make.Obj("panelMain", panel);
			setting.btnChupanh = Make.Button("btnChupanh", setting.panelMain).GetComponent<UISprite>();
			setting.btnChupanh.GetComponent<UIButton>().normalSprite = "turnOn"; // its look in the scene; SettingScript restores only sound and vibration
			setting.btnSound = Make.Button("btnSound", setting.panelMain).GetComponent<UISprite>();
			setting.btnRung = Make.Button("btnRung", setting.panelMain).GetComponent<UISprite>();
			setting.ChangePassBtn = Make.Obj("ChangePassBtn", setting.panelMain);
			setting.panelDoiMk = Make.Obj("panelDoiMk", panel, false);
			setting.iOldPass = Make.Comp<UIInput>("iOldPass", setting.panelDoiMk);
			setting.iNewpass = Make.Comp<UIInput>("iNewpass", setting.panelDoiMk);
			setting.iReNewpass = Make.Comp<UIInput>("iReNewpass", setting.panelDoiMk);
			setting.panelDoiInfo = Make.Obj("panelDoiInfo", panel, false);
			setting.iPhone = Make.Comp<UIInput>("iPhone", setting.panelDoiInfo);
			setting.iEmail = Make.Comp<UIInput>("iEmail", setting.panelDoiInfo);
		}

		// The buy-a-gift popup (Lobby and XOC), shown by TangquaItem.Vatpham_Click.
		static GameObject GiftDialog(GameObject parent)
		{
			GameObject dialog = Make.Obj("giftDialog", parent);
			dialog.AddComponent<TangquaProcess>().btnAll = Make.Obj("btnAll", dialog, false);
			dialog.SetActive(false);
			return dialog;
		}

		static void Xoc()
		{
			// The desk's network side: dialogs, history beads, notify bar, dealer, lists the handlers fill.
			GameObject netGo = Make.Obj("XOC_NetworkHandler", null);
			XOC_NetworkHandler net = netGo.AddComponent<XOC_NetworkHandler>();
			net.okDialog = Make.Dialog("okDialog", netGo);
			net.ynDialog = Make.Dialog("ynDialog", netGo);
			net.yncDialog = Make.Dialog("yncDialog", netGo);
			net.loading = Make.Obj("loading", netGo, false);
			net.lblInfo = Make.Label("lblInfo", netGo);
			net.dealer = Make.Obj("dealer", netGo);
			net.btnDealer = Make.Obj("btnDealer", netGo);
			net.btnDealer.AddComponent<BoxCollider>();
			GameObject history = Make.Obj("History", netGo);
			net.lstHistory = new List<GameObject>();
			for (int i = 1; i <= 32; i++)
			{
				GameObject bead = Make.Obj("His" + i, history);
				bead.AddComponent<UISprite>();
				bead.SetActive(false);
				net.lstHistory.Add(bead);
			}
			net.lblHisChan = Make.Label("lblHisChan", history);
			net.lblHisLe = Make.Label("lblHisLe", history);
			net.notify = Make.Obj("notify", netGo);
			net.notify.transform.localPosition = new Vector3(0f, 380f, 0f);
			TweenPosition slide = net.notify.AddComponent<TweenPosition>();
			slide.from = new Vector3(0f, 380f, 0f);
			slide.to = new Vector3(0f, 300f, 0f);
			Make.Comp<UITexture>("bg", net.notify);
			Make.Label("text", net.notify);
			net.lvUp = Make.Obj("lvUp", netGo, false);
			Make.Label("level", net.lvUp);
			net.giftDialog = GiftDialog(netGo);
			net.thecaoPrf = Prefabs.CardTab;
			net.menhgiaPrf = Prefabs.CardValue;
			net.lsNapthePrf = Prefabs.TopupHistoryRow;
			net.cateGiftPrf = Prefabs.GiftCategory;
			net.itemTangquaPrf = Prefabs.GiftItem;
			net.chatHisPrefab = Prefabs.ChatRow;

			// The table: seats, bet slots, chips, plate and bowl, buttons and panels.
			GameObject evGo = Make.Obj("XOC_Events", null);
			XOC_Events ev = evGo.AddComponent<XOC_Events>();
			ev.lblMoneyMe = Make.Label("lblMoneyMe", evGo);
			ev.sprSpinTime = Make.Obj("sprSpinTime", evGo);
			Make.Label("time", ev.sprSpinTime);
			ev.prfChip = Prefabs.Chip;

			// Seat 0 is the dealer's, 1..8 the players' (the server's desks have 8 seats).
			GameObject seats = Make.Obj("Seats", evGo);
			ev.Slots = new List<XOC_btnSitInvite>();
			for (int i = 0; i <= 8; i++)
			{
				XOC_btnSitInvite seat = Make.Comp<XOC_btnSitInvite>("Slot" + i, seats);
				seat.pos = i;
				seat.PlayerAvatarObject = Prefabs.PlayerSeat;
				seat.SitButton = Make.Button("SitButton", seat.gameObject);
				ev.Slots.Add(seat);
			}

			// Bet slots: the tap area (SlotInfo for the win effect, ProcessDatCua for the tap), its chips and totals.
			Transform chips;
			UILabel total, mine;
			ev.ChanPrf = BetSlot("SlotChan", evGo, out chips, out total, out mine); ev.Chan = chips; ev.betTotalChan = total; ev.myBetChan = mine;
			ev.LePrf = BetSlot("SlotLe", evGo, out chips, out total, out mine); ev.Le = chips; ev.betTotalLe = total; ev.myBetLe = mine;
			ev._4DoPrf = BetSlot("Slot4Do", evGo, out chips, out total, out mine); ev._4Do = chips; ev.betTotal40 = total; ev.myBet40 = mine;
			ev._4TrangPrf = BetSlot("Slot4Trang", evGo, out chips, out total, out mine); ev._4Trang = chips; ev.betTotal04 = total; ev.myBet04 = mine;
			ev._3Do1TrangPrf = BetSlot("Slot3Do1Trang", evGo, out chips, out total, out mine); ev._3Do1Trang = chips; ev.betTotal31 = total; ev.myBet31 = mine;
			ev._1Do3TrangPrf = BetSlot("Slot1Do3Trang", evGo, out chips, out total, out mine); ev._1Do3Trang = chips; ev.betTotal13 = total; ev.myBet13 = mine;

			// Chip picker: Chip1..Chip4 (ProcessDatCua.Chip_Click reads the number in the name), each with its highlight.
			GameObject chipBar = Make.Obj("Chips", evGo);
			ev.lstChip = new List<GameObject>();
			ev.lstAnimationCoin = new List<GameObject>();
			for (int i = 1; i <= 4; i++)
			{
				GameObject chip = Make.Obj("Chip" + i, chipBar);
				chip.AddComponent<ProcessDatCua>();
				chip.AddComponent<UILabel>();
				chip.AddComponent<BoxCollider>();
				ev.lstChip.Add(chip);
				ev.lstAnimationCoin.Add(Make.Obj("selected", chip, false));
			}

			ev.btnLeft = Make.Button("btnLeft", evGo);
			ev.lblLeft = Make.Label("lblLeft", ev.btnLeft);
			ev.btnCenter = Make.Button("btnCenter", evGo);
			ev.lblCenter = Make.Label("lblCenter", ev.btnCenter);
			ev.btnRight = Make.Button("btnRight", evGo);
			ev.lblRight = Make.Label("lblRight", ev.btnRight);
			ev.lblChiptru = Make.Label("lblChiptru", evGo, "", false);

			ev.dia = Make.Obj("dia", evGo);
			ev.bat = Make.Obj("bat", evGo);
			ev.lstCham = new List<GameObject>();
			for (int i = 1; i <= 4; i++)
			{
				GameObject disc = Make.Obj("Cham" + i, ev.dia);
				Make.Comp<UISprite>("xeng", disc);
				ev.lstCham.Add(disc);
			}
			ev.tbRebet = Make.Obj("tbRebet", evGo, false);
			Make.Label("text", ev.tbRebet);
			ev.tbBetx2 = Make.Obj("tbBetx2", evGo, false);
			Make.Label("text", ev.tbBetx2);
			ev.tbCenter = Make.Obj("tbCenter", evGo);
			Make.Label("text", ev.tbCenter);

			ev.panelListOverDealer = Make.Panel("panelListOverDealer", evGo, 0f);
			ev.overDealerContainer = Make.Obj("overDealerContainer", ev.panelListOverDealer.gameObject).transform;
			ev.lblOver = Make.Label("lblOver", ev.panelListOverDealer.gameObject, "Chưa có ai", false).gameObject;
			ev.itemOverDealerPrf = Prefabs.OverDealerRow;
			ev.panelListUserStand = Make.Panel("panelListUserStand", evGo, 0f);
			ev.gridListStand = Make.Obj("gridListStand", ev.panelListUserStand.gameObject);
			ev.lblView = Make.Label("lblView", ev.panelListUserStand.gameObject);
			ev.prfUserView = Prefabs.UserView;
			ev.panelLichsu = Make.Panel("panelLichsu", evGo, 0f);
			ev.lichsuParent = Make.Obj("lichsuParent", ev.panelLichsu.gameObject);
			ev.lichsuPrf = Prefabs.HistoryRow;

			ev.gameMove = Make.Mover("gameMove", evGo, ev, "ClearDataAfterMove");
			ev.btnLichsu = Make.Obj("btnLichsu", evGo, false);
			ev.btnNapxu = Make.Obj("btnNapxu", evGo);
			ev.btnNapxu.AddComponent<HideIfNotShow>();
			ev.lblExp = Make.Label("lblExp", evGo, "", false).gameObject;
			ev.giftPrf = Prefabs.GiftFly;

			ev.panelProfile = Make.Panel("panelProfile", evGo, 0f);
			ProfileScripts profile = Profile(ev.panelProfile.gameObject);
			ev.panelAsset = profile.parentGif.GetComponent<UIPanel>();

			ev.panelNapXu = Make.Obj("panelNapXu", evGo, false);
			TopUp(ev.panelNapXu, out GameObject parentThecao, out GameObject parentMenhgia, out GameObject parentItemLsNapthe, out UILabel noHistory);
			net.parentThecao = parentThecao;
			net.parentMenhgia = parentMenhgia;
			net.parentItemLsNapthe = parentItemLsNapthe;

			ev.panelQuatang = Make.Obj("panelQuatang", evGo, false);
			net.parentTangqua = Make.Obj("parentTangqua", ev.panelQuatang);
			net.parentItemTangqua = Make.Panel("parentItemTangqua", ev.panelQuatang).gameObject;

			ev.panelThongbao = Make.Obj("panelThongbao", evGo, false);
			net.parentThongBao = Mailbox(ev.panelThongbao);

			// The menu (stand up, go out).
			GameObject menuGo = Make.Obj("XOC_MenuScript", null);
			XOC_MenuScript menu = menuGo.AddComponent<XOC_MenuScript>();
			menu.Menu = Make.Popup("Menu", menuGo);
			menu.MenuSprite = Make.Comp<UITexture>("MenuSprite", menu.Menu);
			menu.Grid = Make.Comp<UIGrid>("Grid", menu.Menu);
			menu.StandUp = Make.Obj("StandUp", menu.Grid.gameObject);
			menu.GoOut = Make.Obj("GoOut", menu.Grid.gameObject);

			// Chat: the panel, quick phrases (ChatDetect) and the history rows.
			GameObject chatGo = Make.Obj("ChatView", null);
			ChatView chat = chatGo.AddComponent<ChatView>();
			chat.iChat = Make.Comp<UIInput>("iChat", chatGo);
			chat.btnQuickChat = Make.Button("btnQuickChat", chatGo);
			chat.btnLichSu = Make.Button("btnLichSu", chatGo);
			chat.panelChat = Make.Panel("panelChat", chatGo, 0f);
			chat.panelQuickChat = Make.Panel("panelQuickChat", chat.panelChat.gameObject, 0f);
			string[] phrases = { "Chào cả nhà", "Nhanh lên nào", "Chẵn đi", "Lẻ đi" };
			for (int i = 0; i < phrases.Length; i++)
			{
				ChatDetect phrase = Make.Comp<ChatDetect>("QuickChat" + (i + 1), chat.panelQuickChat.gameObject);
				Make.Label("text", phrase.gameObject, phrases[i]);
			}
			chat.panelHisChat = Make.Panel("panelHisChat", chat.panelChat.gameObject, 0f);
			net.chatHisPrt = Make.Obj("chatHisPrt", chat.panelHisChat.gameObject);

			// In-game help pages (help1..help4) with their four dots.
			GameObject helpGo = Make.Obj("HelpIngame", null);
			HelpIngame help = helpGo.AddComponent<HelpIngame>();
			help.helpPanel = Make.Panel("helpPanel", helpGo, 0f);
			help.help = Make.Comp<UITexture>("help", help.helpPanel.gameObject);
			help.lstDot = new List<UISprite>();
			for (int i = 1; i <= 4; i++)
				help.lstDot.Add(Make.Comp<UISprite>("Dot" + i, help.helpPanel.gameObject));

			// The results popup (1XOC10).
			GameObject resultGo = Make.Obj("KetquaScripts", null);
			KetquaScripts result = resultGo.AddComponent<KetquaScripts>();
			result.panelKetqua = Make.Panel("panelKetqua", resultGo, 0f);
			GameObject resultPanel = result.panelKetqua.gameObject;
			result.ve = Make.Comp<UISprite>("ve", resultPanel);
			Make.Label("text", result.ve.gameObject);
			result.veTop = Make.Comp<UISprite>("veTop", resultGo);
			Make.Label("text", result.veTop.gameObject);
			result.lbcuoc1 = Make.Label("lbcuoc1", resultPanel);
			result.lbcuoc2 = Make.Label("lbcuoc2", resultPanel);
			result.lbcuoc3 = Make.Label("lbcuoc3", resultPanel);
			result.lbcuoc4 = Make.Label("lbcuoc4", resultPanel);
			result.lbcuoc5 = Make.Label("lbcuoc5", resultPanel);
			result.lbcuoc6 = Make.Label("lbcuoc6", resultPanel);
			result.totalMoney = Make.Label("totalMoney", resultPanel);
			result.time = Make.Label("time", resultPanel);
			result.lblKetqua = Make.Label("lblKetqua", resultPanel);

			Make.Obj("PlaySound", null).AddComponent<PlaySound>();
			Make.Obj("InGameNavigation", null).AddComponent<InGameNavigation>();
		}

		static Transform BetSlot(string name, GameObject parent, out Transform chips, out UILabel total, out UILabel mine)
		{
			GameObject slot = Make.Obj(name, parent);
			SlotInfo info = slot.AddComponent<SlotInfo>();
			slot.AddComponent<ProcessDatCua>();
			info.goHieuUngWin = Make.Obj("goHieuUngWin", slot, false);
			info.goWin = Make.Obj("goWin", slot, false);
			chips = Make.Obj("chips", slot).transform;
			total = Make.Label("betTotal", slot, "0");
			mine = Make.Label("myBet", slot, "0");
			return slot.transform;
		}
	}
}
