/*
 * Drives the settings screen: three toggles for screenshot, sound and vibration, plus panels for
 * changing the password and the phone and email. Each toggle reads its current state from the
 * button's normalSprite name, not from SaveDataInfo, and Start sets those sprites from the saved
 * values so the two agree. Both change panels check input locally and send a request through
 * MWEPackageSender only when every check passes. The change-info panel also requests the profile
 * when it opens. The static regex helpers do the format checks.
 */
using UnityEngine;
using com.ixtaro.unity.network;


using com.ixtaro.sicbo.scripts;
public class SettingScript : MonoBehaviour
{
	public GameObject panelMain;
	public GameObject panelDoiMk;
	public GameObject panelDoiInfo;
	public UIInput iOldPass;
	public UIInput iNewpass;
	public UIInput iReNewpass;

	public UIInput iPhone;
	public UIInput iEmail;

	public static SettingScript Instance;
	public UISprite btnChupanh;
	public UISprite btnSound;
	public UISprite btnRung;

	public GameObject ChangePassBtn;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		if(SaveDataInfo.EnableVibration)
			btnRung.GetComponent<UIButton>().normalSprite = "turnOn";
		else
			btnRung.GetComponent<UIButton>().normalSprite = "turnOff";

		if(SaveDataInfo.EnableSound)
			btnSound.GetComponent<UIButton>().normalSprite = "turnOn";
		else
			btnSound.GetComponent<UIButton>().normalSprite = "turnOff";

		if(SaveDataInfo.EnableTakeScreenShot)
			btnChupanh.GetComponent<UIButton>().normalSprite = "turnOn";
		else
			btnChupanh.GetComponent<UIButton>().normalSprite = "turnOff";

		// Facebook accounts get no change-password button.
		if(SaveDataInfo.IsFacebookAccount)
		{
			ChangePassBtn.SetActive(false);
		}
		else
		{
		   ChangePassBtn.SetActive(true);
		}
	}

	public void CbxChupAnh_Click()
	{
		// The sprite name is the state: "turnOn" switches the setting off, and any other name
		// counts as off, so the click turns it on.
		if (btnChupanh.GetComponent<UIButton>().normalSprite == "turnOn"){
			SaveDataInfo.EnableTakeScreenShot = false;
			btnChupanh.GetComponent<UIButton>().normalSprite = "turnOff";
		}
		else{
			SaveDataInfo.EnableTakeScreenShot = true;
			btnChupanh.GetComponent<UIButton>().normalSprite = "turnOn";
		}
	}

	public void CbxSound_Click()
	{
		if (btnSound.GetComponent<UIButton>().normalSprite == "turnOn"){
			SaveDataInfo.EnableSound = false;
			btnSound.GetComponent<UIButton>().normalSprite = "turnOff";
		}	
		else{
			SaveDataInfo.EnableSound = true;
			btnSound.GetComponent<UIButton>().normalSprite = "turnOn";
		}
	}

	public void CbxRung_Click()
	{
		if (btnRung.GetComponent<UIButton>().normalSprite == "turnOn"){
			SaveDataInfo.EnableVibration = false;
			btnRung.GetComponent<UIButton>().normalSprite = "turnOff";
		}
		else{
			SaveDataInfo.EnableVibration = true;
			btnRung.GetComponent<UIButton>().normalSprite = "turnOn";
		}
	}

	public void btnDoiMK_Click()
	{		
		panelMain.SetActive(false);
		panelDoiMk.SetActive(true);

		// Scaling to zero hides the help button without deactivating it.
		LobbyView.Instance.btnHelp.transform.localScale = Vector3.zero;
		LobbyView.Instance.btnHome.SetActive(true);
		LobbyView.Instance.btnCall.SetActive(false);
		LobbyView.Instance.titleLabel.text = "ĐỔI MẬT KHẨU";

		LobbyNavigation.CurrentGameState = LobbyState.SETTING1;
	}

	public void btnDoiInfo_Click()
	{           
		panelMain.SetActive(false);
		panelDoiInfo.SetActive(true);

		// The profile is requested and loading shown as the panel opens. Unlike the password
		// panel, this one hides the home button.
		MWEPackageSender.GetProfile(UserInfo.userId);
		LobbyView.Instance.ShowLoading(true);
		LobbyView.Instance.titleLabel.text = "ĐỔI THÔNG TIN TÀI KHOẢN";
		LobbyView.Instance.btnHelp.transform.localScale = Vector3.zero;
		
		LobbyView.Instance.btnHome.SetActive(false);
		LobbyView.Instance.btnCall.SetActive(false);

		LobbyNavigation.CurrentGameState = LobbyState.SETTING1;
	}

	

	public void FinishDoiMk()
	{      		
		// Checks run in order and only the first failure shows a dialog: each field filled, the
		// two new values equal, the length within LoginScript's bounds, then the character check.
		// For example, "abc 1" contains a space, so IsValidPassword returns true and the character
		// message is shown; ChangePassword is sent only after every step passes.
		if(iOldPass.value == string.Empty)
			LobbyView.Instance.okDialog.ShowDialog(TextPopup.strOld_Pass, LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
		else if(iNewpass.value == string.Empty)
			LobbyView.Instance.okDialog.ShowDialog(TextPopup.strNew_Pass, LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
		else if(iReNewpass.value == string.Empty)
			LobbyView.Instance.okDialog.ShowDialog(TextPopup.strNew2_Pass, LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
		else if(iNewpass.value != iReNewpass.value)
			LobbyView.Instance.okDialog.ShowDialog(TextPopup.strDiff, LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
		else if(iNewpass.value.Length < LoginScript.MinPasswordLength || iNewpass.value.Length > LoginScript.MaxPasswordLength)
			LobbyView.Instance.okDialog.ShowDialog("Mật khẩu chỉ cho phép 4 đến 20 kí tự", null, null, "ĐÓNG");   
	    else if (IsValidPassword (iNewpass.value)) {
			LobbyView.Instance.okDialog.ShowDialog ("Mời bạn nhập mật khẩu. Mật khẩu của bạn chỉ bao gồm các kí tự a-z, A-Z,0-9 và dấu _ .",null,null,"ĐÓNG");	
				} else {
			MWEPackageSender.ChangePassword (iOldPass.value, iNewpass.value);
				}



		
	}
	
	
	public void FinishDoiInfo()
	{
		// Phone, then email, each checked first for empty and then for format. Loading is shown
		// only when ChangeInfo is actually sent.
		if(iPhone.value == string.Empty)
			LobbyView.Instance.okDialog.ShowDialog(TextPopup.strPhone, LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
		else if(IsValidPhone(iPhone.value) == false)
			LobbyView.Instance.okDialog.ShowDialog(TextPopup.strInvalidPhone, LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
		else if( iEmail.value == string.Empty )
			LobbyView.Instance.okDialog.ShowDialog(TextPopup.strMail, LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
		else if(IsValidEmail(iEmail.value) == false)
			LobbyView.Instance.okDialog.ShowDialog(TextPopup.strInvalidMail, LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");		    
		 else {
			LobbyView.Instance.ShowLoading (true);				
			MWEPackageSender.ChangeInfo(UserInfo.userId,iPhone.value,iEmail.value);
				}
	}

	public static bool IsValidEmail(string inputEmail)
	{

		string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
			@"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
			@".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
		System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(strRegex);
		if (re.IsMatch(inputEmail))
			return (true);
		else
			return (false);
	}


	public static bool IsValidPhone(string inputPhone)
	{       
		// A leading 0 followed by 8 to 12 digits, so 9 to 13 digits in all. 0912345678 matches;
		// 912345678 does not.
		string strRegex  =   @"^0\d{8,12}$";  
		System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(strRegex);
		if (re.IsMatch(inputPhone))
			return (true);
		else
			return (false);
		
	}

	public static bool IsValidUser(string user)
	{

		// The pattern is a negated class, so IsMatch is true when any character is not a letter,
		// digit, underscore or dot. "ab.c" gives false, "a b" gives true, and an empty string
		// gives false.
		string strRegex = @"[^a-zA-Z0-9_\.]";

		System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(strRegex);
		if (re.IsMatch(user))
			return (true);
		else
			return (false);
	}
	public static bool IsValidPassword(string pass)
	{
		
		// Same rule as IsValidUser: true means a disallowed character was found, which is when
		// FinishDoiMk shows its error.
		string strRegex = @"[^a-zA-Z0-9_\.]";
		
		System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(strRegex);
		if (re.IsMatch(pass))
			return (true);
		else
			return (false);
	}
}
