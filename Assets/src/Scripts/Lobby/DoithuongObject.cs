/*
 * Acts as a category tab. A click resets all tabs' sprites and highlights this one. It requests
 * the item list for cateId 1 or the card list for cateId 0, then shows loading and clears previous
 * rows. Other cateId values send nothing.
 */
using UnityEngine;

public class DoithuongObject : MonoBehaviour {

	public UILabel title;
	public UISprite bg;
	[HideInInspector]
	public int cateId;

	
	/// <summary>
	/// Public, so values set in the Inspector replace these defaults.
	/// </summary>
	public string urlVatPham = "http://cashout.example/cashoutv2/api.php?act=listitems&type=1&id_cate=0";
	public string urlThecao = "http://cashout.example/cashoutv2/api.php?act=listitems&type=0&id_cate=0";

	public void doithuongItem_Click() {
		for(int i = 0; i < LobbyViewModel.Instance.lstGoDoithuong.Count; i++){
			LobbyViewModel.Instance.lstGoDoithuong[i].GetComponent<UIButton>().normalSprite = "bg_hide_hide";
		}

		this.gameObject.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
		
		if (cateId == 1) {
			PRXPackageSender.SendPackage_GetItemDoithuongVatpham(urlVatPham);
		}
		else if (cateId == 0) {
			PRXPackageSender.SendPackage_GetItemDoithuong(urlThecao);
		}
		
		LobbyView.Instance.ShowLoading(true);
		UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentItemDoithuong);
	}
}
