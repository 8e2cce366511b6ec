/*
 * On click, sends the child label's text as a chat message and closes the chat panel.
 */
using UnityEngine;

public class ChatDetect : MonoBehaviour 
{
	[HideInInspector]
	public string msg;

	public void ChatSelect_Click()
	{
		msg = gameObject.GetComponentInChildren<UILabel> ().text;
		msg = StringClass.ConvertUniCodeToJson(msg);
		GMEPackageSender.SendPackage_Chat (msg);
		ChatView.Instance.CloseChatPanel();
	}
}
