using System.Collections.Generic;
using LitJson;

// A player seated at the desk. Entry: [userId, chips at the desk (HatDe), seat (0 = dealer), avatarUrl, gift],
// gift being its image url or an object carrying "url".
public class OpponentObject : PlayerObject
{
	/// <summary>
	/// Only ServerObject.GetGameObject_OverDealer sets this; the join parsers leave it null.
	/// </summary>
	public string slotBet { get; set; }

	// The players list of the join answer (FENSANOR2/FENSANOR5 [3]) and of the table update (XOC4 [1]).
	public static OpponentObject[] GetOpponentObjectXoc(JsonData json)
	{
		List<OpponentObject> players = new List<OpponentObject>();
		// A null or non-array list gives an empty array, never null.
		if (json != null && json.IsArray)
		{
			for (int i = 0; i < json.Count; i++)
			{
				if (json[i] != null && json[i].IsArray)
				{
					players.Add(GetOpponentJoinDesk(json[i]));
				}
			}
		}
		return players.ToArray();
	}

	// One player entry, also the content of the 1FENSANOR2 event (a player sits down).
	public static OpponentObject GetOpponentJoinDesk(JsonData json)
	{
		// The entry needs at least five elements, because a shorter one fails at the index.
		OpponentObject player = new OpponentObject();
		player.UserId = StringClass.ConvertNullableObject(json[0]);
		player.HatDe = StringClass.ConvertNullableObject(json[1]);
		// Missing chips read as "0".
		if (player.HatDe == string.Empty)
		{
			player.HatDe = "0";
		}
		player.Position = StringClass.ConvertNullableObject(json[2]);
		// A missing seat reads as "-1", the same value UserEvent_Ketthuc gives a player without a
		// seat.
		if (player.Position == string.Empty)
		{
			player.Position = "-1";
		}
		player.AvatarUrl = StringClass.ConvertNullableObject(json[3]);
		JsonData gift = json[4];
		if (gift != null && gift.GetJsonType() == JsonType.Object)
		{
			gift = gift["url"];
		}
		player.Gift = StringClass.ConvertNullableObject(gift);
		return player;
	}
}
