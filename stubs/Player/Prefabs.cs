// Stand-in for the game's prefab files: the rows, tabs, seats and chips its handlers Instantiate
// (each is the inspector field that an Instantiate call clones). Part of the Player, the host's part
// that Unity plays. Fields left null here are filled with blank children on each clone by the host.
using UnityEngine;

namespace Player
{
	static class Prefabs
	{
		// Lobby
		public static GameObject DeskRow, NewUser, MessageRunner, MessageRow, EventRow, ChatRow;
		public static GameObject CardTab, CardValue, TopupHistoryRow;
		public static GameObject CashoutCategory, CashoutItem, CashoutHistoryCategory, CashoutHistoryItem;
		public static GameObject GiftCategory, GiftItem, ProfileGift, TopRow;
		// XOC
		public static GameObject PlayerSeat, UserView, Chip, GiftFly, HistoryRow, OverDealerRow;

		static GameObject New(string name)
		{
			return Host.CreatePrefab(name);
		}

		static GameObject Tab<T>(string name) where T : Component
		{
			GameObject go = New(name);
			go.AddComponent<T>();
			go.AddComponent<UIButton>();
			return go;
		}

		public static void Create()
		{
			// LobbyViewModel.deskPrf: a desk row (Desk.GetListDesk), tapped with Room_Click.
			DeskRow = New("DeskRow");
			DeskRow.AddComponent<DeskGameObject>().bgDesk = DeskRow.AddComponent<UISprite>();

			// LobbyViewModel.newUserPrf (NSU0).
			NewUser = New("NewUser");
			NewUser.AddComponent<NewUserScript>();

			// MessageContainer.PrfMessThongBao: one announcement of the marquee, a label with a collider.
			MessageRunner = New("MessageRunner");
			MessageRunner runner = MessageRunner.AddComponent<MessageRunner>();
			runner.lbMessage = MessageRunner.AddComponent<UILabel>();
			runner.boxCollider = MessageRunner.AddComponent<BoxCollider>();

			// ThongbaoScript.prfMessThongBao: a row of the announcements / mailbox list.
			MessageRow = New("MessageRow");
			MessageRow.AddComponent<ThongbaoItem>();
			MessageRow.AddComponent<UIButton>();

			// LobbyViewModel.itemEventPrf (PRX services.php).
			EventRow = New("EventRow");
			EventRow.AddComponent<EventScript>();

			// LobbyViewModel.msgChatTongdaiPrf and XOC_NetworkHandler.chatHisPrefab: found by child name.
			ChatRow = New("ChatRow");
			Make.Label("1.User", ChatRow);
			Make.Label("1.Chat", ChatRow);

			// Top-up: card type tabs (ACC1), denominations (ACC2), history rows (fin.php).
			CardTab = Tab<thecaoObject>("CardTab");
			CardTab.GetComponent<thecaoObject>().gNew = Make.Obj("gNew", CardTab, false);
			CardValue = Tab<menhgiaObject>("CardValue");
			TopupHistoryRow = New("TopupHistoryRow");
			TopupHistoryRow.AddComponent<LichSuNapthe>();

			// Cash-out: categories, items, history categories and history items.
			CashoutCategory = Tab<DoithuongObject>("CashoutCategory");
			CashoutItem = New("CashoutItem");
			CashoutItem.AddComponent<DoithuongItem>();
			CashoutHistoryCategory = Tab<LSDoithuongObject>("CashoutHistoryCategory");
			CashoutHistoryItem = New("CashoutHistoryItem");
			CashoutHistoryItem.AddComponent<LSDoithuongItem>();

			// Gifts: categories and items; ProfileScripts.giftPrf shows an owned gift.
			GiftCategory = Tab<TangquaObject>("GiftCategory");
			GiftItem = New("GiftItem");
			GiftItem.AddComponent<TangquaItem>();
			ProfileGift = New("ProfileGift");
			Make.Label("name", ProfileGift);
			Make.Comp<UITexture>("image", ProfileGift);

			// LobbyViewModel.itemTopPrf.
			TopRow = New("TopRow");
			TopRow.AddComponent<TopItem>();

			// XOC_btnSitInvite.PlayerAvatarObject: a seated player, tagged "Player" (RemovePlayerContent).
			PlayerSeat = Seat("PlayerSeat", "Player");
			// XOC_Events.prfUserView: a watcher in the watchers list (XOC2).
			UserView = Seat("UserView", "Untagged");

			// XOC_Events.prfChip: a chip on the table, tagged "chip" (destroyed by tag at round start and end).
			Chip = New("Chip");
			Chip.tag = "chip";
			Chip.AddComponent<ChipInfo>().trfChip = Chip.transform;  // the code sets the slot it lies on; this keeps a blank child off each chip
			Chip.AddComponent<UISprite>();

			// XOC_Events.giftPrf: a gift flying to a seat (1TSA0).
			GiftFly = New("GiftFly");
			GiftFly.AddComponent<UITexture>();

			// XOC_Events.lichsuPrf (XOC11) and itemOverDealerPrf (XOC8).
			HistoryRow = New("HistoryRow");
			HistoryRow.AddComponent<LichsuScript>();
			OverDealerRow = New("OverDealerRow");
			OverDealerRow.AddComponent<ItemOverDealer>();
		}

		static GameObject Seat(string name, string tag)
		{
			GameObject go = New(name);
			go.tag = tag;
			XOC_PlayerScript p = go.AddComponent<XOC_PlayerScript>();
			p.goAvatar = Make.Obj("goAvatar", go);
			p.goAvatar.AddComponent<UITexture>();
			p.goBgAvata = Make.Obj("goBgAvata", go);
			p.goBgAvata.AddComponent<UISprite>();
			p.goName = Make.Obj("goName", go);
			p.lbName = p.goName.AddComponent<UILabel>();
			p.goChip = Make.Obj("goChip", go);
			p.lbChip = p.goChip.AddComponent<UILabel>();
			p.goChipTru = Make.Obj("goChipTru", go, false);
			Make.Label("text", p.goChipTru);
			p.goGif = Make.Comp<UITexture>("goGif", go);
			p.goChat = Make.Obj("goChat", go, false);
			p.goChat.AddComponent<UISprite>();
			Make.Label("text", p.goChat);
			return go;
		}
	}
}
