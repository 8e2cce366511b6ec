/*
 * One row in the message list. A click records its id as read for the current user in
 * Settings.ReadMessagesId and saves it, then opens its url or, with no url, requests the detail by
 * id. Delete asks for confirmation, sends a delete request when the id is non-empty, removes the
 * row and restacks the remaining rows in the scroll view.
 */
using UnityEngine;


using com.ixtaro.sicbo.scripts;
using SimpleJSON;
using System;

public class ThongbaoItem : MonoBehaviour {
	
	public UILabel lbMessage;
	public UISprite bg;

	[HideInInspector]
	public string url = string.Empty; //de trong la da o trong , khac rong la forum
	[HideInInspector]
	public string id = string.Empty; //dung cho download ca forum va da o trong.

	public GameObject deleteBtn;
	private string cateId;
	private string DeleteMsg = "http://portal.example/services/ingame/announce_action.php";

	public void SetCateId(string cid)
	{
		cateId = cid;

		// Rows in category "1" get no delete button.
		if(cid == "1")
		{
			deleteBtn.SetActive(false);
		}
	}
	public void ThongBaoItem_Click()
	{
		Settings.ReadReadMsgId();
		string idMssDetail = id.Trim();
		if(idMssDetail.Length > 0)
		{
			// Read ids are kept as a JSON array under the user id, and the array is created on
			// first use.
			JSONArray arr = Settings.ReadMessagesId[UserInfo.userId].AsArray;
			if(arr == null)
			{
				arr = new JSONArray();
				Settings.ReadMessagesId[UserInfo.userId] = arr;
			}
			if(arr.Count == 0)
			{
				arr.Add(idMssDetail);
				Settings.SaveReadMsgId();
			}
			else
			{
				// The id is added only when the last entry is reached without a match. With stored
				// ids 4 and 7, id 7 stops the loop at index 1, while id 9 is added after index 1
				// fails to match.
				for(int i=0, count = arr.Count, lastIndex = count - 1;i<count;i ++)
				{
					if(arr[i].Value.Trim().Equals(idMssDetail))
					{
						break;
					}
					if(i == lastIndex)
					{
						arr.Add(idMssDetail);
						Settings.SaveReadMsgId();
					}
				}
			}
		}

		//Click vao mess
		if(url.Trim().Length != 0 )
		{
			Application.OpenURL(url);
		}
		else
		{
			PackageSender.ANCPackageData.SendPackage_DetailAnnounce(id);
		}
	}
	public void Delete()
	{
		LobbyView.Instance.ynDialog.ShowDialog("Bạn có chắc chắn muốn xóa thư ?",()=>{
			if (id.Trim().Length > 0) {
				PRXPackageSender.SendPackage_DeleteMessage (DeleteMsg, id);
			}
			
			// Xóa item trên giao diện
			UIScrollView sc = gameObject.GetComponentInParent<UIScrollView> ();
			
			// Detaching first keeps this row out of the childCount that resortItems uses, because
			// Unity's Destroy only takes effect at the end of the frame.
			this.gameObject.transform.parent = null;
			
			Destroy (this.gameObject);
			if (sc != null) {
				sc.ResetPosition ();
				resortItems (sc);
			}
			
			LobbyView.Instance.ynDialog.HideDialog ();
		}, null, "ĐÓNG");
	}
	/// <summary>
	/// Keeps the first child where it is and places each later child 60 units below the one before
	/// it.
	/// </summary>
	void resortItems(UIScrollView sc)
	{
		int countChild = sc.transform.childCount;
		if(countChild > 0)
		{
			Transform prvChild = sc.transform.GetChild(0);
			for(int i=1;i<countChild;i++)
			{
				Transform nextChild = sc.transform.GetChild(i);
				nextChild.localPosition = prvChild.localPosition + new Vector3(0,-60,0);
				prvChild = nextChild;
			}
		}
	}
}
