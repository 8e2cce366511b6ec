/*
 * Handles the login scene. The login and register buttons show one panel and play the panel tween
 * forward; Back plays it in reverse. HidePanel then either hides both panels or shows the back
 * button and a title, which Update uses to lift the panel above the on-screen keyboard. Submit
 * handlers run checks in order, show a dialog for the first failure, and send a request only when
 * all pass. Facebook login goes through a permission check, a profile fetch and a server login.
 */
using Facebook;
using UnityEngine;
using SimpleJSON;

public class LoginScript : MonoBehaviour
{
    /// <summary>
    /// Also bounds the user name length during registration.
    /// </summary>
    public const int MinPasswordLength = 4;
    public const int MaxPasswordLength = 20;

    public GameObject panelLogin;
    public GameObject panelRegister;

    public GameObject gameMove;
    /// <summary>
    /// Set by Back before the reverse tween; HidePanel reads it to choose between closing and
    /// opening.
    /// </summary>
    bool isBack;
    /// <summary>
    /// Chooses which title HidePanel writes.
    /// </summary>
    bool isLogin;
    public GameObject btnBack;
    public GameObject loading;

	public GameObject btnHelp;
	
	public GameObject bgTitle;

	public UIInput edtUserLg;
	public UIInput edtPassLg;	
	public UIInput edtUserReg;
	public UIInput edtPassReg;
    public UIInput edtRePassReg;

    public static LoginScript Instance;

    public GameDialog yNDialog;
    public GameDialog oKDialog;

    void Awake(){
		Instance = this;
	}

    /// <summary>
    /// True while a panel is open; gates the keyboard offset in Update.
    /// </summary>
    bool isCheckTouch;

    void Update()
    {
        // Example: with the login title and the keyboard shown, the panel moves to y -580 instead
        // of -640; with the register title it moves to -550. Any other title leaves the position
        // unchanged.
        if (bgTitle.GetComponentInChildren<UILabel>() != null && isCheckTouch)
        {

            if (bgTitle.GetComponentInChildren<UILabel>().text == "ĐĂNG NHẬP")
            {
                if (TouchScreenKeyboard.visible)
                    gameMove.transform.localPosition = new Vector3(0f, -580, 0f);
                else
                    gameMove.transform.localPosition = new Vector3(0f, -640, 0f);
            }
            if (bgTitle.GetComponentInChildren<UILabel>().text == "ĐĂNG KÝ")
            {
                if (TouchScreenKeyboard.visible)
                    gameMove.transform.localPosition = new Vector3(0f, -550, 0f);
                else
                    gameMove.transform.localPosition = new Vector3(0f, -640, 0f);
            }
        }
    }

	private FacebookHelper FB;

	void Start(){
		FB = FacebookHelper.Instance;
        // The value comes from the SVE3 reply stored by LoadingViewModel.
        if (Settings.IsLockNaptien == "1")
		{
			btnHelp.SetActive(false);
        }else{
			btnHelp.SetActive(true);
		}
    }

    public void btnLoginVC_Click()
    {
        SaveDataInfo.IsFacebookAccount = false;
        panelLogin.SetActive(true);
        panelRegister.SetActive(false);
        gameMove.GetComponent<TweenPosition>().PlayForward();
		isBack = false;
        isLogin = true;
		edtUserLg.value = SaveDataInfo.UserName;
        isCheckTouch = true;
    }

	public void btnLoginFB_Click()
	{
        // OnFacebookLogin continues the flow when the SDK login returns.
        SaveDataInfo.IsFacebookAccount = true;
		ShowLoading(true);
		if(FB.IsInitialized)
			FB.LoginFB(this.OnFacebookLogin);
	}
	
	private void OnFacebookLogin(FBResult result)
	{
		// If logged in, the friend permission is checked next. Otherwise loading is hidden and the
		// SDK error is shown, or a generic message when the error is empty.
		if (FB.IsLoggedIn){
			FB.CheckFriendPermission (this.HandleCheckPermissionListener);
        }else{
			ShowLoading(false);
			if(!string.IsNullOrEmpty(result.Error)){
				oKDialog.ShowDialog(result.Error, null, null, "ĐÓNG");
			}else{
				oKDialog.ShowDialog("Đăng nhập Facebook gặp lỗi.", null, null, "ĐÓNG");
			}
		}			
	}
	private void HandleCheckPermissionListener (bool passAble){
		// If granted, the profile fields are fetched. If refused, the app's permissions are
		// revoked, the user is logged out and loading is hidden.
		if (passAble){
			FB.API ("/me?fields=id,name,verified,first_name,last_name,email,link,gender,locale", HttpMethod.GET, this.GetFBDataCallback);
		} else {			
			FB.API ("me/permissions", HttpMethod.DELETE, RemovePermissionCallback);
			FB.LogoutFB();
			ShowLoading(false);
		}
	}

	private void GetFBDataCallback (FBResult result)
	{
    	var json = SimpleJSON.JSON.Parse (result.Text);
		// Sends the raw profile JSON text to the server.
		LGIPackageSender.LoginFB(result.Text);
    }
    private void RemovePermissionCallback (FBResult result)
	{
		ShowLoading(false);		
		if(!string.IsNullOrEmpty(result.Error)){
			Debug.Log ("Error Response:\n"+result.Error);
		} else {
			Debug.Log ("RemovePermissionCallback was successful!");
			Debug.Log ("Result: " + result.Text);
		}
	}

	public void OnShowInfo_OkClick(){		
		oKDialog.HideDialog();
	}

    public void ShowLoading(bool isShow)
    {
        loading.SetActive(isShow);
    }

    

	public void btnRegister_Click()
	{
        SaveDataInfo.IsFacebookAccount = false;
		panelLogin.SetActive(false);
		panelRegister.SetActive(true);
		gameMove.GetComponent<TweenPosition>().PlayForward();
		isBack = false;
        isLogin = false;
        isCheckTouch = true;
	}

	public void btnHelp_Click()
	{
        LoginNavigation.currentLoginState = LoginState.HELP;
	}

	public void btnBack_Click()
	{		
		gameMove.GetComponent<TweenPosition>().PlayReverse();
		isBack = true;
        isCheckTouch = false;
		btnBack.SetActive(false);
		bgTitle.SetActive (false);
	}

	/// <summary>
	/// After Back, hides whichever panels are active and returns to the LOGIN state. Otherwise it
	/// shows the back button and title, picking the title from isLogin, and enters VUACHIP.
	/// </summary>
	public void HidePanel(){
		if(isBack){
			if(panelLogin.activeSelf){
				panelLogin.SetActive(false);
			}
			if(panelRegister.activeSelf){
				panelRegister.SetActive(false);
			}
            isCheckTouch = false;
            LoginNavigation.currentLoginState = LoginState.LOGIN;
		}else{
			btnBack.SetActive(true);	
			bgTitle.SetActive (true);
            if (isLogin)
            {
                bgTitle.GetComponentInChildren<UILabel>().text = "ĐĂNG NHẬP";
            }            
            else
            {
                bgTitle.GetComponentInChildren<UILabel>().text = "ĐĂNG KÝ";
            }
            LoginNavigation.currentLoginState = LoginState.VUACHIP;
		}
	}

	//Login-Logout
	public void SendLogin_Click()
	{
        bool notNull = true;
        bool passNotNull = true;
        // A value equal to the input's default text counts as empty. Checks stop at the first
        // failure: a 3-character password fails the 4-to-20 length check before the character
        // checks run. The character errors show when SettingScript.IsValidUser or IsValidPassword
        // returns true.
        notNull = !string.IsNullOrEmpty(edtUserLg.value) && edtUserLg.value != edtUserLg.defaultText;
        passNotNull = !string.IsNullOrEmpty(edtPassLg.value) && edtPassLg.value != edtPassLg.defaultText;
        if (!notNull)
        {
            oKDialog.ShowDialog("Bạn chưa nhập tên tài khoản", null, null, "ĐÓNG");
        }
        else if (!passNotNull)
        {
            oKDialog.ShowDialog("Bạn chưa nhập mật khẩu", null, null, "ĐÓNG");
        }        
        else if (edtPassLg.value.Length < MinPasswordLength || edtPassLg.value.Length > MaxPasswordLength)
        {
            oKDialog.ShowDialog("Mật khẩu chỉ cho phép " + MinPasswordLength + " đến " + MaxPasswordLength + " kí tự", null, null, "ĐÓNG");
        }
        else if (SettingScript.IsValidUser(edtUserLg.value))
        {
            oKDialog.ShowDialog("Tên tài khoản của bạn chỉ bao gồm các kí tự a-z, A-Z,0-9 và dấu _ .", null, null, "ĐÓNG");
        }
        else if (SettingScript.IsValidPassword(edtPassLg.value))
        {
            oKDialog.ShowDialog("Mời bạn nhập mật khẩu. Mật khẩu của bạn chỉ bao gồm các kí tự a-z, A-Z,0-9 và dấu _ .", null, null, "ĐÓNG");
        }        
        else
        {
            // LoadingViewModel reads these saved credentials when it logs in again.
            UserInfo.userId = edtUserLg.value;
            UserInfo.password = edtPassLg.value;
            SaveDataInfo.UserName = UserInfo.userId;
            SaveDataInfo.Password = UserInfo.password;

            ShowLoading(true);
            LGIPackageSender.Login(UserInfo.userId, UserInfo.password);
            SaveDataInfo.IsGuest = 0;
        }
        // Reset on every submit, whether or not a request was sent.
        Settings.isShowRegister = false;
        Settings.isGuest = false;
	}

	public void SendRegister_Click()
	{
        // Same first-failure order as login, adding checks for spaces and the repeated password;
        // the user name uses the same 4-to-20 bounds. The final else is reached only when a field
        // still equals its default text. Credentials are not saved here.
        if (string.IsNullOrEmpty(edtUserReg.value))
        {
            oKDialog.ShowDialog("Bạn chưa nhập tên tài khoản", null, null, "ĐÓNG");
        }
        else if (edtUserReg.value.Contains(" "))
        {
            oKDialog.ShowDialog("Tên tài khoản không được có khoảng trắng", null, null, "ĐÓNG");
        }

        else if (string.IsNullOrEmpty(edtPassReg.value))
        {
            oKDialog.ShowDialog("Bạn chưa nhập mật khẩu", null, null, "ĐÓNG");
        }
        else if (edtUserReg.value.Length < MinPasswordLength || edtUserReg.value.Length > MaxPasswordLength)
        {
            oKDialog.ShowDialog("Tên tài khoản chỉ cho phép " + MinPasswordLength + " đến " + MaxPasswordLength + " kí tự", null, null, "ĐÓNG");
        }
        else if (SettingScript.IsValidUser(edtUserReg.value))
        {
            oKDialog.ShowDialog("Tên tài khoản của bạn chỉ bao gồm các kí tự a-z, A-Z,0-9 và dấu _ .", null, null, "ĐÓNG");
        }
        else if (edtPassReg.value.Contains(" "))
        {
            oKDialog.ShowDialog("Mật khẩu không được có khoảng trắng", null, null, "ĐÓNG");
        }
        else if (edtPassReg.value.Length < MinPasswordLength || edtPassReg.value.Length > MaxPasswordLength)
        {
            oKDialog.ShowDialog("Mật khẩu chỉ cho phép " + MinPasswordLength + " đến " + MaxPasswordLength + " kí tự", null, null, "ĐÓNG");
        }
        else if (SettingScript.IsValidPassword(edtPassReg.value))
        {
            oKDialog.ShowDialog("Mời bạn nhập mật khẩu. Mật khẩu của bạn chỉ bao gồm các kí tự a-z, A-Z,0-9 và dấu _ .", null, null, "ĐÓNG");
        }
        else if (string.IsNullOrEmpty(edtRePassReg.value))
        {
            oKDialog.ShowDialog("Bạn chưa nhập lại mật khẩu", null, null, "ĐÓNG");
        }
        else if (edtPassReg.value != edtRePassReg.value)
        {
            oKDialog.ShowDialog("Mật khẩu không khớp", null, null, "ĐÓNG");
        }

        else if (!string.IsNullOrEmpty(edtUserReg.value) && !string.IsNullOrEmpty(edtPassReg.value) && edtUserReg.value != edtUserReg.defaultText && edtPassReg.value != edtPassReg.defaultText)
        {
            UserInfo.userId = edtUserReg.value;
            UserInfo.password = edtPassReg.value;
            ShowLoading(true);
            Debug.Log("UserInfo.userId: "+UserInfo.userId);
            LGIPackageSender.Register(UserInfo.userId, UserInfo.password);
        }
        else
        {
            oKDialog.ShowDialog("Thông tin đăng ký không đúng!", null, null, "ĐÓNG");
        }        
        Settings.isShowRegister = false;
	}

	/// <summary>
	/// Reads the register inputs again, trimmed, so they must still hold the submitted values. It
	/// saves them as a non-guest account and logs in.
	/// </summary>
	public void LoginAfterRegister() {
		OnShowInfo_OkClick();
		UserInfo.userId = edtUserReg.value.Trim();
		UserInfo.password = edtPassReg.value.Trim();
        SaveDataInfo.IsGuest = 0;
		ShowLoading(true);
		SaveDataInfo.UserName = UserInfo.userId;
		SaveDataInfo.Password = UserInfo.password;
		LGIPackageSender.Login(SaveDataInfo.UserName, SaveDataInfo.Password);
	}

	public void ShowDialogThoatGame()
	{
		// The last argument holds two button labels separated by '|'.
		yNDialog.ShowDialog("Bạn có chắc chắn muốn thoát game?", ThoatGame_Ok_Click, ThoatGame_Cancel_Click, "HỦY|ĐỒNG Ý");
	}
	private void ThoatGame_Ok_Click()
	{
		Application.Quit ();
	}
	public void ThoatGame_Cancel_Click()
	{
		yNDialog.HideDialog();
	}
}
