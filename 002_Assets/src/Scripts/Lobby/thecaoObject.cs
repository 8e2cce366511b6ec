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
		switch (Application.loadedLevelName)
		{
		case "XOC":
			for (int j = 0; j < XOC_NetworkHandler.Instance.lstGoNaptien.Count; j++)
			{
				XOC_NetworkHandler.Instance.lstGoNaptien[j].GetComponent<UIButton>().normalSprite = "bg_hide_hide";
			}
			break;
		case "Lobby":
			for (int j = 0; j < LobbyViewModel.Instance.lstGoNaptien.Count; j++)
			{
				LobbyViewModel.Instance.lstGoNaptien[j].GetComponent<UIButton>().normalSprite = "bg_hide_hide";
			}
			break;
		}
		gameObject.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";

		ACCPackageSender.GetMucthe(theItem.id, theItem.type);
		NaptheScript.Instance.idThecao = theItem.id;
		NaptheScript.Instance.lblTitNapthe.text = theItem.typeName;
	}
}
