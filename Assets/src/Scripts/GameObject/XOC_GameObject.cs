/*
 * Parses the game's positional server arrays and keyed history objects into XOC_GameObject
 * instances. The class plays two roles: a whole event result, and a single slot row (slot id,
 * rate, totals, repay). Slot rows are held in the SlotBet or SlotRePay arrays, which GetBetRateXOC
 * and GetRepayXOC build. Each factory fills only the fields its message carries and leaves the
 * rest null or zero. int.Parse throws wherever an element's text is not an integer.
 */
using System.Collections.Generic;
using System;
using LitJson;
using EvroZa;

public class XOC_GameObject
{
	public string State { get; set; }
	public string UserId { get; set; }
	public List<PlayerObject> Players { get; set; }
	public string MasterId { get; set; }
	public string isKetthuc { get; set; }
	public string NextPlayer { get; set; }
	public int Type {  get; set; }
	public MeObject Me { get; set; }
	public List<OpponentObject> Opponents { get; set; }
	public string moneyBet { get; set; }
	public string checkBet { get; set; }
	public string msg { get; set; }
	public string HatDe { get; set; }
	public string user_Exp { get; set; }
	public int reason { get; set; }
	public string MsgUserRoiban  { get; set; }
	public int DeskState { get; set; }
	public int acc { get; set; }
	public string slotBet { get; set; }
	public string slotID { get; set; }
	public int betRate { get; set; }
	public string totalBet { get; set; }
	public string myBet { get; set; }
	public XOC_GameObject[] SlotBet { get; set; }
	public XOC_GameObject[] SlotRePay { get; set; }
	public string repay { get; set; }
	public List<int> Cham { get; set; }
	public List<int> History { get; set; }
	public List<string> WinSlot { get; set; }
	public List<string> WinUser { get; set; }
	public List<string> WinMoney { get; set; }
	public string time { get; set; }
	public string lsMoney { get; set; }
	public List<string> winslots { get; set; }
	public string readable_total_money { get; set; }
	public string mOdd { get; set; }
	public string mEven { get; set; }
	public string m40 { get; set; }
	public string m04 { get; set; }
	public string m13 { get; set; }
	public string m31 { get; set; }
	public string money { get; set; }
	public string urlGift { get; set; }
	public List<string> lstTouser { get; set; }
	public string fromUser { get; set; }
	public string deskId { get; set; }
	public string level { get; set; }
	/// <summary>
	/// This is a plain field, not a property. It is set from the spin time in UserEvent_StartGame
	/// and in both dealer slot-removal parsers.
	/// </summary>
	public int timeSpin;
	/// <summary>
	/// Element 5, when it is an array, becomes per-slot rows through GetBetRateXOC; the other six
	/// elements are copied as text.
	/// </summary>
	public static XOC_GameObject GetGameObject_BetMoney(JsonData json)
	{
		XOC_GameObject objGame = new XOC_GameObject();
		objGame.slotBet = StringClass.ConvertNullableObject(json[0]);
		objGame.moneyBet = StringClass.ConvertNullableObject(json[1]);
		objGame.myBet = StringClass.ConvertNullableObject(json[2]);
		objGame.checkBet = StringClass.ConvertNullableObject(json[3]);
		objGame.HatDe = StringClass.ConvertNullableObject(json[4]);
		if(json[5].IsArray){
			objGame.SlotBet = XOC_GameObject.GetBetRateXOC(json[5]);
		}
		objGame.msg = StringClass.ConvertNullableObject(json[6]);
		return objGame;
	} 
	/// <summary>
	/// Parses a round's end from these elements in order: desk state, Cham integers, winning slot
	/// ids, winners per slot, per-player results, history and desk id.
	/// </summary>
	public static XOC_GameObject UserEvent_Ketthuc(JsonData json)
	{
		XOC_GameObject objGame = new XOC_GameObject();
		objGame.DeskState = int.Parse(StringClass.ConvertNullableObject(json[0]));
		if(json[1].IsArray){
			JsonData JData = json[1];
			objGame.Cham = new List<int>();
			for(int i = 0; i<JData.Count; i ++){
				objGame.Cham.Add(int.Parse(StringClass.ConvertNullableObject(JData[i])));
			}
		}
		if(json[2].IsArray){
			JsonData JData = json[2];
			objGame.WinSlot = new List<string>();
			for(int i = 0; i<JData.Count; i ++){
				objGame.WinSlot.Add(StringClass.ConvertNullableObject(JData[i]));
			}
		}
		if(json[3].IsArray){
			JsonData JData = json[3];
			// With two or more winning-slot entries, WinUser and WinMoney collect the pairs of
			// every slot into one flat list in slot order, and slotID ends as the last entry's id.
			// With a single entry, only that slot is read. Example:
			// [["A",[["u1","10"]]],["B",[["u2","5"]]]] gives WinUser u1,u2, WinMoney 10,5 and
			// slotID B.
			if (JData.Count > 1) {
				objGame.WinUser = new List<string> ();
				objGame.WinMoney = new List<string> ();
				for (int j = 0; j < JData.Count; j++) {
					JsonData winSlot = JData [j];
					objGame.slotID = StringClass.ConvertNullableObject (winSlot [0]);
					JsonData data = winSlot[1];
					for (int k = 0; k < data.Count; k++) {
						JsonData jo = data [k];
						objGame.WinUser.Add (StringClass.ConvertNullableObject (jo [0]));
						objGame.WinMoney.Add (StringClass.ConvertNullableObject (jo [1]));
					}
				}
			}
			else{
				JsonData winSlot = JData [0];
				objGame.slotID = StringClass.ConvertNullableObject (winSlot [0]);
				JsonData data = winSlot[1];
				objGame.WinUser = new List<string> ();
				objGame.WinMoney = new List<string> ();
				for (int k = 0; k < data.Count; k++) {
					JsonData jo = data [k];
					objGame.WinUser.Add (StringClass.ConvertNullableObject (jo [0]));
					objGame.WinMoney.Add (StringClass.ConvertNullableObject (jo [1]));
				}
			}
		}
		if(json[4].IsArray){
			JsonData JData = json[4];
			objGame.Players = new List<PlayerObject>();
			for(int i = 0; i < JData.Count; i ++){
				JsonData temp = JData[i];
				PlayerObject info = new PlayerObject();
				info.UserId = StringClass.ConvertNullableObject(temp[0]);
				info.WinLossMoney = StringClass.ConvertNullableObject(temp[1]);
				info.HatDe = StringClass.ConvertNullableObject(temp[2]);
				// Seat position falls back to "-1" when its element is null or equals the empty
				// string. Gift comes from the "url" key of element 5, but only when that element
				// is non-null, non-empty and has at least one member; otherwise Gift stays null.
				if (temp [3] != null && !temp [3].Equals (string.Empty)) {
					info.Position = StringClass.ConvertNullableObject (temp [3]);
				} else {
					info.Position = "-1";
				}
				info.AvatarUrl = StringClass.ConvertNullableObject (temp [4]);
				if (temp [5] != null && !temp [5].Equals (string.Empty) && temp [5].Count > 0) {
					info.Gift = temp [5] ["url"].ToString ();
				}
				objGame.Players.Add(info);
			}
		}
		if(json[5].IsArray){
			JsonData JData = json[5];
			objGame.History = new List<int>();
			for(int i = 0; i<JData.Count; i ++){
				objGame.History.Add(int.Parse(StringClass.ConvertNullableObject(JData[i])));
			}
		}
		objGame.deskId = StringClass.ConvertNullableObject(json[6]);
		return objGame;
	}
	public static XOC_GameObject GetGameObject_UserGoOut(JsonData json)
	{
		XOC_GameObject objGame = new XOC_GameObject();
		// The two payload shapes are told apart by length. A 5-element payload carries only acc,
		// at index 4. A 9-element payload also carries desk state, user id, master id, next
		// player, reason code and message. Any other length returns an object with every field
		// unset.
		if(json.Count == 5){
			objGame.acc = int.Parse(StringClass.ConvertNullableObject(json[4]));
		}else if(json.Count == 9){
			objGame.DeskState = int.Parse(StringClass.ConvertNullableObject(json[1]));
			objGame.UserId = StringClass.ConvertNullableObject(json[2]);
			objGame.MasterId = StringClass.ConvertNullableObject(json[4]);
			objGame.NextPlayer = StringClass.ConvertNullableObject(json[5]);
			objGame.reason = int.Parse(StringClass.ConvertNullableObject(json[6]));
			objGame.MsgUserRoiban = StringClass.ConvertNullableObject(json[7]);
			objGame.acc = int.Parse(StringClass.ConvertNullableObject(json[8]));
		}
		return objGame;
	}
	/// <summary>
	/// Takes the text of the third property; when Property is empty, the loop never runs and
	/// user_Exp stays null.
	/// </summary>
	public static XOC_GameObject GetGameObject_UserExp(ErrorObject json) {
		XOC_GameObject objGame = new XOC_GameObject ();
		for (int i = 0; i < json.Property.Count; i++) {
			ErrorProperty pro = json.Property [2];
			objGame.user_Exp = pro.Value.ToString ();
		}

		return objGame;
	}
	/// <summary>
	/// Follows the same pattern as the experience parser but reads the second property into level.
	/// </summary>
	public static XOC_GameObject GetGameObject_LevelUp(ErrorObject json) {
		XOC_GameObject objGame = new XOC_GameObject ();
		for (int i = 0; i < json.Property.Count; i++) {
			ErrorProperty pro = json.Property [1];
			objGame.level = pro.Value.ToString ();
		}

		return objGame;
	}
	/// <summary>
	/// For any non-empty payload, acc is read from index 4; an empty payload leaves acc at 0.
	/// </summary>
	public static XOC_GameObject GetGameObject_ReciveGoOut(JsonData jo)
	{
		XOC_GameObject objGame = new XOC_GameObject();
		if(jo.Count > 0){
			objGame.acc = int.Parse(StringClass.ConvertNullableObject(jo[4]));
		}
		return objGame;
	}
	/// <summary>
	/// Each array entry becomes one slot row holding slot id, integer bet rate, totalBet and myBet.
	/// Non-array entries are skipped, and a non-array input yields an empty array, never null.
	/// </summary>
	public static XOC_GameObject[] GetBetRateXOC(JsonData json)
	{
		List<XOC_GameObject> arrItems = new List<XOC_GameObject>();
		if(json.IsArray){
			for(int i = 0; i < json.Count; i ++){
				if(json[i].IsArray){
					XOC_GameObject objInfo = new XOC_GameObject();
					JsonData temp = json[i];
					objInfo.slotID = StringClass.ConvertNullableObject(temp[0]);
					objInfo.betRate = int.Parse(StringClass.ConvertNullableObject(temp[1]));
					objInfo.totalBet = StringClass.ConvertNullableObject(temp[2]);
					objInfo.myBet = StringClass.ConvertNullableObject(temp[3]);
					arrItems.Add(objInfo);
				}
			}
		}
		return arrItems.ToArray();
	}
	/// <summary>
	/// When element 0 is an array, every array element of the payload is parsed into the same
	/// object, so the last one wins. String elements such as the message fail the IsArray check and
	/// are skipped.
	/// </summary>
	public static XOC_GameObject UserEvent_BetMoney(JsonData json)
	{
		XOC_GameObject objGame = new XOC_GameObject();
		if(json[0].IsArray){
			for(int i = 0; i < json.Count; i ++){
				if(json[i].IsArray){
					JsonData temp = json[i];
					objGame.UserId = StringClass.ConvertNullableObject(temp[0]);
					objGame.slotBet = StringClass.ConvertNullableObject(temp[1]);
					objGame.moneyBet = StringClass.ConvertNullableObject(temp[2]);
					objGame.totalBet = StringClass.ConvertNullableObject(temp[3]);
					objGame.HatDe = StringClass.ConvertNullableObject(temp[4]);
				}
			}
		}
		objGame.msg = StringClass.ConvertNullableObject(json[1]);
		// deskId is read only when a third element exists and is neither null nor the empty
		// string; otherwise it stays null.
		if (json.Count > 2 && json[2] != null && !json[2].Equals(string.Empty)) {
			objGame.deskId = StringClass.ConvertNullableObject(json[2]);
		}
		return objGame;
	}
	/// <summary>
	/// For each array entry of element 0, Players holds just the id and HatDe. Spin time, master
	/// id, message and desk id follow at indexes 1 to 4.
	/// </summary>
	public static XOC_GameObject UserEvent_StartGame(JsonData json)
	{
		XOC_GameObject objGame = new XOC_GameObject();
		if(json[0].IsArray){
			JsonData JData = json[0];
			objGame.Players = new List<PlayerObject>();
			for(int i = 0; i<JData.Count; i ++){
				if(JData[i].IsArray){
					JsonData temp = JData[i];
					PlayerObject info = new PlayerObject();
					info.UserId = StringClass.ConvertNullableObject(temp[0]);
					info.HatDe = StringClass.ConvertNullableObject(temp[1]);
					objGame.Players.Add(info);
				}
			}
		}
		objGame.timeSpin = int.Parse(StringClass.ConvertNullableObject(json[1]));
		objGame.MasterId = StringClass.ConvertNullableObject(json[2]);
		objGame.msg = StringClass.ConvertNullableObject(json[3]);
		objGame.deskId = StringClass.ConvertNullableObject(json[4]);
		return objGame;
	}
	/// <summary>
	/// Element 1, when it is an array, becomes repay rows through GetRepayXOC; otherwise SlotRePay
	/// stays null.
	/// </summary>
	public static XOC_GameObject GetGameObject_ResetBet(JsonData json)
	{
		XOC_GameObject objGame = new XOC_GameObject();
		objGame.HatDe = StringClass.ConvertNullableObject(json[0]);
		if(json[1].IsArray){
			objGame.SlotRePay = GetRepayXOC(json[1]);
		}
		return objGame;
	}
	/// <summary>
	/// Works like GetBetRateXOC, but each row carries slot id, repay and total bet, all as text,
	/// with no integer parse.
	/// </summary>
	public static XOC_GameObject[] GetRepayXOC(JsonData json)
	{
		List<XOC_GameObject> arrItems = new List<XOC_GameObject>();
		if(json.IsArray){
			for(int i = 0; i < json.Count; i ++){
				if(json[i].IsArray){
					XOC_GameObject objInfo = new XOC_GameObject();
					JsonData temp = json[i];
					objInfo.slotID = StringClass.ConvertNullableObject(temp[0]);
					objInfo.repay = StringClass.ConvertNullableObject(temp[1]);
					objInfo.totalBet = StringClass.ConvertNullableObject(temp[2]);
					arrItems.Add(objInfo);
				}
			}
		}
		return arrItems.ToArray();
	}
	/// <summary>
	/// Produces the same rows as GetGameObject_ResetBet, but the payload has a user id at index 0
	/// and a desk id at index 3.
	/// </summary>
	public static XOC_GameObject UserEvent_ResetBet(JsonData json)
	{
		XOC_GameObject objGame = new XOC_GameObject();
		objGame.UserId = StringClass.ConvertNullableObject(json[0]);
		objGame.HatDe = StringClass.ConvertNullableObject(json[1]);
		if(json[2].IsArray){
			objGame.SlotRePay = GetRepayXOC(json[2]);
		}
		objGame.deskId = StringClass.ConvertNullableObject(json[3]);
		return objGame;
	}
	/// <summary>
	/// Reads slot id, per-player repay rows, spin time and message. EventUser_DealerDelSlot reads
	/// the same layout plus a desk id at index 4.
	/// </summary>
	internal static XOC_GameObject GetGameObject_DealerDelSlot(JsonData json)
	{
		XOC_GameObject objGame = new XOC_GameObject();
		objGame.slotID = StringClass.ConvertNullableObject(json[0]);
		if(json[1].IsArray){
			JsonData JData = json[1];
			objGame.Players = new List<PlayerObject>();
			for(int i = 0; i<JData.Count; i ++){
				if(JData[i].IsArray){
					JsonData temp = JData[i];
					PlayerObject info = new PlayerObject();
					info.UserId = StringClass.ConvertNullableObject(temp[0]);
					info.repay = StringClass.ConvertNullableObject(temp[1]);
					info.HatDe = StringClass.ConvertNullableObject(temp[2]);
					objGame.Players.Add(info);
				}
			}
		}
		objGame.timeSpin = int.Parse(StringClass.ConvertNullableObject(json[2]));
		objGame.msg = StringClass.ConvertNullableObject(json[3]);
		return objGame;
	}
	internal static XOC_GameObject EventUser_DealerDelSlot(JsonData json)
	{
		XOC_GameObject objGame = new XOC_GameObject();
		objGame.slotID = StringClass.ConvertNullableObject(json[0]);
		if(json[1].IsArray){
			JsonData JData = json[1];
			objGame.Players = new List<PlayerObject>();
			for(int i = 0; i<JData.Count; i ++){
				if(JData[i].IsArray){
					JsonData temp = JData[i];
					PlayerObject info = new PlayerObject();
					info.UserId = StringClass.ConvertNullableObject(temp[0]);
					info.repay = StringClass.ConvertNullableObject(temp[1]);
					info.HatDe = StringClass.ConvertNullableObject(temp[2]);
					objGame.Players.Add(info);
				}
			}
		}
		objGame.timeSpin = int.Parse(StringClass.ConvertNullableObject(json[2]));
		objGame.msg = StringClass.ConvertNullableObject(json[3]);
		objGame.deskId = StringClass.ConvertNullableObject(json[4]);
		return objGame;
	}
	/// <summary>
	/// Only the first object of element 0 is read. From it come the time, the win_slots list, and,
	/// under results, the entry keyed by UserInfo.userId, whose readable_total_money and bets are
	/// copied. Each of the six bet keys that is present (ODD, EVEN, 1-3, 3-1, 0-4, 4-0) stores the
	/// first value of its array. Absent keys leave their field null, and other keys are ignored.
	/// </summary>
	public static XOC_GameObject UserEvent_ShowResults(JsonData json) {
		JsonData jo = json [0];
		XOC_GameObject g = new XOC_GameObject ();
		g.time = jo [0] ["time"].ToString ();
		JsonData winSlots = jo [0] ["win_slots"];
		g.winslots = new List<string> ();
		for (int i = 0; i < winSlots.Count; i++) {
			g.winslots.Add (winSlots [i].ToString ());
		}

		JsonData results = jo [0] ["results"];
		for (int i = 0; i < results.Count; i++) {
			// When results is empty these loops never run, and the money and bet fields stay null.
			for (int j = 0; j < results [UserInfo.userId].Count; j++) {
				g.readable_total_money = results [UserInfo.userId] ["readable_total_money"].ToString ();
				JsonData bets = results [UserInfo.userId] [ "bets"];
				for (int k = 0; k < bets.Count; k++) {
					if (bets.ObjectList[k].Key == "ODD") {
						g.mOdd = bets ["ODD"] [0].ToString ();
					}
					if (bets.ObjectList[k].Key == "EVEN") {
						g.mEven = bets ["EVEN"] [0].ToString ();
					}
					if (bets.ObjectList[k].Key == "1-3") {
						g.m13 = bets ["1-3"] [0].ToString ();
					}
					if (bets.ObjectList[k].Key == "3-1") {
						g.m31 = bets ["3-1"] [0].ToString ();
					}
					if (bets.ObjectList[k].Key == "0-4") {
						g.m04 = bets ["0-4"] [0].ToString ();
					}
					if (bets.ObjectList[k].Key == "4-0") {
						g.m40 = bets ["4-0"] [0].ToString ();
					}
				}
			}
		}
		g.deskId = StringClass.ConvertNullableObject(json[1]);
		return g;
	}
	/// <summary>
	/// Builds one entry per history record. Each entry gets the time, readable_total_money stored
	/// in lsMoney, the win_slots list, and the first value of each of the six known bet keys found
	/// in bets.
	/// </summary>
	public static List<XOC_GameObject> GetGameObject_History(JsonData json) {
		List<XOC_GameObject> list = new List<XOC_GameObject> ();
		for (int i = 0; i < json.Count; i++) {
			XOC_GameObject xoc = new XOC_GameObject ();
			xoc.time = json [i] ["time"].ToString ();
			xoc.lsMoney = json [i] ["readable_total_money"].ToString ();
			JsonData winSlots = json [i] ["win_slots"];
			xoc.winslots = new List<string> ();
			for (int j = 0; j < winSlots.Count; j++) {
				xoc.winslots.Add (winSlots [j].ToString ());
			}
			JsonData JData = json [i] ["bets"];
			for (int k = 0; k < JData.Count; k++) {
				if (JData.ObjectList[k].Key == "ODD") {
					xoc.mOdd = JData ["ODD"] [0].ToString ();
				}
				if (JData.ObjectList[k].Key == "EVEN") {
					xoc.mEven = JData ["EVEN"] [0].ToString ();
				}
				if (JData.ObjectList[k].Key == "1-3") {
					xoc.m13 = JData ["1-3"] [0].ToString ();
				}
				if (JData.ObjectList[k].Key == "3-1") {
					xoc.m31 = JData ["3-1"] [0].ToString ();
				}
				if (JData.ObjectList[k].Key == "0-4") {
					xoc.m04 = JData ["0-4"] [0].ToString ();
				}
				if (JData.ObjectList[k].Key == "4-0") {
					xoc.m40 = JData ["4-0"] [0].ToString ();
				}
			}
			list.Add (xoc);
		}
		return list;
	}
	/// <summary>
	/// Reads properties by position: 0 is the gift url, 1 is the list of lstTouser ids, and 3 is an
	/// object whose money and userid keys fill HatDe and fromUser. Property 2 is not read.
	/// </summary>
	public static XOC_GameObject UserEvent_Gift(ErrorObject json) {
		XOC_GameObject info = new XOC_GameObject ();

		info.urlGift = json.Property [0].Value.ToString ();

		info.lstTouser = new List<string> ();
		for (int i = 0; i < json.Property [1].Value.Count; i++) {
			info.lstTouser.Add (json.Property [1].Value [i].ToString ());
		}

		JsonData temp = json.Property[3].Value;
		info.HatDe = temp["money"].ToString();
		info.fromUser = temp["userid"].ToString();
		return info;
	}
}
