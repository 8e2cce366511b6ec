using UnityEngine;

public class XOC_PlayerScript : MonoBehaviour {

    public GameObject goAvatar, goChip, goName, goChipTru, goBgAvata;
    public UITexture goGif;
    public UILabel lbChip, lbName;

    public PlayerObject Me { get; set; }

    /// <summary>
    /// Avatar texture cached in Awake; UpdatAvata copies it to the profile panel when Me has no
    /// avatar URL.
    /// </summary>
    private UITexture texture;
    
    public GameObject goChat;

    private float currentCDTime;
    private float countDownTime;

    void Awake()
    {
        if (goChip != null)
        {
            lbChip = goChip.GetComponent<UILabel>();
        }

        if (goName != null)
        {
            lbName = goName.GetComponent<UILabel>();
        }

        if (goAvatar != null)
        {
            texture = goAvatar.GetComponent<UITexture>();
        }
        
    }

    public void UpdateCharInfo()
    {
        if (lbName != null && Me != null)
        {
            lbName.text = Me.UserId;
        }

        if (texture != null && Me != null)
        {
            // An empty value or "none" in any letter case selects the default avatar.
            if (string.IsNullOrEmpty(Me.AvatarUrl) || Me.AvatarUrl.ToLower() == "none")
            {
                texture.mainTexture = Resources.Load("avata") as Texture2D;
            }
            else
            {
				// Only values containing an http or https scheme are downloaded; any other
				// non-empty string gets the default image too.
				if(Me.AvatarUrl.Contains("http://") || Me.AvatarUrl.Contains("https://"))
				{
                	StartCoroutine(XOC_NetworkHandler.Instance.StartDownload(Me.AvatarUrl, texture));
				}
				else {
					texture.mainTexture = Resources.Load("avata") as Texture2D;
				}
            }
        }

        // The gift image follows the same rules as the avatar but falls back to the "gif"
        // resource.
        if (goGif != null && Me != null)
        {
            if (!string.IsNullOrEmpty(Me.Gift) && Me.Gift.ToLower() != "none")
            {
                if (Me.Gift.Contains("http://") || Me.Gift.Contains("https://"))
                {
                    StartCoroutine(XOC_NetworkHandler.Instance.StartDownload(Me.Gift, goGif));
                }
                else
                {
                    goGif.mainTexture = Resources.Load("gif") as Texture2D;
                }
            }
            else
            {
                goGif.mainTexture = Resources.Load("gif") as Texture2D;
            }
        }
    }

    /// <summary>
    /// The chip argument is added only to the displayed number; Me.HatDe itself is left unchanged.
    /// </summary>
    public void UpdateChip(int chip = 0)
    {
        if (lbChip != null && Me != null && Me.HatDe != null)
        {
            // long.Parse throws if HatDe is not a whole number. Example: HatDe "1000" with chip
            // 500 shows FormatMoney(1500).
            long hatDe = long.Parse(Me.HatDe);
            hatDe += chip; 
            lbChip.text = Settings.FormatMoney(hatDe);
        }
    }

    public void Gif_Click ()
    {
        XOC_Events.Instance.panelQuatang.SetActive (true);
        XOC_Events.Instance.panelAsset.alpha = 0;
        XOC_Events.Instance.titleLabel.text = "QUÀ TẶNG";
        XOC_Events.Instance.isBack = false;
        InGameNavigation.CurrentGameState = GameState.TANGQUA;
        XOC_Events.Instance.MovePanel();
        PRXPackageSender.SendPackage_GetGif();
        // Records whose gift list was requested so the gift panel knows the target user.
        ProfileScripts.Instance.user = Me.UserId;
    }

    public void UpdateGif(string url)
    {
        if (string.IsNullOrEmpty(url) || url.ToLower() == "none")
        {
            goGif.mainTexture = Resources.Load("gif") as Texture2D;
        }
        else
        {
			if(url.Contains("http://") || url.Contains("https://"))
			{
            	StartCoroutine(XOC_NetworkHandler.Instance.StartDownload(url, goGif));
			}
			else {
				goGif.mainTexture = Resources.Load("gif") as Texture2D;
			}
        }
    }

    /// <summary>
    /// Fills the shared profile panel for this player, requests their assets and achievements, and
    /// shows the loading indicator until replies arrive.
    /// </summary>
    public void Avatar_Click ()
    {
        XOC_Events.Instance.isProfile = true;
        XOC_Events.Instance.panelProfile.GetComponent<UIPanel>().alpha = 1;

        if (Me != null && Me.UserId != null)
        {
            string userName = Me.UserId;
            // Long names are cut for display. For example, a 13-character id shows its first 10
            // characters plus "...". The full id is still stored and sent.
            if(userName.Length > 10){
                userName = userName.Substring(0,10);
                userName = userName + "...";
            }
            ProfileScripts.Instance.user = Me.UserId;
            ProfileScripts.Instance.username.text = userName.ToUpper();
            PRXPackageSender.SendPackage_GetAssets(Me.UserId);
            PRXPackageSender.SendPackage_GetListAchievement(Me.UserId);
            XOC_Events.Instance.isGamePlay = true;
        }
        else
        {
            // Without a PlayerObject, the name label's text serves as the user id for the
            // requests.
            ProfileScripts.Instance.username.text = lbName.text.ToUpper();
            PRXPackageSender.SendPackage_GetAssets(lbName.text);
            PRXPackageSender.SendPackage_GetListAchievement(lbName.text);
            XOC_Events.Instance.isGamePlay = false;
        }

        if (Me != null && Me.HatDe != null)
        {
            ProfileScripts.Instance.chip.text = Settings.FormatMoney(long.Parse(Me.HatDe)) + " Xu";
        }
        else
        {
            // Reuses the already formatted chip label when HatDe is unavailable.
            ProfileScripts.Instance.chip.text = lbChip.text;
        }

        UpdatAvata();

        XOC_NetworkHandler.Instance.ShowLoading(true);
        InGameNavigation.CurrentGameState = GameState.PROFILE;
    }

    /// <summary>
    /// Mirrors the avatar rules of UpdateCharInfo onto the profile panel's texture. It does nothing
    /// if the panel has no avatar texture.
    /// </summary>
    void UpdatAvata()
    {
        if (ProfileScripts.Instance.avata != null)
        {
            if (Me != null && Me.AvatarUrl != null)
            {
                if (string.IsNullOrEmpty(Me.AvatarUrl) || Me.AvatarUrl.ToLower() == "none")
                {
                    ProfileScripts.Instance.avata.mainTexture = Resources.Load("avata") as Texture2D;
                }
                else
                {
					if(Me.AvatarUrl.Contains("http://") || Me.AvatarUrl.Contains("https://"))
					{
                    	StartCoroutine(XOC_NetworkHandler.Instance.StartDownload(Me.AvatarUrl, ProfileScripts.Instance.avata));
					}
					else {
						ProfileScripts.Instance.avata.mainTexture = Resources.Load("avata") as Texture2D;
					}
                }
            }
            else
            {
                // Reached when Me or its AvatarUrl is null; copies whatever texture this seat
                // currently shows.
                ProfileScripts.Instance.avata.mainTexture = texture.mainTexture;
            }
        }
    }
}
