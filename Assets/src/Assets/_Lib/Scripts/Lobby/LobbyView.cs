/*
 * Drives the lobby screen: a static Instance lets other scripts reach it, and its click handlers
 * open and close sub-screens by changing LobbyNavigation.CurrentGameState and sliding gameMove.
 * Opening a screen sets isBack false, shows its panel, sends a server request and calls MovePanel.
 * Going back sets isBack true and calls MovePanel while the old state is left in place.
 * ClearDataAfterMove then reads isBack and that state to close the right panel, pick the next
 * state and hide the loading overlay. ShowLoading sets a flag that most handlers test through
 * IsLoading, so a second tap is ignored while a screen is still loading.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LobbyView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; holds the most recently awakened LobbyView.
    /// </summary>
    public static LobbyView Instance = null;

    //Dialogs
    public GameDialog okDialog;
    public GameDialog ynDialog;
    public GameDialog yncDialog;

    //Panels
    public GameObject loading;
    public GameObject gameMove;

    public GameObject panelNapXu;
    public GameObject panelListThe;
    public GameObject panelNhapthe;

    public GameObject panelDoiQua;
    public GameObject panelLsDoiQua;
	public GameObject panelThongbao;
	public GameObject panelSetting;
	public GameObject panelTangqua;
	
	public GameObject panelTop;

    public UILabel titleLabel;

    public GameObject optionDoiQua;
    public GameObject lobbyPopUp;
    public GameObject btnLichsu;

    public GameObject btnHome;

    public UITexture avata;
	public UILabel username;
    public UILabel chip;

	[HideInInspector]
	public bool isBack = false;

	public GameObject scrollViewDesk;
	public GameObject btnCall;
    public GameObject btnHelp;
    public GameObject btnHelpLobby;
    public GameObject panelMain;
	public GameObject scrollLsDesk;
	public GameObject scrollMessNgang;
	public GameObject panelProfile;
	public UIPanel panelAsset;

	[HideInInspector]
	public bool isMucthe = false;
	
	[HideInInspector]
	public bool isProMail = false;
	
	[HideInInspector]
	public bool isCloseTangqua = false;
	
	public UIPanel panelEvent;

    public GameObject btnnapxu;
    public GameObject btndoithuong;
    public GameObject btnthongbao;
    public GameObject btnsukien;
    public GameObject line;
	public GameObject btntop;
    public GameObject btnDailyBit;

    public UIPanel panelMessage;

	public PopupChooseAvatar ChooseAvatarPopup;
	
	/// <summary>
	/// Changed by ShowLoading and cleared directly by the profile, gift and event handlers; read
	/// through IsLoading.
	/// </summary>
	private bool isLoading = false;

    /// <summary>
    /// These strings join UserInfo.userId when the component is created, so they keep the id from
    /// that moment even if it changes later.
    /// </summary>
    string thongbao = "http://api.example/services/announcement/index.php?function=get_list_announce&username="+ UserInfo.userId+ "&start=0&number=11&cate_id=1";
    string lsNapxu = "http://api.example/services/ingame/fin.php?username=" + UserInfo.userId;
    string GetEvent = "http://api.example/services/event/services.php";

    private void Awake()
    {
        Instance = this;
        isMucthe = true;
		isCloseTangqua = false;
		isProMail = false;
    }

    /// <summary>
    /// Billing is created here and torn down in OnDestroy, so its lifetime matches this component.
    /// </summary>
    void Start()
    {
        Debug.Log("Billing started");
        Game.Model.Invoker.Function.BillingAndroid.OnCreate(new BillingEventImpl(okDialog));

        // The "1" value hides the gift, announcement, event, top and help buttons and makes
        // panelMessage transparent; the else branch shows the buttons and leaves panelMessage
        // alpha unchanged.
        if(Settings.IsLockNaptien == "1")
        {
            btndoithuong.SetActive(false);
            btnthongbao.SetActive(false);
            btnsukien.SetActive(false);
            line.SetActive(false);
            btntop.SetActive(false);
            btnHelp.SetActive(false);
            btnHelpLobby.SetActive(false);
            btnDailyBit.SetActive(false);
            panelMessage.alpha = 0;
        }
        else
        {
            btndoithuong.SetActive(true);
            btnthongbao.SetActive(true);
            btnsukien.SetActive(true);
            line.SetActive(true);
            btntop.SetActive(true);
            btnHelp.SetActive(true);
            btnHelpLobby.SetActive(true);
            btnDailyBit.SetActive(true);
        }

        UpdateInfo();
	}

    void OnDestroy()
    {
        Debug.Log("Billing stopped");
        Game.Model.Invoker.Function.BillingAndroid.DestroyBilling();
    }

    /// <summary>
    /// Both dialogs are hidden before the yes/no dialog opens, so no earlier dialog stays on screen
    /// under it; confirming calls LogOut and cancelling only hides it.
    /// </summary>
    public void btnThoat_Click() {
        OnShowInfo_OkClick();
        OnShowInfo_HuyClick();
        ynDialog.ShowDialog(TextPopup.strIsLogout, LogOut, OnShowInfo_HuyClick, "ĐÓNG|XÁC NHẬN");
    }

    public void btnHome_Click()
    {
        // From TOP this reuses the back path, which keeps the state at TOP until
        // ClearDataAfterMove runs, so the SETTING1 check below does not match in the same call.
        if (LobbyNavigation.CurrentGameState == LobbyState.TOP)
        {
            btnBack_Click();
        }

        // From the settings sub-screen Home skips the SETTING step and returns straight to the
        // lobby, resetting the settings panels before sliding back.
        if (LobbyNavigation.CurrentGameState == LobbyState.SETTING1)
        {
            isBack = true;
            MovePanel();
            btnCall.SetActive(true);
            btnHelp.transform.localScale = Vector3.zero;
            SettingScript.Instance.panelMain.SetActive(true);
            SettingScript.Instance.panelDoiMk.SetActive(false);
            LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
            panelSetting.SetActive(false);
            scrollViewDesk.SetActive(true);
        }
    }

    public void btnHomePopupMenu_Click()
    {
        lobbyPopUp.GetComponent<TweenScale>().PlayForward();
    }

    public void closeHomePopupMenu() 
    {
        lobbyPopUp.GetComponent<TweenScale>().PlayReverse();
    }

	/// <summary>
	/// Each check below is a separate if rather than else-if, but the state is always tested for
	/// sliding back first. A sub-screen state such as NAPTIEN1 therefore only steps back one level.
	/// For example, NAPTIEN1 becomes NAPTIEN with the card list restored. A second press then
	/// matches the first block, slides out, and ClearDataAfterMove closes panelNapXu and sets
	/// LOBBY.
	/// </summary>
	public void btnBack_Click()
	{
		// For top-level screens the state is deliberately left as is; ClearDataAfterMove uses it
		// after the slide to choose which panel to close.
		if (LobbyNavigation.CurrentGameState == LobbyState.NAPTIEN || LobbyNavigation.CurrentGameState == LobbyState.DOIQUA ||
            LobbyNavigation.CurrentGameState == LobbyState.LSDOIQUA || LobbyNavigation.CurrentGameState == LobbyState.TOP ||
            LobbyNavigation.CurrentGameState == LobbyState.SETTING || LobbyNavigation.CurrentGameState == LobbyState.THONGBAO || 
            LobbyNavigation.CurrentGameState == LobbyState.TANGQUA)
		{
			isBack = true;
			MovePanel();
			btnCall.SetActive(true);
			btnHelp.transform.localScale = Vector3.zero;
			// Refreshes the announcement list, from index 0 with up to 100 entries, whenever a
			// top-level screen is left.
			PackageSender.ANCPackageData.SendPackage_GetListAnnounce(UserInfo.userId, 0, 100);
		}
		if (LobbyNavigation.CurrentGameState == LobbyState.TANGQUA)
		{
			panelTangqua.SetActive(false);
		}
		if (LobbyNavigation.CurrentGameState == LobbyState.THONGBAO)
		{
			ThongbaoScript.Instance.panelThongbao.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
			ThongbaoScript.Instance.panelHopthu.GetComponent<UIButton>().normalSprite = "bg_hide_hide";
		}
        if (LobbyNavigation.CurrentGameState == LobbyState.NAPTIEN1)
        {
            NaptheScript.Instance.panelMucthe.SetActive(true);
            NaptheScript.Instance.panelFormNapthe.SetActive(false);
			NaptheScript.Instance.iMathe.value = String.Empty;
            NaptheScript.Instance.iSeri.value = String.Empty;
            LobbyNavigation.CurrentGameState = LobbyState.NAPTIEN;
            isMucthe = true;
        }
		// A detail opened from the scrolling message (isMessNgang) leaves straight to the lobby;
		// otherwise it returns to the announcement list.
		if (LobbyNavigation.CurrentGameState == LobbyState.THONGBAODETAIL)
		{
			if(LobbyViewModel.Instance.isMessNgang)
			{
				isBack = true;
				MovePanel();
				btnCall.SetActive(true);
				btnHelp.transform.localScale = Vector3.zero;
				ThongbaoScript.Instance.panelThongbaoContent.SetActive(false);
				LobbyViewModel.Instance.isMessNgang = false;
				panelThongbao.SetActive(false);
				LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
			}
			else
			{
				ThongbaoScript.Instance.scrollThongbao.alpha = 1;
				ThongbaoScript.Instance.panelThongbaoContent.SetActive(true);
				LobbyNavigation.CurrentGameState = LobbyState.THONGBAO;
				titleLabel.text = "THÔNG BÁO";
			}
			ThongbaoScript.Instance.panelThongbaoContentDetail.SetActive(false);
			ThongbaoScript.Instance.content.text = string.Empty;
			ThongbaoScript.Instance.content.gameObject.SetActive(false);
		}

        if (LobbyNavigation.CurrentGameState == LobbyState.LSNAPTIEN)
        {
            titleLabel.text = "NẠP XU";
            NaptheScript.Instance.panelLichsuNapthe.SetActive(false);
            btnLichsu.SetActive(true);

            // isMucthe picks which sub-screen was showing before the history was opened, and the
            // matching state is restored with it.
            if (isMucthe == true)
            {
                LobbyNavigation.CurrentGameState = LobbyState.NAPTIEN;
                NaptheScript.Instance.panelMucthe.SetActive(true);
                NaptheScript.Instance.panelFormNapthe.SetActive(false);
            }
            else
            {
                LobbyNavigation.CurrentGameState = LobbyState.NAPTIEN1;
                NaptheScript.Instance.panelMucthe.SetActive(false);
                NaptheScript.Instance.panelFormNapthe.SetActive(true);
            }
            // The history rows are destroyed on leaving, so HisNapxu shows only freshly received
            // rows next time.
            if (LobbyViewModel.Instance.parentItemLsNapthe.transform.childCount > 0)
            {
                UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentItemLsNapthe);
            }
        }

        // Leaving a settings sub-panel returns to the main settings page rather than the lobby;
        // Help is scaled back up because the settings page shows it.
        if (LobbyNavigation.CurrentGameState == LobbyState.SETTING1)
        {
            SettingScript.Instance.panelMain.SetActive(true);
            if (SettingScript.Instance.panelDoiMk.activeSelf)
            {
                SettingScript.Instance.panelDoiMk.SetActive(false);
            }
            if (SettingScript.Instance.panelDoiInfo.activeSelf)
            {
                SettingScript.Instance.panelDoiInfo.SetActive(false);
            }
            btnCall.SetActive(false);
            btnHelp.transform.localScale = Vector3.one;
            btnHome.SetActive(false);
            titleLabel.text = "TÙY CHỈNH";
            LobbyNavigation.CurrentGameState = LobbyState.SETTING;
        }

        // Runs on every back press, including sub-screen steps; ClearDataAfterMove hides this
        // again only when a forward move finishes.
        scrollViewDesk.SetActive(true);
    }

    void LogOut()
    {
        LGIPackageSender.Logout();
    }

    public void OnShowInfo_HuyClick()
    {
        ynDialog.HideDialog();
    }
    
    public void OnShowInfo_OkClick()
    {
        okDialog.HideDialog();
    }

    public void btnPlayNow_Click()
    {
        GMEPackageSender.SendPackage_FindDesk(UserInfo.chipsAmount);
    }

    /// <summary>
    /// The profile is shown by setting its panel alpha rather than activating it, and the loading
    /// flag blocks other lobby taps while assets and achievements are requested.
    /// </summary>
    public void Profile_Click()
    {
		if (LobbyNavigation.CurrentGameState == LobbyState.LOBBY && !IsLoading())
        {
			panelProfile.GetComponent<UIPanel>().alpha = 1f;
			ProfileScripts.Instance.user = UserInfo.userId;
            LobbyNavigation.CurrentGameState = LobbyState.PROFILE;
			PRXPackageSender.SendPackage_GetAssets(UserInfo.userId);
			PRXPackageSender.SendPackage_GetListAchievement(UserInfo.userId);
            ShowLoading(true);
        }
    }


    /// <summary>
    /// Opening the card top-up always starts at the card list, so isMucthe is reset to true.
    /// </summary>
    public void Napxu_Click()
    {
        if (LobbyNavigation.CurrentGameState == LobbyState.LOBBY && !IsLoading())
        {
            panelNapXu.SetActive(true);
            titleLabel.text = "NẠP XU";
            isBack = false;
            LobbyNavigation.CurrentGameState = LobbyState.NAPTIEN;
            btnLichsu.SetActive(true);
            btnHelp.transform.localScale = Vector3.zero;
            btnHome.SetActive(false);
            btnCall.SetActive(true);
            ACCPackageSender.GetNaptienType();
            isMucthe = true;
            MovePanel();
            // Repeats the lock check from Start so the daily button follows the current setting
            // each time this screen opens.
            if (Settings.IsLockNaptien =="1")
            {
                btnDailyBit.SetActive(false);
            }
            else
            {
                btnDailyBit.SetActive(true);
            }
        }
    }

    public void OptionDoiQua_Click()
    {
        if (LobbyNavigation.CurrentGameState == LobbyState.LOBBY && !IsLoading())
        {
            optionDoiQua.GetComponent<TweenScale>().PlayForward();
            LobbyNavigation.CurrentGameState = LobbyState.OPTIONDOIQUA;
        }
    }

    /// <summary>
    /// Any state other than LOBBY closes the option popup and forces LOBBY, whichever screen set
    /// that state.
    /// </summary>
    public void Close_OptionDoiQua()
    {
        if (LobbyNavigation.CurrentGameState != LobbyState.LOBBY)
        {
            optionDoiQua.GetComponent<TweenScale>().PlayReverse();
            LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
        }
    }

    /// <summary>
    /// Unlike most openers this checks only the loading flag, not the LOBBY state, because it is
    /// reached from the OPTIONDOIQUA popup.
    /// </summary>
    public void DoiQua_Click()
    {
        if (!IsLoading())
        {
            optionDoiQua.GetComponent<TweenScale>().PlayReverse();
            panelDoiQua.SetActive(true);
            btnHelp.transform.localScale = Vector3.zero;
            btnHome.SetActive(false);
            btnCall.SetActive(true);
            isBack = false;
            titleLabel.text = "ĐỔI THƯỞNG";
            LobbyNavigation.CurrentGameState = LobbyState.DOIQUA;
            PRXPackageSender.SendPackage_GetDoithuong();
            MovePanel();
        }
        
    }

	/// <summary>
	/// Shows the loading overlay before the slide and, in either direction, destroys every list
	/// container's children held by LobbyViewModel. This way each screen rebuilds its rows from the
	/// next server reply instead of stacking them on old ones. The checks against childCount only
	/// skip the destroy call when a container is already empty.
	/// </summary>
	public void MovePanel()
	{
        ShowLoading(true);
		if (isBack)
		{
			gameMove.GetComponent<TweenPosition>().PlayReverse();
		}
		else
		{
			gameMove.GetComponent<TweenPosition>().PlayForward();
		}
		
		if(LobbyViewModel.Instance.parentThongBao.transform.childCount > 0)
		{
			UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentThongBao);
		}
		
		if(LobbyViewModel.Instance.parentItemLsNapthe.transform.childCount > 0)
		{
			UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentItemLsNapthe);
		}
		
		if(LobbyViewModel.Instance.parentItemDoithuong.transform.childCount > 0)
		{
			UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentItemDoithuong);
		}
		
		if(LobbyViewModel.Instance.parentTop.transform.childCount > 0)
		{
			UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentTop);
		}

        if (LobbyViewModel.Instance.parentItemLsDoithuong.transform.childCount > 0)
        {
            UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentItemLsDoithuong);
        }

		if(LobbyViewModel.Instance.parentTangqua.transform.childCount > 0)
		{
			UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentTangqua);
		}
		
		if(LobbyViewModel.Instance.parentItemTangqua.transform.childCount > 0)
		{
			UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentItemTangqua);
		}
	}

    /// <summary>
    /// Also reached from the OPTIONDOIQUA popup, so it is gated only by the loading flag.
    /// </summary>
    public void LsDoithuong_Click()
    {
        if (!IsLoading())
        {
            optionDoiQua.GetComponent<TweenScale>().PlayReverse();
            panelLsDoiQua.SetActive(true);

            isBack = false;
            titleLabel.text = "LỊCH SỬ ĐỔI THƯỞNG";
			btnHelp.transform.localScale = Vector3.zero;
            btnHome.SetActive(false);
            btnCall.SetActive(true);
            LobbyNavigation.CurrentGameState = LobbyState.LSDOIQUA;
            PRXPackageSender.SendPackage_GetLSDoithuong();
			ShowLoading(true);
			MovePanel();
        }
    }

    public void Top_Click()
    {
        if (LobbyNavigation.CurrentGameState == LobbyState.LOBBY && !IsLoading())
        {
            panelTop.SetActive(true);
            titleLabel.text = "BẢNG XẾP HẠNG";
            btnHelp.transform.localScale = Vector3.zero;
            btnHome.SetActive(true);
            btnCall.SetActive(false);
            isBack = false;
            LobbyNavigation.CurrentGameState = LobbyState.TOP;
            PRXPackageSender.SendPackage_GetTopDoithuong();
			TopScript.Instance.panelTopdoithuong.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
			TopScript.Instance.panelTopwin.GetComponent<UIButton>().normalSprite = "bg_hide_hide";
			ShowLoading(true);
			MovePanel();
        }
    }

	/// <summary>
	/// Finishes a move. Going back, the current state picks the panel to close and the next state;
	/// TANGQUA and a profile-opened THONGBAO return to PROFILE by restoring alpha, and other
	/// screens return to LOBBY. Going forward, it only hides the desk list and the overlay.
	/// </summary>
	public void ClearDataAfterMove()
	{
		if (isBack)
		{
			if (LobbyNavigation.CurrentGameState == LobbyState.NAPTIEN)
			{
				panelNapXu.SetActive(false);
				btnLichsu.SetActive(false);
				LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
			}
			else if (LobbyNavigation.CurrentGameState == LobbyState.TANGQUA)
			{
				panelProfile.GetComponent<UIPanel>().alpha = 1f;
				panelAsset.alpha = 1f;
				LobbyNavigation.CurrentGameState = LobbyState.PROFILE;
			}
			else if (LobbyNavigation.CurrentGameState == LobbyState.DOIQUA)
			{
				panelDoiQua.SetActive(false);
				LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
			}
			else if (LobbyNavigation.CurrentGameState == LobbyState.LSDOIQUA)
			{
				panelLsDoiQua.SetActive(false);
				LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
			}
			else if (LobbyNavigation.CurrentGameState == LobbyState.TOP)
			{
				panelTop.SetActive(false);
				LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
			}
			else if (LobbyNavigation.CurrentGameState == LobbyState.SETTING)
			{
				panelSetting.SetActive(false);
                LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
            }
			else if (LobbyNavigation.CurrentGameState == LobbyState.THONGBAO)
			{
				panelThongbao.SetActive(false);
				if(isProMail)
				{
					panelProfile.GetComponent<UIPanel>().alpha = 1f;
					panelAsset.alpha = 1f;
					LobbyNavigation.CurrentGameState = LobbyState.PROFILE;
					isProMail = false;
				}
				else
				{
					LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
				}
			}
            
			// Separate from the state chain above, so the profile is restored whenever this flag
			// was set, whatever screen was left.
			if(isCloseTangqua)
			{
				panelProfile.GetComponent<UIPanel>().alpha = 1f;
				panelAsset.alpha = 1f;
				isCloseTangqua = false;
				scrollViewDesk.SetActive(true);
			}
			// The cached object lists are replaced by empty ones here; their objects were already
			// destroyed in MovePanel.
			LobbyViewModel.Instance.lstGoNaptien = new List<GameObject>();
			LobbyViewModel.Instance.lstGoDoithuong = new List<GameObject>();
			LobbyViewModel.Instance.lstGoLsDoithuong = new List<GameObject>();
			LobbyViewModel.Instance.lstCateGift = new List<GameObject>();
			ShowLoading(false);
		}
		else
		{
			scrollViewDesk.SetActive(false);
			ShowLoading(false);
		}
	}

	/// <summary>
	/// Not gated by state or the loading flag, unlike the other openers.
	/// </summary>
	public void Setting_Click()
	{
        panelSetting.SetActive(true);
		titleLabel.text = "TÙY CHỈNH";
		isBack = false;
		btnCall.SetActive(false);
		btnHelp.transform.localScale = Vector3.one;
		btnHome.SetActive(false);
		LobbyNavigation.CurrentGameState = LobbyState.SETTING;
		MovePanel();
    }
	
	/// <summary>
	/// Swaps sub-panels inside the top-up screen without calling MovePanel; btnBack_Click's
	/// LSNAPTIEN branch reverses it.
	/// </summary>
	public void HisNapxu()
	{
		PRXPackageSender.SendPackage_GetLSNapthe(lsNapxu);
		titleLabel.text = "LỊCH SỬ GIAO DỊCH CỦA BẠN";
		btnLichsu.SetActive(false);
		btnHelp.transform.localScale = Vector3.zero;
		btnHome.SetActive(false);
		btnCall.SetActive(true);
        NaptheScript.Instance.panelMucthe.SetActive(false);
		NaptheScript.Instance.panelFormNapthe.SetActive(false);
		NaptheScript.Instance.panelLichsuNapthe.SetActive(true);
        LobbyNavigation.CurrentGameState = LobbyState.LSNAPTIEN;
	}
	
	public void CallHotline()
	{
		// The tel: scheme passes the hotline number to the device's dialer.
		Application.OpenURL("tel:" + Settings.configVersion.hotline);
	}
	
	/// <summary>
	/// Keeps the overlay's visibility and the isLoading flag in step.
	/// </summary>
	public void ShowLoading(bool isShow)
	{
		loading.SetActive(isShow);
		isLoading = isShow;
	}
	
	public bool IsLoading()
	{
		return isLoading;
	}

	public void SendJoinToRoom(Desk desk)
	{
		ShowLoading(true);
		FENSANORPackageSender.SendPackageViewRoom(desk);
	}
	
	#region Update Infomation
	
	public void UpdateInfo()
	{
		if(username != null)
		{
			username.text = UserInfo.userId.ToUpper();
		}
		
		if(chip != null)
		{
			chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
		}

		// ProfileScripts.Instance itself is used without a null check; only its labels are
		// checked.
		if(ProfileScripts.Instance.username != null)
		{
			string shownName = UserInfo.userId;
			// Ids longer than 10 characters are cut to their first 10 and given "..."; for example
			// "abcdefghijklm" shows as "ABCDEFGHIJ...". The lobby label above shows the full id.
			if(shownName.Length > 10)
			{
				shownName = shownName.Substring(0, 10);
				shownName += "...";
			}
			ProfileScripts.Instance.username.text = shownName.ToUpper();
		}
		
		if(ProfileScripts.Instance.chip != null)
		{
			ProfileScripts.Instance.chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
		}
		
		UpdateCharInfo();
	}
	
	private void UpdateCharInfo()
	{
		if (avata != null)
		{
			if (!string.IsNullOrEmpty(UserInfo.avatarUrl) && !UserInfo.avatarUrl.ToLower().Equals("none")
				&& (UserInfo.avatarUrl.Contains("http://") || UserInfo.avatarUrl.Contains("https://")))
			{
				StartCoroutine(LobbyViewModel.Instance.StartDownload(UserInfo.avatarUrl, avata));
			}
			else
			{
				avata.mainTexture = Resources.Load("avata") as Texture2D;
			}
		}
        
        // The same rule is applied to the profile avatar, so both textures come from the same
        // source.
        if (ProfileScripts.Instance.avata != null)
        {
            if (!string.IsNullOrEmpty(UserInfo.avatarUrl) && !UserInfo.avatarUrl.ToLower().Equals("none")
                && (UserInfo.avatarUrl.Contains("http://") || UserInfo.avatarUrl.Contains("https://")))
            {
                StartCoroutine(LobbyViewModel.Instance.StartDownload(UserInfo.avatarUrl, ProfileScripts.Instance.avata));
            }
            else
            {
                ProfileScripts.Instance.avata.mainTexture = Resources.Load("avata") as Texture2D;
            }
        }
	}
	
	#endregion

	#region Profile

	public void btnExitProfileChangeAvatar_Click()
	{
		ChooseAvatarPopup.Close();
		isLoading = false;
	}

	/// <summary>
	/// Hides the profile by alpha, to match how Profile_Click showed it, and destroys the asset and
	/// level rows so the next opening rebuilds them.
	/// </summary>
	public void btnExitProfile_Click()
	{
		panelProfile.GetComponent<UIPanel>().alpha = 0f;
		UnityUtils.DestroyAllChildren(panelAsset.gameObject);
		UnityUtils.DestroyAllChildren(ProfileScripts.Instance.parentLevel);
		LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
		isLoading = false;
	}

	/// <summary>
	/// The profile is only made transparent rather than deactivated, so ClearDataAfterMove's
	/// TANGQUA branch can restore it by setting alpha back to 1.
	/// </summary>
	public void Gif_Click()
    {
		panelTangqua.SetActive(true);
		panelProfile.GetComponent<UIPanel>().alpha = 0f;
		panelAsset.alpha = 0f;
		titleLabel.text = "QUÀ TẶNG";
		btnCall.SetActive(false);
		btnHelp.transform.localScale = Vector3.zero;
		btnHome.SetActive(false);
		isBack = false;
		LobbyNavigation.CurrentGameState = LobbyState.TANGQUA;
		MovePanel();
		PRXPackageSender.SendPackage_GetGif();
		isLoading = false;
	}
	
	/// <summary>
	/// Sets isProMail before opening the mail screen, so going back from THONGBAO returns to the
	/// profile.
	/// </summary>
	public void MailProfile_Click()
	{
		isProMail = true;
		panelProfile.GetComponent<UIPanel>().alpha = 0f;
		panelAsset.alpha = 0f;
		Mail_Click();
	}

	#endregion
    
	public void Mail_Click()
	{
		panelThongbao.SetActive(true);
		titleLabel.text = "THÔNG BÁO";
		isBack = false;
		btnHome.SetActive(false);
		btnCall.SetActive(true);
		btnHelp.transform.localScale = Vector3.zero;
		ThongbaoScript.Instance.panelThongbaoContent.SetActive(true);
		ThongbaoScript.Instance.panelThongbaoContentDetail.SetActive(false);
		PRXPackageSender.SendPackage_GetThongbao(thongbao);
		ThongbaoScript.Instance.panelThongbao.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
		ThongbaoScript.Instance.panelHopthu.GetComponent<UIButton>().normalSprite = "bg_hide_hide";
		MovePanel();
		// The state is set after MovePanel; MovePanel does not read it, so the order has no effect
		// on the slide.
		LobbyNavigation.CurrentGameState = LobbyState.THONGBAO;
	}
	
	#region POPUP
	
	/// <summary>
	/// Closing the gift popup leaves the gift screen open, so the state returns to TANGQUA.
	/// </summary>
	public void ClosePopup_Click()
	{
		LobbyViewModel.Instance.giftDialog.SetActive(false);
		LobbyNavigation.CurrentGameState = LobbyState.TANGQUA;
	}
	
	#endregion

	#region EVent
	
	/// <summary>
	/// Only requests the event data and shows loading here; the event panel itself is not opened in
	/// this method.
	/// </summary>
	public void OpenEvent()
	{
		if (LobbyNavigation.CurrentGameState == LobbyState.LOBBY && !IsLoading())
		{
			PRXPackageSender.SendPackage_GetEvent(GetEvent);
            ShowLoading(true);
		}
	}
	
	/// <summary>
	/// Reverses the event screen: hides it by alpha, shows the desk list and scrolling message
	/// again, destroys the event rows and returns to LOBBY.
	/// </summary>
	public void CloseEvent()
	{
		isLoading = false;
		panelEvent.alpha = 0f;
		scrollViewDesk.SetActive(true);
		scrollMessNgang.SetActive(true);
		UnityUtils.DestroyAllChildren(LobbyViewModel.Instance.parentItemEvent);
		LobbyNavigation.CurrentGameState = LobbyState.LOBBY;
    }
    #endregion
}
