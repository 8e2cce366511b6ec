using System.Collections.Generic;
using LitJson;

// A card type of the top-up screen. ACC1 answer: [[id, type, typeName], ...], e.g. ["Viettel*", "card", "Viettel"];
// type "billing" marks the in-app purchase (Google Billing) entry.
public class thecaoItem
{
	public string id { get; set; }
	public string type { get; set; }
	public string typeName { get; set; }

	public static List<thecaoItem> GetListThecao(object jsonObject)
	{
		List<thecaoItem> list = new List<thecaoItem>();
		JsonData json = jsonObject as JsonData;
		// Anything but an array gives an empty list, and non-array entries are skipped. Each kept
		// entry needs all three elements.
		if (json != null && json.IsArray)
		{
			for (int i = 0; i < json.Count; i++)
			{
				JsonData entry = json[i];
				if (entry != null && entry.IsArray)
				{
					thecaoItem item = new thecaoItem();
					// thecaoObject sends this id to GetMucthe and keeps it as
					// NaptheScript.idThecao for the card form.
					item.id = StringClass.ConvertNullableObject(entry[0]);
					item.type = StringClass.ConvertNullableObject(entry[1]);
					item.typeName = StringClass.ConvertNullableObject(entry[2]);
					list.Add(item);
				}
			}
		}
		return list;
	}
}
