/*
 * Clicking opens a yes/no dialog with the item name and its formatted xuSend price; confirming
 * sends SendDoithuong with that price and idSend.
 */
using UnityEngine;

public class DoithuongItem : MonoBehaviour {

	public UILabel xu;
	public UILabel vatpham;
	public UITexture item;
	
	[HideInInspector]
	public string xuSend;
	
	[HideInInspector]
	public string idSend;

    [HideInInspector]
    public string name;

    public void Vatpham_Click()
	{
		LobbyView.Instance.ynDialog.ShowDialog("Quý khách có chắc chắn muốn đổi sản phẩm "+name+" với giá "+Settings.FormatMoney(long.Parse(this.xuSend))+" Xu không?",Doiqua,LobbyView.Instance.OnShowInfo_HuyClick,"ĐÓNG|XÁC NHẬN");
	}
	
	void Doiqua()
	{
		TSAPackagerSender.SendDoithuong(long.Parse(this.xuSend), this.idSend);
		LobbyView.Instance.OnShowInfo_HuyClick();
	}
}
