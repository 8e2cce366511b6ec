/*
 * Manages one seat slot. It places an instance of the player avatar prefab there, or shows a
 * sit/invite button when the seat is empty. InitPlayer clears any existing "Player"-tagged child
 * before adding the new one. It then hides the button. RemovePlayerContent shows the button again.
 */
using UnityEngine;

public class XOC_btnSitInvite : MonoBehaviour {

    public GameObject PlayerAvatarObject;
    public GameObject SitButton;
    /// <summary>
    /// Set by each instance in Start, so it refers to whichever seat started last.
    /// </summary>
    public static XOC_btnSitInvite Instance;

    [HideInInspector]
    public XOC_PlayerScript playerInfo = null;

    /// <summary>
    /// Seat index sent to the server when joining from this slot.
    /// </summary>
    public int pos;

    public bool sitAble;

    // Use this for initialization
    void Start () {
        Instance = this;
        sitAble = false;
	}

    public void BtnSitInvite_Click()
    {
        // A join request is sent only while the local player is not already seated.
        if (!Settings.PlayerSitting)
        {
            XOC_NetworkHandler.Instance.ShowLoading(true);
            FENSANORPackageSender.JoinToDesk(Settings.currentDeskId, pos);
        }
    }

    public GameObject InitPlayer (PlayerObject myObj)
    {
        // Clears the slot first so stale avatars do not pile up under this seat.
        RemovePlayerContent();

        //instantiate
        GameObject player_info = (GameObject)Instantiate(PlayerAvatarObject, gameObject.transform.position, Quaternion.identity);
        player_info.transform.parent = gameObject.transform;
        player_info.transform.localScale = new Vector3(1f, 1f, 1f);
        // Parenting keeps the prefab's world position, so scale and local position are reset to
        // sit exactly on the slot.
        player_info.transform.localPosition = new Vector3(0f, 0f, 0f);

        playerInfo = player_info.GetComponent<XOC_PlayerScript>();
        if (playerInfo != null)
        {
            playerInfo.Me = myObj;
            playerInfo.UpdateChip(0);
            playerInfo.UpdateCharInfo();
        }

        if (SitButton != null)
        {
            SitButton.SetActive(false);
        }

        return player_info;
    }

    public void ChangeButtonInvite()
    {
        if (SitButton != null)
        {
            SitButton.GetComponent<UIButton>().normalSprite = "btnMoi";
        }
    }

    public void ChangeButtonSit()
    {
        if (SitButton != null)
        {
            SitButton.GetComponent<UIButton>().normalSprite = "btnNgoi";
        }
    }

    public void RemovePlayerContent()
    {
        // Unity's Destroy takes effect at the end of the frame, so childCount and the indices stay
        // stable during this loop.
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            if (gameObject.transform.GetChild(i).gameObject.tag == "Player")
            {
                Destroy(gameObject.transform.GetChild(i).gameObject);
                playerInfo = null;

                if (SitButton != null)
                {
                    SitButton.SetActive(true);
                }
            }
        }
    }
}
