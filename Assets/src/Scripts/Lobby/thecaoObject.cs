using System.Collections.Generic;
using UnityEngine;

// A card type tab of the top-up screen.
public class thecaoObject : MonoBehaviour
{
	public UILabel lblName;
	public GameObject gNew;

	[HideInInspector]
	public thecaoItem theItem;

	public void UpdateInfomation()
	{
		if (theItem != null)
		{
			lblName.text = theItem.typeName;
		}
	}

	public void Thecao_Click()
	{
		List<GameObject> tabs = Application.loadedLevelName == "XOC" ? XOC_NetworkHandler.Instance.lstGoNaptien : LobbyViewModel.Instance.lstGoNaptien;
		// Every tab is reset before this one is highlighted, so only this tab shows as selected.
		for (int j = 0; j < tabs.Count; j++)
		{
			tabs[j].GetComponent<UIButton>().normalSprite = "bg_hide_hide";
		}
		gameObject.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";

		// Requests this type's denominations, then keeps the id for the form that NaptheScript
		// sends.
		ACCPackageSender.GetMucthe(theItem.id, theItem.type);
		NaptheScript.Instance.idThecao = theItem.id;
		NaptheScript.Instance.lblTitNapthe.text = theItem.typeName;
	}
}
