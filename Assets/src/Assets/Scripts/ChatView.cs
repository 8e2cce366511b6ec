/*
 * Controls the in-game chat panel, which other scripts reach through the static Instance set in
 * Awake. Opening works only while Settings.PlayerSitting is true. It shows the history tab and
 * sets the game state to CHAT. Closing hides all panels and returns the state to GAMEPLAY. The two
 * tab handlers swap button sprites and alphas so that one of the quick-chat and history panels is
 * visible.
 */
using UnityEngine;

public class ChatView : MonoBehaviour 
{
	public UIInput iChat;

	public GameObject btnQuickChat;
	public GameObject btnLichSu;
	public UIPanel panelQuickChat;
	public UIPanel panelHisChat;
	public UIPanel panelChat;

	public static ChatView Instance;

	void Awake ()
	{
		Instance = this;
	}

	public void btnQuickChat_Click()
	{
		btnQuickChat.GetComponent<UIButton> ().normalSprite = "button_Chat";
		btnLichSu.GetComponent<UIButton> ().normalSprite = "btn_lsChat";
        panelQuickChat.alpha = 1;
        panelHisChat.alpha = 0;
    }
	
	public void btnLsChat_Click()
	{
		btnQuickChat.GetComponent<UIButton> ().normalSprite = "btn_lsChat";
		btnLichSu.GetComponent<UIButton> ().normalSprite = "button_Chat";
        panelQuickChat.alpha = 0;
        panelHisChat.alpha = 1;
    }
	
	public void btnSendChat_Click()
	{
		string msg = iChat.value;
		// Empty input sends nothing and keeps the panels open; the field is cleared in both cases.
		if (msg != string.Empty && msg != string.Empty)
		{
			msg = StringClass.ConvertUniCodeToJson(msg);
			GMEPackageSender.SendPackage_Chat (msg);
			panelChat.alpha = 0;
            panelQuickChat.alpha = 0;
            panelHisChat.alpha = 0;
		}
		iChat.value = string.Empty;
	}
	
	public void OpenChatPanel(){
		if (Settings.PlayerSitting) {
				panelChat.alpha = 1;
				btnQuickChat.GetComponent<UIButton> ().normalSprite = "btn_lsChat";
				btnLichSu.GetComponent<UIButton> ().normalSprite = "button_Chat";
                panelQuickChat.alpha = 0;
                panelHisChat.alpha = 1;
				InGameNavigation.CurrentGameState = GameState.CHAT;
		}else{
			StartCoroutine (XOC_NetworkHandler.Instance.MoveNotify ("Bạn cần ngồi xuống mới có thể chat",2f));
		}
	}
	
	public void CloseChatPanel(){
		panelChat.alpha = 0;
        panelQuickChat.alpha = 0;
        panelHisChat.alpha = 0;
		InGameNavigation.CurrentGameState = GameState.GAMEPLAY;
	}
}
