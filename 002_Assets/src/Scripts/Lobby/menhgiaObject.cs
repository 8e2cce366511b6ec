using UnityEngine;

// A denomination of the top-up screen: its price and the chips it gives.
public class menhgiaObject : MonoBehaviour
{
	public UILabel lblMenhgia;
	public UILabel lblXu;

	[HideInInspector]
	public MenhgiaItem menhgiaItem;

	public void UpdateInfomation()
	{
		if (menhgiaItem != null)
		{
			lblMenhgia.text = Settings.FormatMoney(menhgiaItem.menhgia) + " VNĐ";
			lblXu.text = Settings.FormatMoney(menhgiaItem.xu) + " Xu";
		}
	}
}
