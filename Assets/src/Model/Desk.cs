/*
 * Holds one lobby desk's values as strings, plus a parser that turns the server's desk-list JSON
 * array into Desk objects.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Desk
{
	public string DeskId{ get; set; }
	public string NumberPlayer{ get; set; }
	public string MaxPlayer{ get; set; }
	public string Position{ get; set; }
	public string Bet{ get; set; }
	public string DeskState{ get; set; }
	public bool Lock { get; set; }
	public string MinMoney{ get; set;}
	public string Blind{ get; set;}
	public string MinMax{ get; set;}
	public string NhaCai{ get; set;}

	/// <summary>
	/// Reads each entry by position: index 0 is the id, 1 the player count, 3 MinMoney, 6 Bet, 7
	/// NhaCai, and 8 MaxPlayer only when non-null and non-empty. Other fields stay null. A null or
	/// empty array gives an empty list.
	/// </summary>
	public static List<Desk> GetListDesk(object jsonObject){
		List<Desk> listDesk = new List<Desk>();
		JsonData jsonListDesk = (JsonData)jsonObject;
		if (jsonListDesk != null && jsonListDesk.Count > 0) {
			for(int i = 0; i < jsonListDesk.Count; i++){
				JsonData jsonDesk = jsonListDesk [i];
				Desk desk = new Desk();
				desk.DeskId = StringClass.ConvertNullableObject (jsonDesk[0]);
				desk.NumberPlayer = StringClass.ConvertNullableObject (jsonDesk[1]);
				desk.MinMoney = StringClass.ConvertNullableObject (jsonDesk [3]);
				desk.Bet = StringClass.ConvertNullableObject (jsonDesk [6]);
				desk.NhaCai = StringClass.ConvertNullableObject (jsonDesk [7]);
				if (jsonDesk[8] != null && !jsonDesk[8].Equals("")) {
					desk.MaxPlayer = StringClass.ConvertNullableObject (jsonDesk [8]);
				}
				listDesk.Add (desk);
			}
		}
		return listDesk;
	}
}
