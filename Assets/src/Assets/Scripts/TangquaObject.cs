/*
 * A gift-category tab. A click resets every category tab in the current scene to the unselected
 * sprite, marks this one selected, shows loading, and clears the item list. It then requests the
 * items of category id through PRXPackageSender. In scenes other than Lobby and XOC, only the
 * selection sprite and the request happen.
 */
using UnityEngine;
using com.ixtaro.unity.utils;
using com.ixtaro.sicbo.scripts;


public class TangquaObject : MonoBehaviour {
	public UILabel cateName;
	public UISprite bg;

	[HideInInspector]
	public int id;


	public void cate_Click()
	{
		switch(Application.loadedLevelName)
		{
		case "XOC":
			for(int j=0;j<XOC_NetworkHandler.Instance.lstCateGift.Count;j++)
			{
				XOC_NetworkHandler.Instance.lstCateGift[j].GetComponent<UIButton>().normalSprite="bg_hide_hide";
			}
			XOC_NetworkHandler.Instance.ShowLoading(true);
			break;
		case "Lobby":
			for(int j=0;j<LobbyViewModel.Instance.lstCateGift.Count;j++)
			{
				LobbyViewModel.Instance.lstCateGift[j].GetComponent<UIButton>().normalSprite="bg_hide_hide";
			}
			LobbyView.Instance.ShowLoading(true);
			break;
		}
		
		
		gameObject.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";

		switch(Application.loadedLevelName)
		{
		case "XOC":
			UnityUtils.DestroyAllChildren(XOC_NetworkHandler.Instance.parentItemTangqua);
			break;
		case "Lobby":
			UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentItemTangqua);
			break;
		}
		// The id becomes the cid query value, so id 5 ends the path with cid=5.
		string url = "/apis/shopping/listitems?cid="+id.ToString();
		PRXPackageSender.SendPackage_GetItemTangqua(url);
	}
}
