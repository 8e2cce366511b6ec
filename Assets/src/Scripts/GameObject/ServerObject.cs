/*
 * Holds table state parsed from server LitJson arrays, which are read by position rather than by
 * key. Each static factory creates a fresh ServerObject, fills only the fields its message
 * carries, and leaves the rest at null or zero. Slot rows come from XOC_GameObject.GetBetRateXOC
 * and seat lists from OpponentObject.GetOpponentObjectXoc. Integer fields go through int.Parse,
 * which throws if an element's text is not an integer.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class ServerObject
{
    #region Constructors

    public ServerObject()
    {
    }

    public ServerObject(String statePlaying, String timeperturn, MeObject me, OpponentObject[] players, String playerid, String remainTime, String slotsCount, String blind, String timebaoxam )
    {
        StatePlaying = statePlaying;
        TimePerTurn = timeperturn;
        Me = me;
        Players = players;
        Playerid = playerid;
        RemainTime = remainTime;
        SlotsCount = slotsCount;
        Blind = blind;
    }

    #endregion

    #region Properties

    public String StatePlaying { get; set; }
	public String TimePerTurn { get; set; }
	public MeObject Me { get; set; }
	public OpponentObject[] Players { get; set; }
	public String Playerid { get; set; }
	public String RemainTime { get; set; }
	public String SlotsCount { get; set; }
	public String Blind { get; set; }
	public List<string> Coins { get; set; }
	public XOC_GameObject[] SlotBet { get; set; }
	public List<int> Historys { get; set; }
	public int spinTime {get;set;}
	public String msgXOC {get;set;}
	public int StatePlayingXOC {get;set;}
	public int viewCount { get; set; }
	public string deskId {get;set;}

    #endregion
	/// <summary>
	/// Expects exactly 8 elements: state, blind, coin list, players, slot bets, spin time, history
	/// and message. Any other count, or a null input, returns an object with every field unset.
	/// Coins, SlotBet and Historys stay null when their element is not an array.
	/// </summary>
	public static ServerObject GetServerObjectViewXoc(JsonData jsonObject){
		ServerObject obj = new ServerObject();
		if(jsonObject != null && jsonObject.Count == 8){
			obj.StatePlayingXOC = int.Parse(StringClass.ConvertNullableObject(jsonObject[0]));
			obj.Blind = StringClass.ConvertNullableObject(jsonObject[1]);
			if(jsonObject[2].IsArray){
				JsonData JData =jsonObject[2];
				obj.Coins = new List<String>();
				for(int i=0 ;i < JData.Count;i++){
					obj.Coins.Add(StringClass.ConvertNullableObject(JData[i]));
				}
			}
			obj.Players = OpponentObject.GetOpponentObjectXoc(jsonObject[3]);
			if(jsonObject[4].IsArray){
				obj.SlotBet = XOC_GameObject.GetBetRateXOC(jsonObject[4]);
			}
			obj.spinTime = int.Parse(StringClass.ConvertNullableObject(jsonObject[5]));
			if(jsonObject[6].IsArray){
				JsonData JData =jsonObject[6];
				obj.Historys = new List<int>();
				for(int i=0 ;i < JData.Count;i++){
					obj.Historys.Add(int.Parse(StringClass.ConvertNullableObject(JData[i])));
				}
			}
			obj.msgXOC = StringClass.ConvertNullableObject(jsonObject[7]);
			
			
		}
		return obj;
	}

	public static ServerObject GetGameObject_ListStandView(JsonData json){
		ServerObject obj = new ServerObject ();
		List<OpponentObject> players = new List<OpponentObject> ();
		// viewCount is the full array length, but Players keeps only the array entries. For
		// example, [[...],"x"] gives a viewCount of 2 and one player. A non-array input gives a
		// viewCount of 0 and an empty Players array.
		if(json.IsArray){
			obj.viewCount = json.Count;
			for(int i = 0; i < json.Count; i++){
				if(json[i].IsArray){	
					OpponentObject OP = new OpponentObject();
					JsonData data = json[i];
					OP.UserId = StringClass.ConvertNullableObject (data [0]);
					OP.HatDe = StringClass.ConvertNullableObject (data [1]);
					OP.AvatarUrl = StringClass.ConvertNullableObject (data [2]);
					OP.Gift = StringClass.ConvertNullableObject (data [3]);
					players.Add (OP);
				}
			}
		}
		obj.Players = players.ToArray ();
		return obj;
	}

	public static ServerObject GetGameObject_OverDealer(JsonData json){
		ServerObject obj = new ServerObject ();
		List<OpponentObject> players = new List<OpponentObject> ();
		if(json.IsArray){
			obj.viewCount = json.Count;
			for(int i = 0; i < json.Count; i++){
				if(json[i].IsArray){	
					OpponentObject OP = new OpponentObject();
					JsonData data = json[i];
					OP.UserId = StringClass.ConvertNullableObject (data [0]);
					OP.HatDe = StringClass.ConvertNullableObject (data [1]);
					// Uses the same layout as the stand list, except that the third field of each
					// entry is the seat's slot bet instead of an avatar, and no gift is read.
					OP.slotBet = StringClass.ConvertNullableObject (data [2]);
					players.Add (OP);
				}
			}
		}
		obj.Players = players.ToArray ();
		return obj;
	}

	/// <summary>
	/// Reads elements 0, 1, 2, 4 and 5 by position; element 3 is not read. SlotBet stays null when
	/// element 2 is not an array.
	/// </summary>
	public static ServerObject UserEvent_UpdateTable(JsonData json){
		ServerObject obj = new ServerObject();
		obj.StatePlayingXOC = int.Parse(StringClass.ConvertNullableObject(json[0]));
		obj.Players = OpponentObject.GetOpponentObjectXoc (json [1]);
		if(json[2].IsArray){
			obj.SlotBet = XOC_GameObject.GetBetRateXOC(json[2]);
		}
		obj.msgXOC = StringClass.ConvertNullableObject(json[4]);
		obj.deskId = StringClass.ConvertNullableObject (json [5]);
		return obj;
	}
}
