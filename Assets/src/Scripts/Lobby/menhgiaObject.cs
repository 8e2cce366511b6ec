using UnityEngine;
using Game.Model.Invoker.Function;

// A denomination of the top-up screen: its price and the chips it gives.
public class menhgiaObject : MonoBehaviour
{
	public UILabel lblMenhgia;
	public UILabel lblXu;

	[HideInInspector]
	public MenhgiaItem menhgiaItem;

	public void UpdateInfomation()
	{
		// A null item leaves the labels as they are.
		if (menhgiaItem != null)
		{
			lblMenhgia.text = Settings.FormatMoney(menhgiaItem.menhgia) + " VNĐ";
			lblXu.text = Settings.FormatMoney(menhgiaItem.xu) + " Xu";
		}
	}

	// A card's denomination opens the card form; a "billing" product (it has an id) is bought.
	public void Menhgia_Click()
	{
		if (menhgiaItem.id != string.Empty)
		{
			BillingAndroid.Purchase(menhgiaItem.id);
			return;
		}
		NaptheScript.Instance.panelMucthe.SetActive(false);
		NaptheScript.Instance.panelFormNapthe.SetActive(true);
		// Only XOC and Lobby record the form state; in any other scene just the panels switch.
		switch (Application.loadedLevelName)
		{
		case "XOC":
			XOC_Events.Instance.isMucthe = false;
			InGameNavigation.CurrentGameState = GameState.NAPTIEN1;
			break;
		case "Lobby":
			LobbyView.Instance.isMucthe = false;
			LobbyNavigation.CurrentGameState = LobbyState.NAPTIEN1;
			break;
		}
	}
}
