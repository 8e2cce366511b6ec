using System.Collections.Generic;
using LitJson;
using SimpleJSON;

// A denomination of the top-up screen: what it costs (VNĐ) and the chips (Xu) it gives.
public class MenhgiaItem
{
	public string id { get; set; }
	public long menhgia { get; set; }
	public long xu { get; set; }

	// ACC2 answer for a card type: [[menhgia, xu], ...], e.g. [10000, 10000].
	public static List<MenhgiaItem> GetListThecao(object jsonObject)
	{
		List<MenhgiaItem> list = new List<MenhgiaItem>();
		// Anything but a JsonData array gives an empty list, and entries that aren't arrays are
		// skipped.
		JsonData json = jsonObject as JsonData;
		if (json != null && json.IsArray)
		{
			for (int i = 0; i < json.Count; i++)
			{
				JsonData entry = json[i];
				if (entry != null && entry.IsArray)
				{
					MenhgiaItem item = new MenhgiaItem();
					// An empty id marks a card denomination, so menhgiaObject.Menhgia_Click opens
					// the card form instead of buying.
					item.id = string.Empty;
					item.menhgia = ParseMoney(StringClass.ConvertNullableObject(entry[0]));
					item.xu = ParseMoney(StringClass.ConvertNullableObject(entry[1]));
					list.Add(item);
				}
			}
		}
		return list;
	}

	// ACC2 answer for the "billing" type: {"billing": [{"id": product id, "price": VNĐ, "xu": chips}, ...]}.
	public static List<MenhgiaItem> GetListBilling(JSONNode json)
	{
		List<MenhgiaItem> list = new List<MenhgiaItem>();
		// A null json gives an empty list.
		JSONNode items = json != null ? json["billing"] : null;
		if (items != null)
		{
			for (int i = 0; i < items.Count; i++)
			{
				MenhgiaItem item = new MenhgiaItem();
				item.id = items[i]["id"].Value;
				item.menhgia = ParseMoney(items[i]["price"].Value);
				item.xu = ParseMoney(items[i]["xu"].Value);
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Empty, null, non-numeric or out-of-range text gives 0, because TryParse leaves money at 0
	/// when it fails. For example, "10000" gives 10000, while "10.000" gives 0.
	/// </summary>
	private static long ParseMoney(string text)
	{
		long money;
		long.TryParse(text, out money);
		return money;
	}
}
