using UnityEngine;

public class XOC_MenuScript : MonoBehaviour
{
    public static XOC_MenuScript Instance;
    public GameObject Menu;
    public UITexture MenuSprite;
    public UIGrid Grid;
    public GameObject StandUp;
    public GameObject GoOut;

	static GameDialog.GameDialogEventHandler lv = null;

    void Awake()
    {
        Instance = this;
        // The menu starts in the standing layout (284 high, stand-up button hidden) until the
        // player sits down.
        ChangeMenuButton(false);
    }

    /// <summary>
    /// Thay đổi kéo dài bảng menu theo trạng thái (bàn chơi = true)
    /// </summary>
    public void ChangeMenuButton(bool isSitDown)
    {
        if (isSitDown)
        {
            MenuSprite.height = 341;
            StandUp.SetActive(true);
            // Sitting down clears the leave-after-round flag, so a leave registered at an earlier
            // seat does not carry over to this one.
            XOC_Events.Instance.isGoingOut = false;
        }
        else
        {
            MenuSprite.height = 284;
            StandUp.SetActive(false);
        }

        // Reposition after toggling StandUp so the other buttons close the gap it leaves.
        Grid.Reposition();
    }

    /// <summary>
    /// Mở menu
    /// </summary>
    public void BackgroundMenu_Click()
    {
        Menu.GetComponent<TweenScale>().PlayForward();
        // The navigation state is changed together with the tween so it matches whether the menu
        // is open.
        InGameNavigation.CurrentGameState = GameState.MENU;
    }

    /// <summary>
    /// Click vào background => TẮT menu
    /// </summary>
    public void CloseMenu_Click()
    {
        Menu.GetComponent<TweenScale>().PlayReverse();
        InGameNavigation.CurrentGameState = GameState.GAMEPLAY;
    }

    /// <summary>
    /// Đứng dậy
    /// </summary>
    public void BtnStandUp_Click()
    {
        //Ẩn menu
        Menu.GetComponent<TweenScale>().PlayReverse();
        //Nếu là nhà cái thì xử lý
        if (XOC_Events.Instance.isDealer && XOC_Events.Instance.StatePlaying == 1)
        {
            // While a round is running (StatePlaying == 1), the dealer does not stand up right
            // away: only isDealerOut is set and a notice is shown. No stand-up request is sent
            // from here.
            XOC_Events.Instance.isDealerOut = true;
            XOC_NetworkHandler.Instance.OnShowInfo_OkClick();
            XOC_NetworkHandler.Instance.OnShowInfo_HuyClick();
            XOC_NetworkHandler.Instance.okDialog.ShowDialog("Bạn sẽ ngừng làm nhà cái sau ván này", XOC_NetworkHandler.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
        }
        else
        {
            ProcessStandUp();
        }
    }

    /// <summary>
    /// Xử lí gửi yêu cầu đứng dậy lên máy chủ
    /// </summary>
    public void ProcessStandUp()
    {
        FENSANORPackageSender.StandUp();
        XOC_NetworkHandler.Instance.OnShowInfo_HuyClick();
    }

    /// <summary>
    /// Rời bàn
    /// </summary>
    public void BtnGoOut_Click()
    {
        //Ẩn menu
        Menu.GetComponent<TweenScale>().PlayReverse();
        //Nếu là nhà cái thì xử lý
        if (XOC_Events.Instance.isDealer && XOC_Events.Instance.StatePlaying == 1)
        {
            XOC_Events.Instance.isDealerOut = true;
            XOC_NetworkHandler.Instance.OnShowInfo_OkClick();
            XOC_NetworkHandler.Instance.OnShowInfo_HuyClick();
            XOC_NetworkHandler.Instance.okDialog.ShowDialog("Bạn sẽ ngừng làm nhà cái sau ván này.", XOC_NetworkHandler.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
        }
        //Nếu đang chơi thì gửi yêu cầu đăng ký rời bàn
        else if (XOC_Events.Instance.StatePlaying == 1)
        {
            XOC_NetworkHandler.Instance.OnShowInfo_OkClick();
            XOC_NetworkHandler.Instance.OnShowInfo_HuyClick();
            //Hiển thị dialog yes/no
            XOC_NetworkHandler.Instance.ynDialog.ShowDialog(TextPopup.strIsGoOut, () =>
            {
                //Bật cờ
                XOC_Events.Instance.isGoingOut = true;
                //Hiển thị popup thông báo rời bàn thành công
                XOC_NetworkHandler.Instance.OnShowInfo_HuyClick();
                XOC_NetworkHandler.Instance.okDialog.ShowDialog("Bạn đã đăng ký rời bàn thành công. Bạn sẽ rời bàn khi hết ván.", XOC_NetworkHandler.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
            }, XOC_NetworkHandler.Instance.OnShowInfo_HuyClick, "HỦY|ĐỒNG Ý");
        }
        //Nếu chỉ ngồi chơi thì gửi luôn yêu cầu rời bàn
        else
        {
            // Outside a running round, the leave request is sent straight away.
            ProcessGoOut();
        }
    }

    /// <summary>
    /// Xử lí gửi yêu cầu rời bàn lên máy chủ
    /// </summary>
    public void ProcessGoOut()
    {
        FENSANORPackageSender.GoOut(Settings.currentDeskId);
        XOC_NetworkHandler.Instance.OnShowInfo_HuyClick();
    }
}
