/*
 * One gift item in a list. A click opens the gift dialog of the current scene and copies this
 * item's id, image URLs, price and message into the shared TangquaProcess, whose buy buttons send
 * them. In the XOC scene it also adds each occupied slot's user id to ProfileScripts.lstUser, and
 * if any seat is taken it shows a buy-for-all option priced at item cost times seated count.
 */
using UnityEngine;
using com.ixtaro.sicbo.scripts;
using com.ixtaro.unity.utils;

public class TangquaItem : MonoBehaviour {
	public UILabel xu;
	public UILabel vatpham;
	public UITexture item;
	
	[HideInInspector]
	public long xuSend;
	[HideInInspector]
	public int idSend;
	[HideInInspector]
	public string name;
	[HideInInspector]
	public string url;
	[HideInInspector]
	public string url_large;
	[HideInInspector]
	public string msg;

	
	public void Vatpham_Click()
	{
		// Scenes other than Lobby and XOC skip the dialog setup but still copy the item data
		// below.
		switch(Application.loadedLevelName)
		{
		case "Lobby":
			LobbyViewModel.Instance.giftDialog.SetActive(true);
			LobbyNavigation.CurrentGameState = LobbyState.POPUPGIFT;
			TangquaProcess.Instance.lbBuyme.text = "Mua tặng "+UserInfo.userId+" ("+Settings.FormatMoney(xuSend)+" Xu)";

			break;
		case "XOC":
			XOC_NetworkHandler.Instance.giftDialog.SetActive(true);
			InGameNavigation.CurrentGameState = GameState.POPUPGIFT;

			TangquaProcess.Instance.lbBuyme.text = "Mua tặng "+ProfileScripts.Instance.user+" ("+Settings.FormatMoney(xuSend)+" Xu)";

			
			int seatedCount = 0;
			for(int b=0;b<XOC_Events.Instance.Slots.Count;b++)
			{
				if((XOC_Events.Instance.Slots[b].playerInfo != null))
				{
					ProfileScripts.Instance.lstUser.Add(XOC_Events.Instance.Slots[b].playerInfo.Me.UserId);
					seatedCount++;
				}
			}
			
			// For example, three occupied slots and an item of 1000 show a total of 3000.
			if(seatedCount>0)
			{
				TangquaProcess.Instance.btnAll.SetActive(true);
				TangquaProcess.Instance.lbBuyOpp.text = "Mua tặng tất cả ("+Settings.FormatMoney(seatedCount*xuSend)+" Xu)";
			}
			break;
		}

		TangquaProcess.Instance.idSend = idSend;
		TangquaProcess.Instance.url = url;
		TangquaProcess.Instance.url_large = url_large;
		TangquaProcess.Instance.xuSend = xuSend;
		TangquaProcess.Instance.msg = msg;

		TangquaProcess.Instance.name.text = name;
		TangquaProcess.Instance.chip.text = Settings.FormatMoney(xuSend) + " Xu";
		TangquaProcess.Instance.item.mainTexture = item.mainTexture;
	}
}
