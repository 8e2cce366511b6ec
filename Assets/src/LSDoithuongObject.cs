/*
 * Acts as a tab button for the exchange-history list. A click resets every tab's sprite,
 * highlights this tab, and requests the history feed for type 1 or 0. It then shows loading and
 * clears old rows under the shared parent.
 */
using UnityEngine;

public class LSDoithuongObject : MonoBehaviour {

	public UILabel title;
	public UISprite bg;
	[HideInInspector]
	public int type;
	
	/// <summary>
	/// Field initialisers run when the component is created, so the user id is fixed at that
	/// moment.
	/// </summary>
	private string lsDoithuongVP = "http://cashout.example/cashoutv2/historyApi.php?act=listitems&type=1&username="+UserInfo.userId;
	private string lsDoithuongTC = "http://cashout.example/cashoutv2/historyApi.php?act=listitems&type=0&username="+UserInfo.userId;

	public void doithuongItem_Click() {
		for(int i = 0; i < LobbyViewModel.Instance.lstGoLsDoithuong.Count; i++){
			LobbyViewModel.Instance.lstGoLsDoithuong[i].GetComponent<UIButton>().normalSprite = "bg_hide_hide";
		}

		this.gameObject.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
		
		if (type == 1) {
			PRXPackageSender.SendPackage_GetItemLsDoithuong(lsDoithuongVP);
		}
		else if (type == 0) {
			PRXPackageSender.SendPackage_GetItemLsDoithuong(lsDoithuongTC);
		}
		
		LobbyView.Instance.ShowLoading(true);
		UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentItemLsDoithuong);
	}
}
