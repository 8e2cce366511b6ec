/*
 * Represents one row of an exchange history list. Its labels and texture are filled from outside,
 * and SetStatus decides whether the cash-in button stays visible. CashIn sends the stored card
 * code, the serial and a card id derived from itemKind, then shows a loading overlay for the
 * current scene. Vatpham_Click offers cancellation only for status "0", and confirming sends
 * urlUnreg.
 */
using UnityEngine;

public class LSDoithuongItem : MonoBehaviour {
	public UILabel date;
	public UITexture item;
	public UILabel name;
	public UILabel mathe;
	public UILabel seria;
	public UISprite bg;
	
	[HideInInspector]
	public string matheStr = string.Empty;
	[HideInInspector]
	public string seriesStr = string.Empty;
	[HideInInspector]
	public string itemKind = string.Empty;
	[HideInInspector]
	public string urlUnreg;
	
	private string status;
	public GameObject CashInBtn;
	
	public void SetStatus(string stat){
		status = stat;
		// The button stays only for status "1" with a non-blank code, serial and kind. Otherwise
		// it is hidden, and both labels shift right by 63 units into the freed space.
		if(status != "1" || matheStr.Trim().Length == 0 || seriesStr.Trim().Length == 0 || itemKind.Trim().Length == 0){
			CashInBtn.SetActive(false);
			
			mathe.transform.localPosition = mathe.transform.localPosition + new Vector3(63f,0,0);
			seria.transform.localPosition = seria.transform.localPosition + new Vector3(63f,0,0);
		}
	}
	
	public void Vatpham_Click(){
		if(status == "0"){
			LobbyView.Instance.ynDialog.ShowDialog ("Quý khách có muốn hủy giao dịch này không?", HuyThe, LobbyView.Instance.OnShowInfo_HuyClick, "ĐÓNG|XÁC NHẬN");
		}
	}

	public void CashIn ()
	{
		if(status == "1"){
			// Performs the same hide-and-shift as SetStatus, so after cashing in the row looks
			// like one without a button.
			CashInBtn.SetActive(false);

			mathe.transform.localPosition = mathe.transform.localPosition + new Vector3(63f,0,0);
			seria.transform.localPosition = seria.transform.localPosition + new Vector3(63f,0,0);
			
			ACCPackageSender.SendGuiNapThe(getCardId(itemKind),matheStr,seriesStr);

			// Only Lobby and XOC show a loading overlay; in any other scene the request is sent
			// with no overlay.
			switch (Application.loadedLevelName)
			{
				case "Lobby":
					LobbyView.Instance.ShowLoading (true);
					break;
				
				case "XOC":
					XOC_NetworkHandler.Instance.ShowLoading (true);
					break;
			}
		}
	}
	
	void HuyThe()
	{
		PRXPackageSender.SendPackageHuyThe(urlUnreg);
		LobbyView.Instance.OnShowInfo_HuyClick ();
	}
	
	private string getCardId (string itemKind)
	{
		string cardId = null;
		string temp = itemKind.ToLower ();
		
		// The checks run in order and the first substring match wins. For example, a kind
		// containing both "vina" and "mobi" yields the "vina" result. An unmatched kind is
		// returned unchanged, in its original case.
		if (temp.Contains ("viettel")) {
				cardId = "Viettel*";
		} else if (temp.Contains ("vina")) {
				cardId = "Vinaphone*";
		} else if (temp.Contains ("bit")) {
				cardId = "BIT*";
		} else if (temp.Contains ("fpt")) {
				cardId = "FPT*";
		} else if (temp.Contains ("mobi")) {
				cardId = "Mobifone*";
		} else if (temp.Contains ("vtc")) {
				cardId = "VTC*";
		} else {
				cardId = itemKind;
		}
		
		return cardId;
	}

}
