/*
 * Drives a help panel. On Awake it registers itself as the static Instance, copies contact values
 * from Settings.configVersion into labels, and fills placeholder tokens in labelGioithieu. Button
 * handlers open and close a feedback-choice panel, send a gopy message built from the stored
 * option and textGopy, open phone, mail or app-store links, and send chat text through
 * MSGPackageSender. OpenHelp and CloseHelp switch on the loaded scene name. In Lobby they toggle
 * panelHelp's GameObject and move LobbyNavigation between paired states; in Login they set
 * LoginNavigation's state and change the panel's alpha instead.
 */
using UnityEngine;

public class HelpScript : MonoBehaviour 
{
	
	public GameObject selectGopyPanel;
	public UIInput textGopy;
	public UILabel lblGopy;

	public UIPanel panelHelp;
	public GameObject scrollHuongdan;//the show huong dan
	public GameObject scrollChat;//the scroll chat
	public UILabel labelGioithieu;//gioi thieu
	
	public GameObject highlightHd;//highlight gro dau tien trong panel help
	public GameObject highlightChat;//highlight gro dau tien trong panel help

	private string gopy;

	/// <summary>
	/// Set in Awake, so a second HelpScript overwrites the reference held by the first.
	/// </summary>
	public static HelpScript Instance;
	
	public UILabel viberNum;
	public UILabel hotlineNum;
	public UILabel mailContact;
	public UIInput textChat;
	
	void Awake()
	{
		Instance = this;
		
		viberNum.text = Settings.configVersion.viber;
		hotlineNum.text = Settings.configVersion.hotline;
		mailContact.text = Settings.configVersion.email;
		
		// Runs only when the label is assigned. Each Replace rewrites the whole text, so [PHONE]
		// and [MAIL] get the same hotline and email as the contact labels, and a token absent from
		// the text is left as is.
		if(labelGioithieu != null){
			//Hoi choi
			labelGioithieu.text = labelGioithieu.text.Replace ("[UPDATE]",Settings.configVersion.update);

			//phien ban
			labelGioithieu.text = labelGioithieu.text.Replace ("[VERSION]",Settings.configVersion.version);
			labelGioithieu.text = labelGioithieu.text.Replace ("[BUILD]",Settings.configVersion.build);
			
			labelGioithieu.text = labelGioithieu.text.Replace ("[SIZE]",Settings.configVersion.size);
			labelGioithieu.text = labelGioithieu.text.Replace ("[LANGUAGE]",Settings.configVersion.language);
			
			//Ban bao hanh
			labelGioithieu.text = labelGioithieu.text.Replace ("[DEVBY]",Settings.configVersion.devby);
			labelGioithieu.text = labelGioithieu.text.Replace ("[BUYBY]",Settings.configVersion.buyby);
			labelGioithieu.text = labelGioithieu.text.Replace ("[WEBDEV]",Settings.configVersion.webdev);
			labelGioithieu.text = labelGioithieu.text.Replace ("[CHANEL]",Settings.configVersion.chanel);
			
			//Lien he
			labelGioithieu.text = labelGioithieu.text.Replace ("[WEBIBET]",Settings.configVersion.webibet);
			labelGioithieu.text = labelGioithieu.text.Replace ("[PHONE]",Settings.configVersion.hotline);
			labelGioithieu.text = labelGioithieu.text.Replace ("[MAIL]",Settings.configVersion.email);
		}
	}
	
	public void Select_Click()
	{
		selectGopyPanel.SetActive(true);
	}
	public void HideBgGopy()
	{
		selectGopyPanel.SetActive(false);
	}

	public void btnSendGopy_Click()
	{
		// With no option stored, "0" is sent as the option. For example, option 2 with text "abc"
		// is sent as "2$$$$abc".
		if(string.IsNullOrEmpty(gopy)){
			gopy = "0";
		}
		HLPPackageSender.Gopy(gopy+"$$$$"+textGopy.value);
	}
	
	/// <summary>
	/// Stores the chosen option as text for btnSendGopy_Click to prefix.
	/// </summary>
	private void SelectGopy(int option)
	{
		gopy = option.ToString();
	}

	public void ViberCall()
	{
		// Without the helper instance it opens the store page for the package id. With the helper
		// it calls when the app is installed and opens the market otherwise.
		if(ViberEmailAndroid.Instance != null){
			if(ViberEmailAndroid.Instance.CheckAppInstalled("com.viber.voip")){
				ViberEmailAndroid.Instance.CallViber(Settings.configVersion.viber);
			}else{
				ViberEmailAndroid.Instance.OpenMarket ("com.viber.voip");
			}
		}else{
			Application.OpenURL("market://details?id=com.viber.voip");
		}
	}
	
	public void HotlineCall()
	{
		Application.OpenURL("tel:"+Settings.configVersion.hotline);
	}
	
	public void MailContact()
	{
		Application.OpenURL("mailto:"+Settings.configVersion.email);
	}
	
	public void TabChat_Click()
	{
		// Shows the lobby loading overlay, then sends an empty message through the same sender
		// that SendChat_Click uses.
		LobbyView.Instance.ShowLoading (true);
		MSGPackageSender.SenChatTongDai(string.Empty);
	}
	
	public void SendChat_Click()
	{
		string content = textChat.value.Trim ();
		
		// Rejects blank input and the exact prompt sentence, showing a dialog instead of sending.
		if (content == string.Empty || content == "Bạn hãy nhập câu hỏi để chat với tổng đài...") {
			LobbyView.Instance.okDialog.ShowDialog ("Quý khách chưa nhập nội dung", null, null, "ĐÓNG");
		} else {
			MSGPackageSender.SenChatTongDai (content);
			// Cleared only on the sending branch, so rejected text stays in the box.
			textChat.value = string.Empty;

		}

	}
	
	public void OpenHelp()
	{
		if(highlightChat != null && !highlightChat.activeSelf && !scrollChat.activeSelf){
			scrollChat.SetActive(true);
		}
		
		switch (Application.loadedLevelName) {
			case "Lobby":
				// The two checks cannot both match. LOBBY becomes HELP, SETTING becomes
				// HELPSETTING, and any other state is left unchanged.
				if (LobbyNavigation.CurrentGameState == LobbyState.LOBBY) {
							LobbyNavigation.CurrentGameState = LobbyState.HELP;
					}
					
					if (LobbyNavigation.CurrentGameState == LobbyState.SETTING) {
							LobbyNavigation.CurrentGameState = LobbyState.HELPSETTING;
					}
				panelHelp.gameObject.SetActive(true);
				break;
			case "Login":
				LoginNavigation.currentLoginState = LoginState.HELP;
				// In Login the panel is shown by setting alpha to 1 rather than by SetActive.
				panelHelp.GetComponent<UIPanel>().alpha = 1;
				break;
		}
	}
	
	public void CloseHelp()
	{
		switch (Application.loadedLevelName) {
			case "Lobby":
				if(scrollChat != null){
					scrollChat.SetActive(false);
				}
				
				// Reverses OpenHelp's mapping: HELP goes back to LOBBY, and HELPSETTING goes back
				// to SETTING.
				if (LobbyNavigation.CurrentGameState == LobbyState.HELP) {
							LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
					}
					
					if (LobbyNavigation.CurrentGameState == LobbyState.HELPSETTING) {
							LobbyNavigation.CurrentGameState = LobbyState.SETTING;
					}
				
				panelHelp.gameObject.SetActive(false);
				break;
			case "Login":
				if(LoginNavigation.currentLoginState == LoginState.HELP){
					LoginNavigation.currentLoginState = LoginState.LOGIN;
				}
				// Hides with alpha 0 to match OpenHelp's Login branch. Scene names other than
				// Lobby and Login do nothing in either method.
				panelHelp.GetComponent<UIPanel>().alpha = 0;
				break;
		}

	}

}
