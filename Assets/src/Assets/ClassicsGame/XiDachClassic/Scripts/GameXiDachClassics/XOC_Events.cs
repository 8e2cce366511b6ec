/*
 * Runs the client side of a table game with six betting slots keyed EVEN, ODD, 4-0, 0-4, 1-3 and
 * 3-1. It turns server messages into chip animations, bet totals and money labels, and turns
 * button clicks into packages sent through PackageSender. A round goes through StartCountDown and
 * Update for the betting timer, then Betmoney or UserBetMoney as bets arrive. UserEvent_Ketthuc
 * then chains the HieuUngKt, DealerThuChip and UserNhanChip coroutines to reveal the result,
 * collect losing chips, pay winners and clear the table. Chip objects are tracked in six per-slot
 * lists that dicSLot indexes by slot id. The rest opens and closes panels and switches
 * InGameNavigation.CurrentGameState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class XOC_Events : MonoBehaviour
{
    /// <summary>
    /// Static access point, assigned in Awake; if two components awake, the later one replaces the
    /// earlier.
    /// </summary>
    public static XOC_Events Instance;
    /// <summary>
    /// Local player's balance label, written as FormatMoney(HatDe) followed by " Xu" whenever a
    /// message carries the player's new balance.
    /// </summary>
    public UILabel lblMoneyMe;
    // Roll time counter for bet-betwin
    public GameObject sprSpinTime;
    /// <summary>
    /// Seconds left on the betting timer. Update subtracts Time.deltaTime each frame and treats any
    /// value above zero as a running countdown.
    /// </summary>
    private float currentCDTime = 0.0f;
    /// <summary>
    /// Last duration given to StartCountDown; currentCDTime is started from the same number.
    /// </summary>
    private float countDownTime = 0.0f;

    //Trang thai game
    [HideInInspector]
    public int StatePlaying = 0;

    //Game
    public List<XOC_btnSitInvite> Slots;

    /// <summary>
    /// Chips lying on each slot, filled by MoveChip and MoveChipWin. Each list mixes the local
    /// player's and other users' chips, told apart by ChipInfo.userId. ClearWhenFinish empties them
    /// without destroying the objects.
    /// </summary>
    [HideInInspector]
    public List<GameObject> lstEvenChip = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> lstOddChip = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> lst40Chip = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> lst04Chip = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> lst13Chip = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> lst31Chip = new List<GameObject>();

    /// <summary>
    /// Local player's stake per slot in the last finished round, copied from the tienTrongvan
    /// fields in HieuUngKt. BtnCenter_Click resends each positive one when its label is the rebet
    /// text.
    /// </summary>
    [HideInInspector]
    public long tienVantruocChan, tienVantruocLe, tienVantruoc40;
    [HideInInspector]
    public long tienVantruoc04, tienVantruoc13, tienVantruoc31;

    /// <summary>
    /// Local player's running stake per slot this round. Betmoney overwrites it with the server's
    /// myBet; ResetBet, HieuUngKt and DealerDelSlot (EVEN and ODD only) set it to zero.
    /// BtnRight_Click resends each positive value.
    /// </summary>
    [HideInInspector]
    public long tienTrongvanChan, tienTrongvanLe, tienTrongvan40;
    [HideInInspector]
    public long tienTrongvan04, tienTrongvan13, tienTrongvan31;
    /// <summary>
    /// Denomination thresholds read by CountingChip, coin4 first and coin1 last. Each one is a
    /// divisor there, and coin1 is the cut-off below which a remainder is not drawn.
    /// </summary>
    [HideInInspector]
    public long coin1, coin2, coin3, coin4;
    /// <summary>
    /// Prefab cloned for every animated chip. The spawn loops set its UISprite name and
    /// ChipInfo.userId, so it must carry both components.
    /// </summary>
    public GameObject prfChip;  // dat chip

    public UILabel myBetChan;
    public UILabel myBet40;
    public UILabel myBet04;
    public UILabel myBet13;
    public UILabel myBet31;
    public UILabel myBetLe;

    public UILabel betTotalChan;
    public UILabel betTotal40;
    public UILabel betTotal04;
    public UILabel betTotal13;
    public UILabel betTotal31;
    public UILabel betTotalLe;

    /// <summary>
    /// Slot containers that chips are parented to while on the table. MoveChip, GetSlotByName,
    /// MoveChipWin and HuyChipDelSlot compare against these exact references to decide which list a
    /// chip belongs in.
    /// </summary>
    public Transform Chan, Le, _4Do, _4Trang, _1Do3Trang, _3Do1Trang;
    /// <summary>
    /// Slot graphics holding SlotInfo, whose StartHieuUng and StopHieuUng switch the winning-slot
    /// effect on in HieuUngKt and off in ClearWhenFinish.
    /// </summary>
    public Transform ChanPrf, LePrf, _4DoPrf, _4TrangPrf, _3Do1TrangPrf, _1Do3TrangPrf;

    //giao dien trang thai game day
    public GameObject btnLeft;
    public UILabel lblLeft;
    public UILabel lblCenter, lblRight;
    public GameObject btnCenter;
    public GameObject btnRight;

    //chip tru
    public UILabel lblChiptru;

    //thu chip
    public Transform trfThuChip;

    //Game bet
    [HideInInspector]
    public bool isDealer = false; // tao ban isDealer
    public List<GameObject> lstAnimationCoin;

    // di cuoc
    [HideInInspector]
    public bool isBet = true;

    // dat tu dong
    public List<GameObject> lstChip;

    /// <summary>
    /// Parent for chips and gifts of users who have no seat in Slots, and for chips whose owner id
    /// is "default".
    /// </summary>
    public Transform StandPos;

    /// <summary>
    /// Result pieces revealed under the bowl; HieuUngKt places entries 0 to 3 by fixed index.
    /// </summary>
    public List<GameObject> lstCham;
    public GameObject dia;
    public GameObject bat;
    public GameObject tbRebet;
    public GameObject tbBetx2;
    public GameObject tbDealer;
    public GameObject tbCenter;

    //xem danh sach nguoi cai va nguoi dung xem game
    public UIPanel panelListOverDealer;
    public UIPanel panelListUserStand;
    public GameObject gridListStand;
    public UILabel lblView;
    public GameObject prfUserView;

    [HideInInspector]
    public bool isBack = false;
    public GameObject gameMove;

    //lich su game
    public UIPanel panelLichsu;
    public GameObject lichsuPrf;
    public GameObject lichsuParent;
    /// <summary>
    /// Local position of the first history row. Each next row sits yLsOffSet lower, so row index 2
    /// lands at y = 118 + 2 × -110 = -102.
    /// </summary>
    private Vector3 startLichsuPosition = new Vector3(0, 118f, 0);
    private float yLsOffSet = -110f;

    //thông tin user
    public UIPanel panelProfile;

    [HideInInspector]
    public bool isGamePlay = false;
    public UILabel titleLabel;

    public GameObject btnLichsu;
    //lịch sử nạp thẻ
    private string lsNapxu = "http://portal.example/services/ingame/fin.php?username=" + UserInfo.userId; // lich su nap xu

    //nạp xu
    public GameObject panelNapXu;
    public GameObject panelQuatang;
    public UIPanel panelAsset;

    [HideInInspector]
    public bool isProfile = false;
    private string thongbao = "http://portal.example/services/announcement/index.php?function=get_list_announce&username=" + UserInfo.userId + "&start=0&number=11&cate_id=1";  // top thong bao

    //tang qua
    public GameObject giftPrf;

    [HideInInspector]
    public bool isDatchip = false;
    [HideInInspector]
    public bool isMucthe = true;

    public GameObject btnCallHotline;

    #region EXP

    public GameObject lblExp;
    public Transform lblExpMove;

    #endregion EXP

    /// <summary>
    /// When set, UserNhanChip calls FENSANORPackageSender.StandUp after the payout animation and
    /// then clears the flag.
    /// </summary>
    [HideInInspector]
    public bool isDealerOut = false;

    /// <summary>
    /// Maps each slot id to the same List objects as the six chip fields, so a chip added through
    /// either path is seen by both. Filled once in Start.
    /// </summary>
    private Dictionary<string, List<GameObject>> dicSLot = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Read by ShowResults: when set, the result popup is skipped, the flag is cleared and
    /// XOC_MenuScript.ProcessGoOut runs instead.
    /// </summary>
    public bool isGoingOut = false;

    // danh sach nguoi cai
    public GameObject lblOver;
    public GameObject panelThongbao;
    public Transform overDealerContainer;
    public GameObject itemOverDealerPrf;
    /// <summary>
    /// First row position of the over-dealer list; each next row is yOffOverDealer (-50) lower, so
    /// row 3 sits at y = 85 - 150 = -65.
    /// </summary>
    private Vector3 startOverDealerPos = new Vector3(0, 85, 0);
    private float yOffOverDealer = -50;
    public GameObject btnNapxu;

    /// <summary>
    /// Resets every round flag and per-slot amount before the first frame, then writes the three
    /// action-button labels. BtnLeft_Click, BtnCenter_Click and BtnRight_Click switch on these
    /// exact label strings, so a text changed here must be changed in the matching case too, or
    /// that button does nothing.
    /// </summary>
    void Awake()
    {
        Instance = this;
        StatePlaying = 0;
        isDealer = false;
        isBet = true;
        isDatchip = false;
        isDealerOut = false;
        isGoingOut = false;
        isMucthe = true;
        tienVantruocChan = 0;
        tienVantruocLe = 0;
        tienVantruoc40 = 0;
        tienVantruoc04 = 0;
        tienVantruoc13 = 0;
        tienVantruoc31 = 0;
        tienTrongvanChan = 0;
        tienTrongvanLe = 0;
        tienTrongvan40 = 0;
        tienTrongvan04 = 0;
        tienTrongvan13 = 0;
        tienTrongvan31 = 0;
        //dat chip
        if (!isDealer)
        {
            lblLeft.text = "Hủy cược";
            lblCenter.text = "Đặt lại";
            lblRight.text = "Đặt gấp đôi";
        }
        else
        {
            lblLeft.text = "Bán cửa chẵn";
            lblCenter.text = "Bán cửa lẻ";
            lblRight.text = "Cân hết";
        }

        // Only the exact string "1" hides the top-up button; any other value shows it.
        if (Settings.IsLockNaptien == "1")
        {
            btnNapxu.SetActive(false);
        }
        else
        {
            btnNapxu.SetActive(true);
        }
    }

    /// <summary>
    /// Links each slot id to its chip list for DealerThuChip, UserNhanChip and DealerDelSlot.
    /// Dictionary.Add throws on a repeated key, which Unity's single Start call per component keeps
    /// from happening.
    /// </summary>
    void Start()
    {
        dicSLot.Add("EVEN", lstEvenChip);
        dicSLot.Add("ODD", lstOddChip);
        dicSLot.Add("4-0", lst40Chip);
        dicSLot.Add("0-4", lst04Chip);
        dicSLot.Add("1-3", lst13Chip);
        dicSLot.Add("3-1", lst31Chip);
    }

    /// <summary>
    /// Drives the betting timer shown on sprSpinTime and locks the action buttons as time runs out.
    /// It works only on currentCDTime, which StartCountDown sets.
    /// </summary>
    void Update()
    {
        // progress bar
        if (currentCDTime > 0)
        {
            // spin state
            currentCDTime -= Time.deltaTime;
            sprSpinTime.transform.localScale = Vector3.one;
            // The cast truncates, so 5.7 seconds left shows "5", and the label reads "0" during
            // the final second.
            sprSpinTime.GetComponentInChildren<UILabel>().text = ((int)currentCDTime).ToString();

            // In the last six seconds a non-dealer's left button is greyed. This runs every frame,
            // so it overrides any enable made elsewhere during that window.
            if (currentCDTime < 6)
            {
                if (!isDealer)
                    SetGameObjectStatus(btnLeft, false);
            }
            // Under three seconds a non-dealer can no longer place chips: isDatchip is cleared and
            // the network handler's stopBet is set to false.
            if (currentCDTime < 3)
            {
                if (!isDealer)
                {
                    isDatchip = false;
                    XOC_NetworkHandler.Instance.stopBet = false;
                }
            }
        }
        else
        {
            // default state
            sprSpinTime.transform.localScale = Vector3.zero;
            if (!isDealer)
            {
                isDatchip = false;
            }
            // With no countdown running, all three action buttons are greyed on every frame, so an
            // enable made while the timer is at zero lasts at most one frame.
            SetGameObjectStatus(btnLeft, false);
            SetGameObjectStatus(btnCenter, false);
            SetGameObjectStatus(btnRight, false);
        }

        // Assigned each frame; it keeps the device screen from dimming while this scene runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep; // ko bao gio tat man hinh
    }

    //counter
    public void StartCountDown(int cdTime, bool enableDatChip = true)
    {
        // Starts the countdown that Update ticks down. currentCDTime ends equal to cdTime on both
        // branches, so a cdTime of 0 leaves the timer idle and Update falls straight into its
        // default state. Passing enableDatChip false runs the timer without opening chip
        // placement, and a dealer never gets isDatchip from here.
        if (!isDealer && enableDatChip)
        {
            isDatchip = true;
        }

        sprSpinTime.transform.localScale = Vector3.one;
        countDownTime = cdTime;
        currentCDTime = (cdTime == 0) ? countDownTime : cdTime;
    }

    // player left room
    public void PlayerLeftGame(string userid)
    {
        // An unknown user id gives -1 and is ignored. Otherwise the seat is emptied and shows an
        // invite button when Settings.PlayerSitting is true, or a sit button otherwise.
        int slotIndex = GetSlotIndex(userid);
        if (slotIndex >= 0)
        {
            Slots[slotIndex].RemovePlayerContent();
            if (Settings.PlayerSitting)
            {
                Slots[slotIndex].ChangeButtonInvite();
            }
            else
            {
                Slots[slotIndex].ChangeButtonSit();
            }
        }
    }

    /// <summary>
    /// Linear search over Slots that returns the first seat whose player id equals userId, or -1
    /// when none does. Empty seats, whose playerInfo is null, are skipped.
    /// </summary>
    public int GetSlotIndex(string userId)
    {
        int _slot = -1;
        for (int i = 0; i < Slots.Count; i++)
        {
            if (Slots[i].playerInfo != null && Slots[i].playerInfo.Me.UserId == userId)
            {
                _slot = i;
                break;
            }
        }
        return _slot;
    }

    // huy cua
    public void BtnLeft_Click()
    {
        // Acts on the label text rather than on isDealer. The reset label sends a bet reset for
        // the current desk; the dealer label sells the EVEN slot and greys all three buttons so
        // the sale goes out once. Any other text does nothing.
        switch (lblLeft.text)
        {
            case "Hủy cược":
                PackageSender.XOCPackageData.SendPackage_ResetBet(Settings.currentDeskId);
                break;
            case "Bán cửa chẵn":
                PackageSender.XOCPackageData.SendPackage_HuyCua(Settings.currentDeskId, "EVEN");
                SetGameObjectStatus(btnLeft, false);
                SetGameObjectStatus(btnCenter, false);
                SetGameObjectStatus(btnRight, false);
                break;
        }
    }

    // dat lai
    public void BtnCenter_Click()
    {
        // The rebet branch replays last round's stakes with one package per positive slot. For
        // example, previous amounts EVEN 500 and 4-0 200 send two packages and skip the other four
        // slots. The center button is then greyed.
        switch (lblCenter.text)
        {
            case "Đặt lại":
                StartCoroutine(SetNotify(tbRebet, "Đặt lại tiền cược ván trước"));
                if (tienVantruocChan > 0)
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "EVEN", tienVantruocChan);

                if (tienVantruocLe > 0)
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "ODD", tienVantruocLe);

                if (tienVantruoc40 > 0)
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "4-0", tienVantruoc40);

                if (tienVantruoc04 > 0)
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "0-4", tienVantruoc04);

                if (tienVantruoc13 > 0)
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "1-3", tienVantruoc13);

                if (tienVantruoc31 > 0)
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "3-1", tienVantruoc31);

                SetGameObjectStatus(btnCenter, false);
                break;

            // Dealer branch: sells the ODD slot and greys all three buttons.
            case "Bán cửa lẻ":
                PackageSender.XOCPackageData.SendPackage_HuyCua(Settings.currentDeskId, "ODD");
                SetGameObjectStatus(btnLeft, false);
                SetGameObjectStatus(btnCenter, false);
                SetGameObjectStatus(btnRight, false);
                break;
        }
    }

    /// <summary>
    /// Shows the notice with the given text for 2.5 seconds. Every run ends with SetActive(false),
    /// so overlapping runs on the same notice hide it when the first one finishes.
    /// </summary>
    IEnumerator SetNotify(GameObject notice, string text)
    {
        notice.SetActive(true);
        notice.GetComponentInChildren<UILabel>().text = text;
        yield return new WaitForSeconds(2.5f);
        notice.SetActive(false);
    }

    /// <summary>
    /// Greys the double button for half a second and then enables it again, spacing out repeated
    /// presses.
    /// </summary>
    IEnumerator WaitDatx2()
    {
        SetGameObjectStatus(btnRight, false);
        yield return new WaitForSeconds(0.5f);
        SetGameObjectStatus(btnRight, true);
    }

    // dat gap doi
    public void BtnRight_Click()
    {
        // The double branch resends each positive current stake. A slot with tienTrongvanChan 500
        // gets another 500; once the server confirms, Betmoney sets tienTrongvanChan to the new
        // myBet, e.g. 1000, and the next press adds 1000. The dealer branch only greys the buttons
        // and sends nothing.
        switch (lblRight.text)
        {
            case "Đặt gấp đôi":
                StartCoroutine(SetNotify(tbBetx2, "Đặt gấp đôi tiền cược hiện tại"));
                if (tienTrongvanChan > 0)
                {
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "EVEN", tienTrongvanChan);
                }

                if (tienTrongvanLe > 0)
                {
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "ODD", tienTrongvanLe);
                }

                if (tienTrongvan40 > 0)
                {
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "4-0", tienTrongvan40);
                }

                if (tienTrongvan04 > 0)
                {
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "0-4", tienTrongvan04);
                }

                if (tienTrongvan13 > 0)
                {
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "1-3", tienTrongvan13);
                }

                if (tienTrongvan31 > 0)
                {
                    PackageSender.XOCPackageData.SendPackage_DatTien(Settings.currentDeskId, "3-1", tienTrongvan31);
                }

                StartCoroutine(WaitDatx2());

                break;
            case "Cân hết":
                SetGameObjectStatus(btnLeft, false);
                SetGameObjectStatus(btnCenter, false);
                SetGameObjectStatus(btnRight, false);
                break;
        }
    }

    //xin lam cai
    public void BtnLamCai_Click()
    {
        // Asks the server for the dealer role at the current desk.
        PackageSender.XOCPackageData.SendPackage_RequestDealer(Settings.currentDeskId);
    }

    /// <summary>
    /// Setstatus
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isActive"></param>
    public void SetGameObjectStatus(GameObject go, bool isActive)
    {
        // Enables or disables the UIButton and tints the UISprite gray or white. Both components
        // must sit on go itself, since GetComponent is called on it directly.
        if (!isActive)
        {
            go.GetComponent<UIButton>().enabled = false;
            go.GetComponent<UISprite>().color = Color.gray;
        }
        else
        {
            go.GetComponent<UIButton>().enabled = true;
            go.GetComponent<UISprite>().color = Color.white;
        }
    }

    #region Game Event

    // phien game nguoi khac dat chi

    public void UserBetMoney(XOC_GameObject game)
    {
        // Skips bets made by the local player, whose chips Betmoney draws. For other users it
        // refreshes the slot total, the bettor's seat money and draws the bet as chips.
        if (game.UserId != UserInfo.userId)
        {
            switch (game.slotBet)
            {
                case "EVEN":
                    betTotalChan.text = Settings.FormatMoney(long.Parse(game.totalBet));
                    break;

                case "4-0":
                    betTotal40.text = Settings.FormatMoney(long.Parse(game.totalBet));
                    break;

                case "0-4":
                    betTotal04.text = Settings.FormatMoney(long.Parse(game.totalBet));
                    break;

                case "1-3":
                    betTotal13.text = Settings.FormatMoney(long.Parse(game.totalBet));
                    break;

                case "3-1":
                    betTotal31.text = Settings.FormatMoney(long.Parse(game.totalBet));
                    break;

                case "ODD":
                    betTotalLe.text = Settings.FormatMoney(long.Parse(game.totalBet));
                    break;
            }

            // Seat of the bettor. Chips start from that seat, or from StandPos when no seat is
            // found, and the seat's money label is refreshed from HatDe.
            int slot = GetSlotIndex(game.UserId);
            if (slot > 0)
            {
                Slots[slot].playerInfo.goChip.GetComponent<UILabel>().text = Settings.FormatMoney(long.Parse(game.HatDe));
            }

            // lay so chip dat
            int[] quy = CountingChip(long.Parse(game.moneyBet));
            // tao các chip
            for (int _i = 0; _i < quy[0]; _i++)
            {
                // CountingChip returns counts from the largest denomination (quy[0], sprite chip3)
                // to the smallest (quy[3], chip0), at most three chips in total. Each chip is
                // parented to the start point at local zero, tagged with the owner's id so reset
                // and payout can send it back, and then handed to MoveChip.
                GameObject clone = Instantiate(prfChip, Vector3.zero, Quaternion.identity) as GameObject;
                clone.GetComponent<UISprite>().spriteName = "chip3";
                if (slot > 0)
                    clone.transform.parent = Slots[slot].transform;
                else
                    clone.transform.parent = StandPos;
                clone.GetComponent<ChipInfo>().userId = game.UserId;
                clone.transform.localPosition = Vector3.zero;

                MoveChip(clone, game.slotBet);
            }
            for (int _i = 0; _i < quy[1]; _i++)
            {
                GameObject clone = Instantiate(prfChip, Vector3.zero, Quaternion.identity) as GameObject;
                clone.GetComponent<UISprite>().spriteName = "chip2";
                if (slot > 0)
                    clone.transform.parent = Slots[slot].transform;
                else
                    clone.transform.parent = StandPos;
                clone.GetComponent<ChipInfo>().userId = game.UserId;
                clone.transform.localPosition = Vector3.zero;

                MoveChip(clone, game.slotBet);
            }
            for (int _i = 0; _i < quy[2]; _i++)
            {
                GameObject clone = Instantiate(prfChip, Vector3.zero, Quaternion.identity) as GameObject;
                clone.GetComponent<UISprite>().spriteName = "chip1";
                if (slot > 0)
                    clone.transform.parent = Slots[slot].transform;
                else
                    clone.transform.parent = StandPos;
                clone.GetComponent<ChipInfo>().userId = game.UserId;
                clone.transform.localPosition = Vector3.zero;

                MoveChip(clone, game.slotBet);
            }
            for (int _i = 0; _i < quy[3]; _i++)
            {
                GameObject clone = Instantiate(prfChip, Vector3.zero, Quaternion.identity) as GameObject;
                clone.GetComponent<UISprite>().spriteName = "chip0";
                if (slot > 0)
                    clone.transform.parent = Slots[slot].transform;
                else
                    clone.transform.parent = StandPos;
                clone.GetComponent<ChipInfo>().userId = game.UserId;
                clone.transform.localPosition = Vector3.zero;

                MoveChip(clone, game.slotBet);
            }
        }
    }

    // user huy cuoc
    public void UserResetBet(XOC_GameObject game)
    {
        // Another user's reset: in all six slots, every chip owned by that user and every chip
        // tagged "default" is sent back to its owner. Totals are then rewritten from SlotRePay,
        // with one chip sound per entry.
        int slot = GetSlotIndex(game.UserId);
        if (slot > 0)
        {
            Slots[slot].playerInfo.goChip.GetComponent<UILabel>().text = Settings.FormatMoney(long.Parse(game.HatDe));
        }
        for (int _i = 0; _i < lstEvenChip.Count; _i++)
        {
            UserResetBetChip(lstEvenChip[_i], game);
        }
        for (int _i = 0; _i < lst40Chip.Count; _i++)
        {
            UserResetBetChip(lst40Chip[_i], game);
        }
        for (int _i = 0; _i < lst04Chip.Count; _i++)
        {
            UserResetBetChip(lst04Chip[_i], game);
        }
        for (int _i = 0; _i < lst13Chip.Count; _i++)
        {
            UserResetBetChip(lst13Chip[_i], game);
        }
        for (int _i = 0; _i < lst31Chip.Count; _i++)
        {
            UserResetBetChip(lst31Chip[_i], game);
        }
        for (int _i = 0; _i < lstOddChip.Count; _i++)
        {
            UserResetBetChip(lstOddChip[_i], game);
        }

        for (int _i = 0; _i < game.SlotRePay.Length; _i++)
        {
            PlaySound.Instance.PlaySoundThuchip();
            switch (game.SlotRePay[_i].slotID)
            {
                case "EVEN":
                    betTotalChan.text = Settings.FormatMoney(long.Parse(game.SlotRePay[_i].totalBet));
                    break;

                case "4-0":
                    betTotal40.text = Settings.FormatMoney(long.Parse(game.SlotRePay[_i].totalBet));
                    break;

                case "0-4":
                    betTotal04.text = Settings.FormatMoney(long.Parse(game.SlotRePay[_i].totalBet));
                    break;

                case "1-3":
                    betTotal13.text = Settings.FormatMoney(long.Parse(game.SlotRePay[_i].totalBet));
                    break;

                case "3-1":
                    betTotal31.text = Settings.FormatMoney(long.Parse(game.SlotRePay[_i].totalBet));
                    break;

                case "ODD":
                    betTotalLe.text = Settings.FormatMoney(long.Parse(game.SlotRePay[_i].totalBet));
                    break;
            }
        }
    }

    /// <summary>
    /// Order matters here. The chip is first parented to its slot and zeroed, so it sits at the
    /// slot centre. Reparenting to the owner keeps that world position, and the local tween to zero
    /// then carries it from the slot to the owner, where HuyChip hides it.
    /// </summary>
    private void UserResetBetChip(GameObject go, XOC_GameObject game)
    {
        if (go.GetComponent<ChipInfo>().userId == game.UserId || go.GetComponent<ChipInfo>().userId == "default")
        {
            go.transform.parent = go.GetComponent<ChipInfo>().trfChip;

            iTween.MoveTo(go, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.5f, "oncomplete", "HuyChip", "oncompletetarget", gameObject, "oncompleteparams", go));
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = Vector3.zero;
            go.transform.localPosition = Vector3.zero;
            // A "default" chip is moved to StandPos first. Because "default" is not the local id,
            // it then goes through the seat lookup below, which leaves it on StandPos unless a
            // seated player has that id.
            if (go.GetComponent<ChipInfo>().userId == "default")
                go.transform.parent = StandPos;
            if (go.GetComponent<ChipInfo>().userId == UserInfo.userId)
                go.transform.parent = trfThuChip;
            else
            {
                int slot = GetSlotIndex(go.GetComponent<ChipInfo>().userId);
                if (slot == -1)
                    go.transform.parent = StandPos;
                else
                    go.transform.parent = Slots[slot].transform;
            }
        }
    }

    // action dat chip
    void MoveChip(GameObject go, string slotId)
    {
        // Puts a chip on a slot: it picks a random spot, reparents the chip to the slot container,
        // records the slot in ChipInfo, adds the chip to that slot's list and tweens it in. An
        // unrecognised slotId leaves pos at zero and the chip in no list, yet it is still tweened
        // and rescaled.
        Vector3 pos = new Vector3();
        switch (slotId)
        {
            case "EVEN":
                // EVEN and ODD scatter chips over ±75 by ±25 local units; the four other slots use
                // ±50 by ±15. Setting transform.parent keeps the chip's world position, so it
                // still sits at its start point when the tween begins.
                pos = new Vector3(UnityEngine.Random.Range(-75f, 75f), UnityEngine.Random.Range(25f, -25f), 0);
                go.transform.parent = Chan;
                go.GetComponent<ChipInfo>().slotId = "EVEN";
                go.GetComponent<ChipInfo>().trfChip = Chan;
                lstEvenChip.Add(go);
                break;

            case "4-0":
                pos = new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(15f, -15f), 0);
                go.transform.parent = _4Do;
                go.GetComponent<ChipInfo>().slotId = "4-0";
                go.GetComponent<ChipInfo>().trfChip = _4Do;
                lst40Chip.Add(go);
                break;

            case "0-4":
                pos = new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(15f, -15f), 0);
                go.transform.parent = _4Trang;
                go.GetComponent<ChipInfo>().slotId = "0-4";
                go.GetComponent<ChipInfo>().trfChip = _4Trang;
                lst04Chip.Add(go);
                break;

            case "1-3":
                pos = new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(15f, -15f), 0);
                go.transform.parent = _1Do3Trang;
                go.GetComponent<ChipInfo>().slotId = "1-3";
                go.GetComponent<ChipInfo>().trfChip = _1Do3Trang;
                lst13Chip.Add(go);
                break;

            case "3-1":
                pos = new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(15f, -15f), 0);
                go.transform.parent = _3Do1Trang;
                go.GetComponent<ChipInfo>().slotId = "3-1";
                go.GetComponent<ChipInfo>().trfChip = _3Do1Trang;
                lst31Chip.Add(go);
                break;

            case "ODD":
                pos = new Vector3(UnityEngine.Random.Range(-75f, 75f), UnityEngine.Random.Range(25f, -25f), 0);
                go.transform.parent = Le;
                go.GetComponent<ChipInfo>().slotId = "ODD";
                go.GetComponent<ChipInfo>().trfChip = Le;
                lstOddChip.Add(go);
                break;
        }
        PlaySound.Instance.RaiseChip();

        // With islocal the target is relative to the new parent, so the chip travels for 0.5 s
        // from its start point to the random spot on the slot.
        iTween.MoveTo(go, iTween.Hash("position", pos, "islocal", true, "time", 0.5f));
        go.transform.localScale = new Vector3(1, 1, 1);
    }

    // trang thai ket thuc
    public void UserEvent_Ketthuc(XOC_GameObject game)
    {
        // Round end: greys the buttons and starts HieuUngKt. That coroutine starts DealerThuChip,
        // which starts UserNhanChip. Their waits add up to about 10.8 seconds: 3.52 s + 4 s + 3.3
        // s.
        SetGameObjectStatus(btnLeft, false);
        SetGameObjectStatus(btnCenter, false);
        SetGameObjectStatus(btnRight, false);
        StartCoroutine(HieuUngKt(game));
    }

    IEnumerator HieuUngKt(XOC_GameObject game)
    {
        // This round's stakes are copied to the previous-round fields before being zeroed, so
        // rebet replays what was just played. Swapping the two blocks would leave rebet with
        // nothing to send.
        tienVantruocLe = tienTrongvanLe;
        tienVantruocChan = tienTrongvanChan;
        tienVantruoc40 = tienTrongvan40;
        tienVantruoc04 = tienTrongvan04;
        tienVantruoc13 = tienTrongvan13;
        tienVantruoc31 = tienTrongvan31;
        yield return new WaitForSeconds(0.01f);

        tienTrongvanLe = 0;
        tienTrongvanChan = 0;
        tienTrongvan40 = 0;
        tienTrongvan04 = 0;
        tienTrongvan13 = 0;
        tienTrongvan31 = 0;
        yield return new WaitForSeconds(1);

        tbCenter.GetComponentInChildren<UILabel>().text = TextPopup.strwaitMobat;
        tbCenter.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(1);
        // A piece gets xeng_do when its Cham value is 0; any other value gives xeng_trang.
        for (int i = 0; i < lstCham.Count; i++)
        {
            string chamname = string.Empty;
            if (game.Cham[i] == 0)
            {
                chamname = "xeng_do";
            }
            else
            {
                chamname = "xeng_trang";
            }

            if (game.Cham.Count > i)
                lstCham[i].GetComponentInChildren<UISprite>().spriteName = chamname;
        }
        // Pieces are scattered to random integer offsets around the dish so they do not stack on
        // one spot.
        lstCham[0].transform.localPosition = new Vector3(UnityEngine.Random.Range(-25, -5), UnityEngine.Random.Range(25, 5), 0);
        lstCham[1].transform.localPosition = new Vector3(UnityEngine.Random.Range(25, -5), UnityEngine.Random.Range(25, 5), 0);
        lstCham[2].transform.localPosition = new Vector3(UnityEngine.Random.Range(-25, -5), UnityEngine.Random.Range(-25, -5), 0);
        lstCham[3].transform.localPosition = new Vector3(UnityEngine.Random.Range(25, 5), UnityEngine.Random.Range(-25, -5), 0);
        // The dish grows to 1.5 over 1 s, the bowl lifts to y 450 over 2 s, and half a second
        // later the dish shrinks back while the bowl is still moving.
        iTween.ScaleTo(dia, new Vector3(1.5f, 1.5f, 1.5f), 1);
        yield return new WaitForSeconds(1);
        iTween.MoveTo(bat, iTween.Hash("position", new Vector3(0, 450f, 0), "islocal", true, "time", 2f));

        yield return new WaitForSeconds(0.5f);

        iTween.ScaleTo(dia, new Vector3(1, 1, 1), 1);
        // All 32 history markers are hidden, then the first History.Count are shown again. A 0
        // entry is even and counts into hisChan; anything else is odd. With History [0, 1, 0] the
        // labels read 2 and 1.
        for (int i = 0; i < 32; i++)
        {
            XOC_NetworkHandler.Instance.lstHistory[i].SetActive(false);
        }
        yield return new WaitForSeconds(0.01f);

        tbCenter.GetComponentInChildren<UILabel>().text = "Tính tiền";

        // A dealer client tells the server it is ready while the payout animation is still to
        // come.
        if (isDealer)
        {
            PackageSender.XOCPackageData.SendPackage_MasterReady(Settings.currentDeskId);
        }
        int hisChan = 0;
        for (int i = 0; i < game.History.Count; i++)
        {
            if (game.History.Count > i)
            {
                XOC_NetworkHandler.Instance.lstHistory[i].SetActive(true);
                if (game.History[i] == 0)
                {
                    hisChan++;
                    XOC_NetworkHandler.Instance.lstHistory[i].GetComponent<UISprite>().spriteName = "his_chan";
                }
                else
                {
                    XOC_NetworkHandler.Instance.lstHistory[i].GetComponent<UISprite>().spriteName = "his_le";
                }
            }
        }
        XOC_NetworkHandler.Instance.lblHisChan.text = hisChan.ToString();
        XOC_NetworkHandler.Instance.lblHisLe.text = (game.History.Count - hisChan).ToString();
        // Each winning slot id starts its SlotInfo effect and plays a chip sound; an id outside
        // the six cases only plays the sound.
        for (int i = 0; i < game.WinSlot.Count; i++)
        {
            switch (game.WinSlot[i])
            {
                case "EVEN":
                    ChanPrf.gameObject.GetComponent<SlotInfo>().StartHieuUng();
                    break;

                case "ODD":
                    LePrf.gameObject.GetComponent<SlotInfo>().StartHieuUng();
                    break;

                case "4-0":
                    _4DoPrf.gameObject.GetComponent<SlotInfo>().StartHieuUng();
                    break;

                case "0-4":
                    _4TrangPrf.gameObject.GetComponent<SlotInfo>().StartHieuUng();
                    break;

                case "1-3":
                    _1Do3TrangPrf.gameObject.GetComponent<SlotInfo>().StartHieuUng();
                    break;

                case "3-1":
                    _3Do1TrangPrf.gameObject.GetComponent<SlotInfo>().StartHieuUng();
                    break;
            }
            PlaySound.Instance.RaiseChip();
        }
        // chuyen chip cua cai
        StartCoroutine(DealerThuChip(game));
    }

    //lay duong dan
    private Transform GetSlotByName(string slotName)
    {
        // Maps a slot id to its table container. Any other id falls back to Chan, so callers never
        // get null from here.
        switch (slotName)
        {
            case "EVEN":
                return Chan;

            case "ODD":
                return Le;

            case "4-0":
                return _4Do;

            case "0-4":
                return _4Trang;

            case "1-3":
                return _1Do3Trang;

            case "3-1":
                return _3Do1Trang;

            default:
                return Chan;
        }
    }

    /// <summary>
    /// After 2 s, lists of slots not in WinSlot are gathered and their chips fly to the dealer. Two
    /// seconds later each winning slot is paid by cloning its chips out of the dealer. With WinSlot
    /// [EVEN, 0-4], the ODD, 4-0, 1-3 and 3-1 chips go to the dealer.
    /// </summary>
    IEnumerator DealerThuChip(XOC_GameObject game)
    {
        yield return new WaitForSeconds(2);
        List<List<GameObject>> removeList = new List<List<GameObject>>();
        foreach (string slotId in dicSLot.Keys)
        {
            if (!game.WinSlot.Contains(slotId))
            {
                removeList.Add(dicSLot[slotId]);
            }
        }

        // The chip sound plays once per losing slot that still holds chips, not once per chip.
        for (int i = 0; i < removeList.Count; i++)
        {
            List<GameObject> listObjects = removeList[i];
            if (listObjects.Count > 0)
            {
                PlaySound.Instance.PlaySoundThuchip();
                for (int j = 0; j < listObjects.Count; j++)
                {
                    MoveChipDealer(listObjects[j]);
                }
            }
        }

        yield return new WaitForSeconds(2);
        for (int i = 0; i < game.WinSlot.Count; i++)
        {
            List<GameObject> listObjects = dicSLot[game.WinSlot[i]];
            if (listObjects.Count > 0)
            {
                PlaySound.Instance.PlaySoundThuchip();
                // length is read once before the loop because MoveChipWin appends each clone to
                // this same list. Checking Count on every pass would keep cloning clones. A slot
                // holding 2 chips therefore ends with 4.
                int j = 0;
                for (int length = listObjects.Count; j < length; j++)
                {
                    MoveChipWin(listObjects[j], GetSlotByName(game.WinSlot[i]), listObjects);
                }
            }
        }

        StartCoroutine(UserNhanChip(game));
    }

    /// <summary>
    /// Zeroes the chip on its slot, then reparents it to the dealer while keeping that world
    /// position. The local tween to zero then carries it to the dealer, and HuyChip hides it on
    /// arrival. The random delay of up to 0.05 s staggers the chips.
    /// </summary>
    private void MoveChipDealer(GameObject go)
    {
        iTween.MoveTo(go, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.6f, "delay", UnityEngine.Random.Range(0f, 0.05f), "easetype", iTween.EaseType.linear, "oncomplete", "HuyChip", "oncompletetarget", gameObject, "oncompleteparams", go));
        go.transform.localPosition = Vector3.zero;
        go.transform.parent = XOC_NetworkHandler.Instance.lstDealer;
    }

    /// <summary>
    /// Instantiate copies the ChipInfo values, so the clone keeps the original's userId and
    /// UserNhanChip returns it to the same owner. The clone is filed into the list whose container
    /// equals tf; a tf matching none of the six is still animated but not listed.
    /// </summary>
    private void MoveChipWin(GameObject goWin, Transform tf, List<GameObject> arr)
    {
        GameObject clone = Instantiate(goWin, Vector3.zero, Quaternion.identity) as GameObject;
        clone.GetComponent<ChipInfo>().trfChip = tf;
        if (tf == Chan)
        {
            lstEvenChip.Add(clone);
        }
        else if (tf == Le)
        {
            lstOddChip.Add(clone);
        }
        else if (tf == _1Do3Trang)
        {
            lst13Chip.Add(clone);
        }
        else if (tf == _3Do1Trang)
        {
            lst31Chip.Add(clone);
        }
        else if (tf == _4Do)
        {
            lst40Chip.Add(clone);
        }
        else if (tf == _4Trang)
        {
            lst04Chip.Add(clone);
        }

        // The clone is placed under the dealer first and then reparented to tf, keeping that world
        // position. The tween, which starts on a later frame, then runs from the dealer to a
        // random spot of the slot.
        clone.transform.parent = XOC_NetworkHandler.Instance.lstDealer;
        iTween.MoveTo(clone, iTween.Hash("position", new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(15f, -15f), 0), "islocal", true, "time", 0.6f, "delay", UnityEngine.Random.Range(0f, 0.05f), "easetype", iTween.EaseType.linear));
        clone.transform.localPosition = new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(15f, -15f), 0);
        clone.transform.localScale = new Vector3(1, 1, 1);
        clone.transform.parent = tf;
    }

    IEnumerator UserNhanChip(XOC_GameObject game)
    {
        yield return new WaitForSeconds(1.2f);
        // After 1.2 s, every chip on a winning slot, original or payout clone, flies to its owner
        // and HuyChip hides it on arrival. The local player's chips go to trfThuChip, a seated
        // user's to that seat, and the rest to StandPos.
        for (int i = 0; i < game.WinSlot.Count; i++)
        {
            List<GameObject> arr = dicSLot[game.WinSlot[i]];
            PlaySound.Instance.PlaySoundThuchip();
            for (int j = 0; j < arr.Count; j++)
            {
                GameObject go = arr[j];
                // tinh toan user
                iTween.MoveTo(go, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.6f, "delay", UnityEngine.Random.Range(0f, 0.05f), "easetype", iTween.EaseType.linear, "oncomplete", "HuyChip", "oncompletetarget", gameObject, "oncompleteparams", go));
                go.transform.localPosition = Vector3.zero;
                if (go.GetComponent<ChipInfo>().userId == "default")
                    go.transform.parent = StandPos;
                if (go.GetComponent<ChipInfo>().userId.Equals(UserInfo.userId))
                {
                    go.transform.parent = trfThuChip;
                }
                else
                {
                    int slot = GetSlotIndex(go.GetComponent<ChipInfo>().userId);
                    if (slot > 0)
                    {
                        go.transform.parent = Slots[slot].transform;
                    }
                    else
                        go.transform.parent = StandPos;
                }
            }
        }

        yield return new WaitForSeconds(0.1f);

        // DeskState from the result message becomes the new StatePlaying, and a pending dealer
        // exit is carried out only after the payout animation.
        StatePlaying = game.DeskState;
        if (isDealerOut)
        {
            FENSANORPackageSender.StandUp();
            isDealerOut = false;
        }

        // For each player with a non-empty WinLossMoney, a positive amount is shown with "+" in
        // gold, a negative one with "-" and its absolute value in gray, and exactly zero hides the
        // label. For example "-2500" reads "-" + FormatMoney(2500) + " Xu".
        for (int i = 0; i < game.Players.Count; i++)
        {
            PlayerObject opponent = game.Players[i];
            // Position is parsed with int.Parse. For other users above zero it indexes Slots
            // directly, so server positions must follow the order of the Slots list.
            int opPos = int.Parse(opponent.Position);
            if (opponent.WinLossMoney != null && opponent.WinLossMoney != string.Empty)
            {
                // The local player's result always goes to lblChiptru, whatever position they
                // report.
                if ((opPos <= 0) && (opponent.UserId == UserInfo.userId))
                {
                    lblChiptru.gameObject.SetActive(true);
                    if (long.Parse(opponent.WinLossMoney) > 0)
                    {
                        lblChiptru.text = "+" + Settings.FormatMoney(long.Parse(opponent.WinLossMoney)) + " Xu";
                        lblChiptru.color = new Color(255 / 255f, 222 / 255f, 0);
                    }
                    else if (long.Parse(opponent.WinLossMoney) < 0)
                    {
                        lblChiptru.text = "-" + Settings.FormatMoney(Math.Abs(long.Parse(opponent.WinLossMoney))) + " Xu";
                        lblChiptru.color = new Color(200 / 255f, 200 / 255f, 200 / 255f);
                    }
                    else
                    {
                        lblChiptru.gameObject.SetActive(false);
                    }
                }
                else if (opPos > 0)
                {
                    if (opponent.UserId == UserInfo.userId)
                    {
                        lblChiptru.gameObject.SetActive(true);
                        if (long.Parse(opponent.WinLossMoney) > 0)
                        {
                            lblChiptru.text = "+" + Settings.FormatMoney(long.Parse(opponent.WinLossMoney)) + " Xu";
                            lblChiptru.color = new Color(255 / 255f, 222 / 255f, 0);
                        }
                        else if (long.Parse(opponent.WinLossMoney) < 0)
                        {
                            lblChiptru.text = "-" + Settings.FormatMoney(Math.Abs(long.Parse(opponent.WinLossMoney))) + " Xu";
                            lblChiptru.color = new Color(200 / 255f, 200 / 255f, 200 / 255f);
                        }
                        else
                        {
                            lblChiptru.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (Slots[opPos].playerInfo != null)
                        {
                            Slots[opPos].playerInfo.goChip.GetComponentInChildren<UILabel>().text = Settings.FormatMoney(long.Parse(game.Players[i].HatDe));
                            Slots[opPos].playerInfo.goChipTru.SetActive(true);
                            if (long.Parse(opponent.WinLossMoney) > 0)
                            {
                                Slots[opPos].playerInfo.goChipTru.GetComponentInChildren<UILabel>().text = "+" + Settings.FormatMoney(long.Parse(opponent.WinLossMoney)) + " Xu";
                                Slots[opPos].playerInfo.goChipTru.GetComponentInChildren<UILabel>().color = new Color(255 / 255f, 222 / 255f, 0);
                            }
                            else if (long.Parse(opponent.WinLossMoney) < 0)
                            {
                                Slots[opPos].playerInfo.goChipTru.GetComponentInChildren<UILabel>().text = "-" + Settings.FormatMoney(Math.Abs(long.Parse(opponent.WinLossMoney))) + " Xu";
                                Slots[opPos].playerInfo.goChipTru.GetComponentInChildren<UILabel>().color = new Color(200 / 255f, 200 / 255f, 200 / 255f);
                            }
                            else
                            {
                                Slots[opPos].playerInfo.goChipTru.SetActive(false);
                            }
                        }
                    }
                }
            }

            // Other users at position 0 get no win/loss label in this loop; only their money label
            // is refreshed.
            if (opPos == 0 && game.Players[i].UserId != UserInfo.userId && Slots[opPos].playerInfo != null)
            {
                Slots[opPos].playerInfo.goChip.GetComponentInChildren<UILabel>().text = Settings.FormatMoney(long.Parse(game.Players[i].HatDe));
            }
            // The local player's HatDe becomes the balance label, UserInfo.chipsAmount and,
            // through UpdateMyMoney, the own seat's money.
            if (game.Players[i].UserId == UserInfo.userId)
            {
                lblMoneyMe.text = Settings.FormatMoney(long.Parse(game.Players[i].HatDe)) + " Xu";
                UserInfo.chipsAmount = long.Parse(game.Players[i].HatDe);
                UpdateMyMoney();
            }
        }
        // After a second the table data is cleared and the bowl drops back onto the dish over 1 s.
        yield return new WaitForSeconds(1);
        ClearWhenFinish();
        iTween.MoveTo(bat, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 1f));

        yield return new WaitForSeconds(1);
        tbCenter.GetComponentInChildren<UILabel>().text = "Vui lòng đợi ván mới";
        for (int i = 0; i < game.Players.Count; i++)
        {
            int opPos = GetSlotIndex(game.Players[i].UserId);
            lblChiptru.gameObject.SetActive(false);
            if (opPos > 0)
            {
                if (Slots[opPos].playerInfo.goChipTru != null)
                {
                    Slots[opPos].playerInfo.goChipTru.SetActive(false);
                }
            }
        }

        // The dealer button's collider is re-enabled only while the button object is active.
        if (XOC_NetworkHandler.Instance.btnDealer.activeSelf)
            XOC_NetworkHandler.Instance.btnDealer.GetComponent<BoxCollider>().enabled = true;
        // Every active object tagged "chip" is destroyed here, which also removes chips that
        // HuyChip only scaled to zero. The lists were emptied a second earlier by ClearWhenFinish,
        // so none of them still refers to these objects.
        GameObject[] goDes = GameObject.FindGameObjectsWithTag("chip");
        for (int i = 0; i < goDes.Length; i++)
            Destroy(goDes[i]);
    }

    //clear data
    #region Clear

    public void ClearWhenFinish()
    {
        // Stops the six win effects, writes "0" to every total and own-bet label and empties the
        // six chip lists. The chip objects themselves are not destroyed here.
        ChanPrf.gameObject.GetComponent<SlotInfo>().StopHieuUng();
        LePrf.gameObject.GetComponent<SlotInfo>().StopHieuUng();
        _4DoPrf.gameObject.GetComponent<SlotInfo>().StopHieuUng();
        _4TrangPrf.gameObject.GetComponent<SlotInfo>().StopHieuUng();
        _1Do3TrangPrf.gameObject.GetComponent<SlotInfo>().StopHieuUng();
        _3Do1TrangPrf.gameObject.GetComponent<SlotInfo>().StopHieuUng();
        //tong tien
        myBetChan.text = "0";
        myBetLe.text = "0";
        myBet40.text = "0";
        myBet04.text = "0";
        myBet13.text = "0";
        myBet31.text = "0";
        betTotalChan.text = "0";
        betTotalLe.text = "0";
        betTotal40.text = "0";
        betTotal04.text = "0";
        betTotal31.text = "0";
        betTotal13.text = "0";
        lstEvenChip.Clear();
        lstOddChip.Clear();
        lst40Chip.Clear();
        lst04Chip.Clear();
        lst13Chip.Clear();
        lst31Chip.Clear();
    }

    #endregion Clear

    /// <summary>
    /// bán chip có slot cụ thể
    /// </summary>
    /// <param name="game"></param>
    public void DealerDelSlot(XOC_GameObject game)
    {
        // The dealer has sold slot game.slotID. Listed seated players get their money refreshed
        // and a one-second "+repay" label through Bancua, the local player's balance is updated,
        // and every chip on that slot flies back to its owner.
        for (int i = 0; i < game.Players.Count; i++)
        {
            int opPos = GetSlotIndex(game.Players[i].UserId);
            if (opPos > 0)
            {
                Slots[opPos].playerInfo.goChip.GetComponent<UILabel>().text = Settings.FormatMoney(long.Parse(game.Players[i].HatDe));
                StartCoroutine(Bancua(opPos, long.Parse(game.Players[i].repay)));
            }

            if (game.Players[i].UserId == UserInfo.userId)
            {
                lblMoneyMe.text = Settings.FormatMoney(long.Parse(game.Players[i].HatDe)) + " Xu";
                UserInfo.chipsAmount = long.Parse(game.Players[i].HatDe);
                UpdateMyMoney();
            }

            // HuyChipDelSlot removes chips from this list, but only when a tween completes on a
            // later frame, so the indices stay valid while this loop runs.
            for (int j = 0; j < dicSLot[game.slotID].Count; j++)
            {
                dicSLot[game.slotID][j].transform.parent = GetSlotByName(game.slotID);
                dicSLot[game.slotID][j].transform.localScale = new Vector3(1, 1, 1);
                iTween.MoveTo(dicSLot[game.slotID][j], iTween.Hash("position", Vector3.zero, "islocal", true, "time", 1f, "delay", UnityEngine.Random.Range(0f, 0.3f), "oncomplete", "HuyChipDelSlot", "oncompletetarget", gameObject, "oncompleteparams", dicSLot[game.slotID][j]));
                dicSLot[game.slotID][j].transform.localPosition = Vector3.zero;

                if (dicSLot[game.slotID][j].GetComponent<ChipInfo>().userId == "default")
                    dicSLot[game.slotID][j].transform.parent = StandPos;
                if (dicSLot[game.slotID][j].GetComponent<ChipInfo>().userId == UserInfo.userId)
                    dicSLot[game.slotID][j].transform.parent = trfThuChip;
                else
                {
                    int slot = GetSlotIndex(dicSLot[game.slotID][j].GetComponent<ChipInfo>().userId);
                    if (slot > 0)
                        dicSLot[game.slotID][j].transform.parent = Slots[slot].transform;
                    else
                        dicSLot[game.slotID][j].transform.parent = StandPos;
                }
            }
            // Only EVEN and ODD are zeroed, the two slots that the dealer's left and center
            // buttons sell.
            if (game.slotID.Equals("EVEN"))
            {
                tienTrongvanChan = 0;
                betTotalChan.text = "0";
                myBetChan.text = "0";
            }
            if (game.slotID.Equals("ODD"))
            {
                tienTrongvanLe = 0;
                betTotalLe.text = "0";
                myBetLe.text = "0";
            }
        }
    }

    /// <summary>
    /// Shows "+money" in gold on the seat's win/loss label for one second, then hides it.
    /// </summary>
    IEnumerator Bancua(int slot, long money)
    {
        Slots[slot].playerInfo.goChipTru.SetActive(true);
        Slots[slot].playerInfo.goChipTru.GetComponentInChildren<UILabel>().text = "+" + Settings.FormatMoney(money) + " Xu";
        Slots[slot].playerInfo.goChipTru.GetComponentInChildren<UILabel>().color = new Color(255 / 255f, 222 / 255f, 0);
        yield return new WaitForSeconds(1);
        Slots[slot].playerInfo.goChipTru.SetActive(false);
    }

    /// <summary>
    /// Hides a returned chip under lstObjectPrt at scale zero. It is removed from the EVEN list
    /// when its container is Chan and otherwise from the ODD list. List.Remove simply returns false
    /// when the chip is not in the list.
    /// </summary>
    private void HuyChipDelSlot(GameObject go)
    {
        go.transform.parent = XOC_NetworkHandler.Instance.lstObjectPrt;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.zero;
        if (go.GetComponent<ChipInfo>().trfChip == Chan)
        {
            lstEvenChip.Remove(go);
        }
        else
            lstOddChip.Remove(go);
    }

    //xoa chip
    private void HuyChip(GameObject go)
    {
        // Parks a chip under lstObjectPrt at scale zero so it disappears without being destroyed.
        // It stays in any list it was in until ClearWhenFinish.
        go.transform.parent = XOC_NetworkHandler.Instance.lstObjectPrt;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Copies UserInfo.chipsAmount into the local player's seat data and refreshes that seat. It
    /// does nothing when the player has no seat.
    /// </summary>
    public void UpdateMyMoney()
    {
        int slot = GetSlotIndex(UserInfo.userId);
        if (slot >= 0)
        {
            Slots[slot].playerInfo.Me.HatDe = UserInfo.chipsAmount.ToString();
            Slots[slot].playerInfo.UpdateChip(0);
        }
    }

    /// <summary>
    /// Splits an amount into at most three chips, greedily from coin4 down to coin1, and returns
    /// the counts in that order. Zero or negative input gives all zeros. With coin4 1000, coin3
    /// 500, coin2 100, coin1 10 and 2600: two coin4 chips leave 600 with one chip allowed, and one
    /// coin3 uses it, giving {2, 1, 0, 0}. The remaining 100 is not drawn.
    /// </summary>
    public int[] CountingChip(long inputTotal)
    {
        long total = inputTotal;
        int[] store = new int[4];
        long numberOfChip = 3;
        long available_chip = numberOfChip;
        // check zero input
        if (total <= 0) return store;

        // count level 4
        long quantity = total / coin4;
        // When a level needs as many chips as remain, or more, it takes all that remain. For
        // example, 5000 with coin4 1000 gives {3, 0, 0, 0}.
        if (quantity < available_chip) available_chip -= quantity; else { quantity = available_chip; available_chip = 0; }
        if (quantity > 0) total -= quantity * coin4;
        store[0] = (int)quantity;
        // Stops early once no chip is left or the remainder falls below coin1, the smallest
        // denomination.
        if (available_chip <= 0 || total < coin1) return store;

        // count level 3
        quantity = total / coin3;
        if (quantity < available_chip) available_chip -= quantity; else { quantity = available_chip; available_chip = 0; }
        if (quantity > 0) total -= quantity * coin3;
        store[1] = (int)quantity;
        if (available_chip <= 0 || total < coin1) return store;

        // count level 2
        quantity = total / coin2;
        if (quantity < available_chip) available_chip -= quantity; else { quantity = available_chip; available_chip = 0; }
        if (quantity > 0) total -= quantity * coin2;
        store[2] = (int)quantity;
        if (available_chip <= 0 || total < coin1) return store;

        // count level 1
        quantity = total / coin1;
        if (quantity < available_chip) available_chip -= quantity; else { quantity = available_chip; available_chip = 0; }
        if (quantity > 0) total -= quantity * coin1;
        store[3] = (int)quantity;
        if (available_chip <= 0 || total < coin1) return store;

        return store;
    }

    /// <summary>
    /// The server confirms the local player's bet. The total and own stake of every slot in SlotBet
    /// are rewritten, and myBet becomes this round's stake for rebet and double. Then up to three
    /// chips are drawn for moneyBet on game.slotBet, and the balance is updated from HatDe.
    /// </summary>
    public void Betmoney(XOC_GameObject game)
    {
        for (int i = 0; i < game.SlotBet.Length; i++)
        {
            switch (game.SlotBet[i].slotID)
            {
                case "EVEN":
                    betTotalChan.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].totalBet));
                    tienTrongvanChan = long.Parse(game.SlotBet[i].myBet);
                    myBetChan.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].myBet));
                    break;

                case "ODD":
                    betTotalLe.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].totalBet));
                    tienTrongvanLe = long.Parse(game.SlotBet[i].myBet);
                    myBetLe.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].myBet));
                    break;

                case "4-0":
                    betTotal40.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].totalBet));
                    tienTrongvan40 = long.Parse(game.SlotBet[i].myBet);
                    myBet40.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].myBet));
                    break;

                case "0-4":
                    betTotal04.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].totalBet));
                    tienTrongvan04 = long.Parse(game.SlotBet[i].myBet);
                    myBet04.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].myBet));
                    break;

                case "1-3":
                    betTotal13.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].totalBet));
                    tienTrongvan13 = long.Parse(game.SlotBet[i].myBet);
                    myBet13.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].myBet));
                    break;

                case "3-1":
                    betTotal31.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].totalBet));
                    tienTrongvan31 = long.Parse(game.SlotBet[i].myBet);
                    myBet31.text = Settings.FormatMoney(long.Parse(game.SlotBet[i].myBet));
                    break;
            }
        }

        // bool.Parse accepts "true" or "false" in any letter case and throws on anything else.
        isBet = bool.Parse(game.checkBet);

        int[] quy = CountingChip(long.Parse(game.moneyBet));
        // Each denomination starts from its own chip button: lstChip[3] for chip3 down to
        // lstChip[0] for chip0, so lstChip needs at least four entries.
        for (int _i = 0; _i < quy[0]; _i++)
        {
            GameObject clone = Instantiate(prfChip, Vector3.zero, Quaternion.identity) as GameObject;
            clone.GetComponent<UISprite>().spriteName = "chip3";
            clone.transform.parent = lstChip[3].transform;
            clone.transform.localPosition = Vector3.zero;
            clone.GetComponent<ChipInfo>().userId = UserInfo.userId;
            MoveChip(clone, game.slotBet);
        }
        for (int _i = 0; _i < quy[1]; _i++)
        {
            GameObject clone = Instantiate(prfChip, Vector3.zero, Quaternion.identity) as GameObject;
            clone.GetComponent<UISprite>().spriteName = "chip2";
            clone.transform.parent = lstChip[2].transform;
            clone.transform.localPosition = Vector3.zero;
            clone.GetComponent<ChipInfo>().userId = UserInfo.userId;
            MoveChip(clone, game.slotBet);
        }
        for (int _i = 0; _i < quy[2]; _i++)
        {
            GameObject clone = Instantiate(prfChip, Vector3.zero, Quaternion.identity) as GameObject;
            clone.GetComponent<UISprite>().spriteName = "chip1";
            clone.transform.parent = lstChip[1].transform;
            clone.transform.localPosition = Vector3.zero;
            clone.GetComponent<ChipInfo>().userId = UserInfo.userId;
            MoveChip(clone, game.slotBet);
        }
        for (int _i = 0; _i < quy[3]; _i++)
        {
            GameObject clone = Instantiate(prfChip, Vector3.zero, Quaternion.identity) as GameObject;
            clone.GetComponent<UISprite>().spriteName = "chip0";
            clone.transform.parent = lstChip[0].transform;
            clone.transform.localPosition = Vector3.zero;
            clone.GetComponent<ChipInfo>().userId = UserInfo.userId;
            MoveChip(clone, game.slotBet);
        }

        lblMoneyMe.text = Settings.FormatMoney(long.Parse(game.HatDe)) + " Xu";
        UserInfo.chipsAmount = long.Parse(game.HatDe);
        UpdateMyMoney();
    }

    // reset bet
    public void ResetBet(XOC_GameObject game)
    {
        // The server confirms the local player's reset. The balance is restored, all six own
        // stakes are zeroed and only the player's chips fly back to trfThuChip.
        UserInfo.chipsAmount = long.Parse(game.HatDe);
        UpdateMyMoney();
        lblMoneyMe.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
        SetGameObjectStatus(btnLeft, false);
        SetGameObjectStatus(btnRight, false);
        //thu chip
        tienTrongvanLe = 0;
        tienTrongvanChan = 0;
        tienTrongvan40 = 0;
        tienTrongvan04 = 0;
        tienTrongvan13 = 0;
        tienTrongvan31 = 0;
        for (int i = 0; i < lstEvenChip.Count; i++)
        {
            ResetBetChip(lstEvenChip[i]);
        }
        for (int i = 0; i < lst31Chip.Count; i++)
        {
            ResetBetChip(lst31Chip[i]);
        }
        for (int i = 0; i < lstOddChip.Count; i++)
        {
            ResetBetChip(lstOddChip[i]);
        }
        for (int i = 0; i < lst40Chip.Count; i++)
        {
            ResetBetChip(lst40Chip[i]);
        }
        for (int i = 0; i < lst04Chip.Count; i++)
        {
            ResetBetChip(lst04Chip[i]);
        }
        for (int i = 0; i < lst13Chip.Count; i++)
        {
            ResetBetChip(lst13Chip[i]);
        }
        // Only slots listed in SlotRePay get a new total and an own-bet label of "0"; labels of
        // unlisted slots keep their text even though their stakes were zeroed above.
        for (int i = 0; i < game.SlotRePay.Length; i++)
        {
            PlaySound.Instance.PlaySoundThuchip();
            switch (game.SlotRePay[i].slotID)
            {
                case "EVEN":
                    betTotalChan.text = Settings.FormatMoney(long.Parse(game.SlotRePay[i].totalBet));
                    myBetChan.text = "0";
                    break;

                case "ODD":
                    betTotalLe.text = Settings.FormatMoney(long.Parse(game.SlotRePay[i].totalBet));
                    myBetLe.text = "0";
                    break;

                case "4-0":
                    betTotal40.text = Settings.FormatMoney(long.Parse(game.SlotRePay[i].totalBet));
                    myBet40.text = "0";
                    break;

                case "0-4":
                    betTotal04.text = Settings.FormatMoney(long.Parse(game.SlotRePay[i].totalBet));
                    myBet04.text = "0";
                    break;

                case "1-3":
                    betTotal13.text = Settings.FormatMoney(long.Parse(game.SlotRePay[i].totalBet));
                    myBet13.text = "0";
                    break;

                case "3-1":
                    betTotal31.text = Settings.FormatMoney(long.Parse(game.SlotRePay[i].totalBet));
                    myBet31.text = "0";
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the chip back only when the local player owns it. It is zeroed on its slot, then
    /// reparented to trfThuChip, so the local tween runs from the slot to the player's collection
    /// point and HuyChip hides it there.
    /// </summary>
    private void ResetBetChip(GameObject go)
    {
        if (go.GetComponent<ChipInfo>().userId == UserInfo.userId)
        {
            go.transform.parent = go.GetComponent<ChipInfo>().trfChip;

            iTween.MoveTo(go, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.5f, "oncomplete", "HuyChip", "oncompletetarget", gameObject, "oncompleteparams", go));
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.parent = trfThuChip;
        }
    }

    /// <summary>
    /// FlyExp
    /// </summary>
    public void ExpFly(XOC_GameObject game)
    {
        // Starts the delayed experience label for the result message.
        StartCoroutine(DestroyExp(game));
    }

    /// <summary>
    /// Waits 7 s, then shows the experience change. The "+" prefix is added only when the parsed
    /// value is positive, so "-5" and "0" are shown as sent. The label tweens to lblExpMove over 2
    /// s, and after 2.5 s it is hidden and put back at local zero for the next use.
    /// </summary>
    private IEnumerator DestroyExp(XOC_GameObject game)
    {
        yield return new WaitForSeconds(7f);
        lblExp.SetActive(true);
        if (int.Parse(game.user_Exp) > 0)
        {
            lblExp.GetComponent<UILabel>().text = "+" + game.user_Exp + " EXP";
        }
        else
            lblExp.GetComponent<UILabel>().text = game.user_Exp + " EXP";
        if (lblExp != null)
        {
            iTween.MoveTo(lblExp, iTween.Hash("position", (lblExpMove).localPosition, "islocal", true, "time", 2f));
        }
        lblExp.transform.localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(2.5f);
        lblExp.SetActive(false);
        lblExp.transform.localPosition = new Vector3(0, 0, 0);
    }

    #endregion Game Event

    #region
    //cửa sổ nạp xu
    public void Napxu_Click()
    {
        // Opens the top-up panel with the state NAPTIEN, requests the card types and slides the
        // panel in. isBack false makes MovePanel play the tween forward.
        panelNapXu.SetActive(true);
        isBack = false;
        titleLabel.text = "NẠP XU";
        InGameNavigation.CurrentGameState = GameState.NAPTIEN;
        btnLichsu.SetActive(true);
        //lấy danh sách card
        ACCPackageSender.GetNaptienType();
        isMucthe = true;
        MovePanel();
    }

    #region chụp ảnh
    /// <summary>
    /// Hands a tel: URI built from the configured hotline to the platform, which opens the dialer
    /// where one exists.
    /// </summary>
    public void CallHotline()
    {
        Application.OpenURL("tel:" + Settings.configVersion.hotline);
    }

    /// <summary>
    /// Takes a screenshot only when the saved setting allows it; otherwise a two-second notice is
    /// shown.
    /// </summary>
    public void CameraClick()
    {
        if (SaveDataInfo.EnableTakeScreenShot)
        {
            StartCoroutine(TakeScreenShot());
        }
        else
        {
            StartCoroutine(XOC_NetworkHandler.Instance.MoveNotify("Bạn đã tắt chức năng chụp ảnh", 2f));
        }
    }

    /// <summary>
    /// The half-second wait runs before the capture. The file name uses day of month and time, so a
    /// capture at 14:03:09 on the 5th becomes 05_14-03-09.png, and the notice shows it under
    /// persistentDataPath for 3 s.
    /// </summary>
    IEnumerator TakeScreenShot()
    {
        yield return new WaitForSeconds(0.5f);
        string fileName = System.DateTime.Now.ToString("dd_HH-mm-ss") + ".png";
        Application.CaptureScreenshot(fileName);

        StartCoroutine(XOC_NetworkHandler.Instance.MoveNotify(Application.persistentDataPath + "/" + fileName, 3f));
    }
    #endregion
    #endregion

    #region //START
    //click btn list top dealer
    public void btnGetOverDealer_Click()
    {
        // Requests the over-dealer list; GetListOverDealer fills the panel from the reply.
        PackageSender.XOCPackageData.SendPackage_GetOverMoneyDealer(Settings.currentDeskId);
    }
    //click btn lấy danh sách user đứng xem
    public void btnGetListUserView_Click()
    {
        // Requests the list of standing viewers; GetListView fills the grid from the reply.
        PackageSender.XOCPackageData.SendPackage_DsNguoiDungXem(Settings.currentDeskId);
    }

    /// <summary>
    /// Hides the over-dealer panel by alpha, returns to GAMEPLAY and destroys the rows so the next
    /// open starts empty.
    /// </summary>
    public void CloseOverDealerPanel()
    {
        InGameNavigation.CurrentGameState = GameState.GAMEPLAY;
        panelListOverDealer.alpha = 0;
        UnityUtils.DestroyAllChildren(overDealerContainer.gameObject);
    }

    /// <summary>
    /// Hides the viewer panel, returns to GAMEPLAY and destroys its items so a reopened list does
    /// not stack on old ones.
    /// </summary>
    public void CloseListViewPanel()
    {
        panelListUserStand.alpha = 0;
        InGameNavigation.CurrentGameState = GameState.GAMEPLAY;
        UnityUtils.DestroyAllChildren(gridListStand);
    }

    public void OpenListViewPanel()
    {
        panelListUserStand.alpha = 1;
        InGameNavigation.CurrentGameState = GameState.LISTVIEW;
    }

    // list user xem
    public void GetListView(ServerObject game)
    {
        // Builds a three-column grid of viewer cards: column i % 3 moves 160 right and row i / 3
        // moves 140 down. Card 4 therefore sits at (-160 + 160, 80 - 140) = (0, -60). The title
        // shows viewCount only when it is above zero.
        OpenListViewPanel();

        Vector3 startPos = new Vector3(-160, 80, 0);
        float xOffset = 160f;
        float yOffset = -140f;

        if (game.viewCount > 0)
        {
            lblView.text = "Danh sách người đứng xem (" + game.viewCount.ToString() + ")";
        }
        else
            lblView.text = "Danh sách người đứng xem";
        for (int i = 0; i < game.Players.Length; i++)
        {
            GameObject go = (GameObject)Instantiate(prfUserView, Vector3.zero, Quaternion.identity);
            go.transform.parent = gridListStand.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = startPos + new Vector3(i % 3 * xOffset, (i / 3) * yOffset, 0);
            XOC_PlayerScript item = go.GetComponent<XOC_PlayerScript>();
            if (item != null)
            {
                item.goName.GetComponent<UILabel>().text = game.Players[i].UserId;
                item.goChip.GetComponent<UILabel>().text = Settings.FormatMoney(long.Parse(game.Players[i].HatDe));
                ShowAvatar(go, game.Players[i].AvatarUrl);
            }
        }
    }

    private void ShowAvatar(GameObject go, string avata)
    {
        UITexture texture = go.GetComponent<XOC_PlayerScript>().goAvatar.GetComponent<UITexture>();
        if (texture != null)
        {
            if (!String.IsNullOrEmpty(avata) && avata.ToLower() != "none")
            {
                if (avata.Contains("http://") || avata.Contains("https://"))
                {
                    StartCoroutine(XOC_NetworkHandler.Instance.StartDownload(avata, texture));
                }
                else
                {
                    texture.mainTexture = Resources.Load("avata") as Texture2D;
                }
            }
            else
            {
                texture.mainTexture = Resources.Load("avata") as Texture2D;
            }
        }
    }

    #endregion //END

    #region //HISTORY

    //click btn lịch sử
    public void History_Click()
    {
        // Only a non-dealer can ask for history; the request asks for 10 entries, and ShowHistory
        // draws the reply.
        if (!isDealer)
        {
            PackageSender.XOCPackageData.SendGetHistory(10);
        }
    }

    /// <summary>
    /// Rebuilds the history panel from scratch, one row per entry spaced by yLsOffSet. The old rows
    /// are destroyed first, so repeated opens do not stack.
    /// </summary>
    public void ShowHistory(List<XOC_GameObject> lstHis)
    {
        panelLichsu.alpha = 1;
        UnityUtils.DestroyAllChildren(lichsuParent);
        for (int i = 0; i < lstHis.Count; i++)
        {
            GameObject go = (GameObject)Instantiate(lichsuPrf, Vector3.zero, Quaternion.identity);
            LichsuScript his = go.GetComponent<LichsuScript>();
            his.stt.text = (i + 1).ToString();
            his.time.text = lstHis[i].time;
            his.totalMoney.text = lstHis[i].lsMoney;
            UISprite ve = his.ve;
            // A single EVEN win draws the result icon with "2" in black. Paired win slots choose
            // "4" or "0" for EVEN with 0-4 or 4-0, and "1" or "3" in white for ODD with 1-3 or
            // 3-1.
            if (lstHis[i].winslots.Count == 1)
            {
                if (lstHis[i].winslots[0] == "EVEN")
                {
                    ve.spriteName = "kqtrang";
                    ve.width = 38;
                    ve.height = 38;
                    ve.GetComponentInChildren<UILabel>().text = "2";
                    ve.GetComponentInChildren<UILabel>().color = Color.black;
                }
            }
            else
            {
                for (int j = 0; j < lstHis[i].winslots.Count; j++)
                {
                    if (lstHis[i].winslots[j] == "EVEN" && lstHis[i].winslots[j + 1] == "0-4")
                    {
                        ve.spriteName = "kqtrang";
                        ve.width = 38;
                        ve.height = 38;
                        ve.GetComponentInChildren<UILabel>().text = "4";
                        ve.GetComponentInChildren<UILabel>().color = Color.black;
                    }
                    else if (lstHis[i].winslots[j] == "EVEN" && lstHis[i].winslots[j + 1] == "4-0")
                    {
                        ve.spriteName = "kqtrang";
                        ve.width = 38;
                        ve.height = 38;
                        ve.GetComponentInChildren<UILabel>().text = "0";
                        ve.GetComponentInChildren<UILabel>().color = Color.black;
                    }
                    else if (lstHis[i].winslots[j] == "ODD" && lstHis[i].winslots[j + 1] == "1-3")
                    {
                        ve.spriteName = "icon_numbermail";
                        ve.GetComponentInChildren<UILabel>().text = "1";
                        ve.GetComponentInChildren<UILabel>().color = Color.white;
                    }

                    if (lstHis[i].winslots[j] == "ODD" && lstHis[i].winslots[j + 1] == "3-1")
                    {
                        ve.spriteName = "icon_numbermail";
                        ve.GetComponentInChildren<UILabel>().text = "3";
                        ve.GetComponentInChildren<UILabel>().color = Color.white;
                    }
                }
            }
            // The six amount labels map in the order ODD, 1-3, 3-1, 0-4, EVEN, 4-0, and each shows
            // "0" when its value is null.
            if (lstHis[i].mOdd != null)
                his.lbcuoc1.GetComponentInChildren<UILabel>().text = lstHis[i].mOdd;
            else
                his.lbcuoc1.GetComponentInChildren<UILabel>().text = "0";
            if (lstHis[i].m13 != null)
                his.lbcuoc2.GetComponentInChildren<UILabel>().text = lstHis[i].m13;
            else
                his.lbcuoc2.GetComponentInChildren<UILabel>().text = "0";

            if (lstHis[i].m31 != null)
                his.lbcuoc3.GetComponentInChildren<UILabel>().text = lstHis[i].m31;
            else
                his.lbcuoc3.GetComponentInChildren<UILabel>().text = "0";

            if (lstHis[i].m04 != null)
                his.lbcuoc4.GetComponentInChildren<UILabel>().text = lstHis[i].m04;
            else
                his.lbcuoc4.GetComponentInChildren<UILabel>().text = "0";

            if (lstHis[i].mEven != null)
                his.lbcuoc5.GetComponentInChildren<UILabel>().text = lstHis[i].mEven;
            else
                his.lbcuoc5.GetComponentInChildren<UILabel>().text = "0";
            if (lstHis[i].m40 != null)
                his.lbcuoc6.GetComponentInChildren<UILabel>().text = lstHis[i].m40;
            else
                his.lbcuoc6.GetComponentInChildren<UILabel>().text = "0";

            go.transform.parent = lichsuParent.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = startLichsuPosition + new Vector3(0f, i * yLsOffSet, 0f);
        }
    }

    public void ShowResults(XOC_GameObject game)
    {
        // While the player is leaving, the result is not shown; the flag is cleared and the menu
        // script performs the exit.
        if (isGoingOut)
        {
            isGoingOut = false;
            XOC_MenuScript.Instance.ProcessGoOut();
        }
        else
        {

            KetquaScripts.Instance.time.text = game.time;
            // An empty readable total becomes "0 Xu". Both result icons, the top one and the main
            // one, then follow the same win-slot rules as ShowHistory.
            if (game.readable_total_money != string.Empty)
            {
                KetquaScripts.Instance.totalMoney.text = game.readable_total_money;
            }
            else
            {
                KetquaScripts.Instance.totalMoney.text = "0 Xu";
            }

            UISprite ve = KetquaScripts.Instance.ve;
            UISprite veTop = KetquaScripts.Instance.veTop;
            if (game.winslots.Count == 1)
            {
                if (game.winslots[0] == "EVEN")
                {
                    KetquaScripts.Instance.ve.spriteName = "kqtrang";
                    veTop.spriteName = "kqtrang";
                    ve.GetComponentInChildren<UILabel>().text = "2";
                    veTop.GetComponentInChildren<UILabel>().text = "2";
                    ve.GetComponentInChildren<UILabel>().color = Color.black;
                    veTop.GetComponentInChildren<UILabel>().color = Color.black;
                    KetquaScripts.Instance.lblKetqua.text = "KẾT QUẢ VÁN CHƠI: CHẴN";
                }
            }
            else
            {
                for (int i = 0; i < game.winslots.Count; i++)
                {
                    if (game.winslots[i] == "EVEN" && game.winslots[i + 1] == "0-4")
                    {
                        ve.spriteName = "kqtrang";
                        veTop.spriteName = "kqtrang";
                        ve.GetComponentInChildren<UILabel>().text = "4";
                        veTop.GetComponentInChildren<UILabel>().text = "4";
                        ve.GetComponentInChildren<UILabel>().color = Color.black;
                        veTop.GetComponentInChildren<UILabel>().color = Color.black;
                        KetquaScripts.Instance.lblKetqua.text = "KẾT QUẢ VÁN CHƠI: CHẴN";
                    }
                    else if (game.winslots[i] == "EVEN" && game.winslots[i + 1] == "4-0")
                    {
                        ve.spriteName = "kqtrang";
                        veTop.spriteName = "kqtrang";
                        ve.GetComponentInChildren<UILabel>().text = "0";
                        veTop.GetComponentInChildren<UILabel>().text = "0";
                        ve.GetComponentInChildren<UILabel>().color = Color.black;
                        veTop.GetComponentInChildren<UILabel>().color = Color.black;
                        KetquaScripts.Instance.lblKetqua.text = "KẾT QUẢ VÁN CHƠI: CHẴN";
                    }
                    else if (game.winslots[i] == "ODD" && game.winslots[i + 1] == "1-3")
                    {
                        ve.spriteName = "icon_numbermail";
                        veTop.spriteName = "icon_numbermail";
                        ve.GetComponentInChildren<UILabel>().text = "1";
                        veTop.GetComponentInChildren<UILabel>().text = "1";
                        ve.GetComponentInChildren<UILabel>().color = Color.white;
                        veTop.GetComponentInChildren<UILabel>().color = Color.white;
                        KetquaScripts.Instance.lblKetqua.text = "KẾT QUẢ VÁN CHƠI: LẺ";
                    }

                    if (game.winslots[i] == "ODD" && game.winslots[i + 1] == "3-1")
                    {
                        ve.spriteName = "icon_numbermail";
                        veTop.spriteName = "icon_numbermail";
                        ve.GetComponentInChildren<UILabel>().text = "3";
                        veTop.GetComponentInChildren<UILabel>().text = "3";
                        ve.GetComponentInChildren<UILabel>().color = Color.white;
                        veTop.GetComponentInChildren<UILabel>().color = Color.white;
                        KetquaScripts.Instance.lblKetqua.text = "KẾT QUẢ VÁN CHƠI: LẺ";
                    }
                }
            }

            if (game.mOdd != null)
                KetquaScripts.Instance.lbcuoc1.GetComponentInChildren<UILabel>().text = game.mOdd;
            else
                KetquaScripts.Instance.lbcuoc1.GetComponentInChildren<UILabel>().text = "0";
            if (game.m13 != null)
                KetquaScripts.Instance.lbcuoc2.GetComponentInChildren<UILabel>().text = game.m13;
            else
                KetquaScripts.Instance.lbcuoc2.GetComponentInChildren<UILabel>().text = "0";

            if (game.m31 != null)
                KetquaScripts.Instance.lbcuoc3.GetComponentInChildren<UILabel>().text = game.m31;
            else
                KetquaScripts.Instance.lbcuoc3.GetComponentInChildren<UILabel>().text = "0";

            if (game.m04 != null)
                KetquaScripts.Instance.lbcuoc4.GetComponentInChildren<UILabel>().text = game.m04;
            else
                KetquaScripts.Instance.lbcuoc4.GetComponentInChildren<UILabel>().text = "0";

            if (game.mEven != null)
                KetquaScripts.Instance.lbcuoc5.GetComponentInChildren<UILabel>().text = game.mEven;
            else
                KetquaScripts.Instance.lbcuoc5.GetComponentInChildren<UILabel>().text = "0";
            if (game.m40 != null)
                KetquaScripts.Instance.lbcuoc6.GetComponentInChildren<UILabel>().text = game.m40;
            else
                KetquaScripts.Instance.lbcuoc6.GetComponentInChildren<UILabel>().text = "0";

            // The popup opens only when Settings.IsAnketqua is false; the labels are filled either
            // way.
            if (!Settings.IsAnketqua)
                KetquaScripts.Instance.OpenPopupKq();
        }
    }

    public void CloseLS_Click()
    {
        panelLichsu.alpha = 0;
        UnityUtils.DestroyAllChildren(lichsuParent);
    }

    #endregion //HISTORY

    //thông tin user

    #region //PROFILE

    //click btn đóng profile
    public void btnExitProfile_Click()
    {
        // Closes the profile and destroys its generated asset and level children. The state then
        // returns to GAMEPLAY or LISTVIEW depending on isGamePlay.
        isProfile = false;
        panelProfile.GetComponent<UIPanel>().alpha = 0;
        UnityUtils.DestroyAllChildren(panelAsset.gameObject);
        UnityUtils.DestroyAllChildren(ProfileScripts.Instance.parentLevel);
        if (isGamePlay)
        {
            InGameNavigation.CurrentGameState = GameState.GAMEPLAY;
        }
        else
        {
            InGameNavigation.CurrentGameState = GameState.LISTVIEW;
        }
    }

    #endregion //PROFILE

    public void MovePanel()
    {
        // The loading indicator turned on here is turned off again in ClearDataAfterMove. isBack
        // picks the tween direction, and the three item containers are emptied so the next panel
        // starts clean.
        XOC_NetworkHandler.Instance.ShowLoading(true);
        if (isBack)
        {
            gameMove.GetComponent<TweenPosition>().PlayReverse();
        }
        else
        {
            gameMove.GetComponent<TweenPosition>().PlayForward();
        }

        //clear du lieu
        if (XOC_NetworkHandler.Instance.parentItemLsNapthe.transform.childCount > 0)
        {
            UnityUtils.DestroyAllChildren(XOC_NetworkHandler.Instance.parentItemLsNapthe);
        }
        if (XOC_NetworkHandler.Instance.parentItemTangqua.transform.childCount > 0)
        {
            UnityUtils.DestroyAllChildren(XOC_NetworkHandler.Instance.parentItemTangqua);
        }
        if (XOC_NetworkHandler.Instance.parentThongBao.transform.childCount > 0)
        {
            UnityUtils.DestroyAllChildren(XOC_NetworkHandler.Instance.parentThongBao);
        }
    }

    public void btnBack_Click()
    {
        // Back navigation depends on the current state. Top-up, gift and notice screens slide out
        // by calling MovePanel with isBack set, and ClearDataAfterMove then finishes the close.
        if (InGameNavigation.CurrentGameState == GameState.NAPTIEN || InGameNavigation.CurrentGameState == GameState.TANGQUA || InGameNavigation.CurrentGameState == GameState.THONGBAO)
        {
            isBack = true;
            MovePanel();
        }
        else if (InGameNavigation.CurrentGameState == GameState.THONGBAODETAIL)
        {
            // From a notice detail, the list view is restored and the detail text is cleared,
            // returning to THONGBAO.
            ThongbaoScript.Instance.panelThongbaoContent.SetActive(true);
            ThongbaoScript.Instance.panelThongbaoContentDetail.SetActive(false);
            ThongbaoScript.Instance.scrollThongbao.alpha = 1;
            ThongbaoScript.Instance.content.text = string.Empty;
            ThongbaoScript.Instance.content.gameObject.SetActive(false);
            titleLabel.text = "THÔNG BÁO";
            InGameNavigation.CurrentGameState = GameState.THONGBAO;
        }
        else if (InGameNavigation.CurrentGameState == GameState.THONGBAO)
        {
            ThongbaoScript.Instance.panelThongbao.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
            ThongbaoScript.Instance.panelHopthu.GetComponent<UIButton>().normalSprite = "bg_hide_hide";
        }
        else if (InGameNavigation.CurrentGameState == GameState.NAPTIEN1)
        {
            // From the card form, the card code and serial inputs are cleared and the tier list is
            // shown again.
            NaptheScript.Instance.iMathe.value = string.Empty;
            NaptheScript.Instance.iSeri.value = string.Empty;
            NaptheScript.Instance.panelMucthe.SetActive(true);
            NaptheScript.Instance.panelFormNapthe.SetActive(false);
            InGameNavigation.CurrentGameState = GameState.NAPTIEN;
            isMucthe = true;
        }
        else if (InGameNavigation.CurrentGameState == GameState.LSNAPTIEN)
        {
            titleLabel.text = "NẠP XU";
            NaptheScript.Instance.panelLichsuNapthe.SetActive(false);
            btnLichsu.SetActive(true);
            // From top-up history, isMucthe decides whether the tier list (NAPTIEN) or the card
            // form (NAPTIEN1) is restored.
            if (isMucthe)
            {
                InGameNavigation.CurrentGameState = GameState.NAPTIEN;
                NaptheScript.Instance.panelMucthe.SetActive(true);
                NaptheScript.Instance.panelFormNapthe.SetActive(false);
            }
            else
            {
                InGameNavigation.CurrentGameState = GameState.NAPTIEN1;
                NaptheScript.Instance.panelMucthe.SetActive(false);
                NaptheScript.Instance.panelFormNapthe.SetActive(true);
            }
            if (XOC_NetworkHandler.Instance.parentItemLsNapthe.transform.childCount > 0)
            {
                UnityUtils.DestroyAllChildren(XOC_NetworkHandler.Instance.parentItemLsNapthe);
            }
        }
    }

    public void ClearDataAfterMove()
    {
        // After a backward slide, the current state decides what to close. NAPTIEN returns to
        // GAMEPLAY, and TANGQUA or THONGBAO return to PROFILE with the profile panels visible
        // again. The network handler's top-up and gift lists are replaced with empty ones. Either
        // way the loading indicator is turned off.
        if (isBack)
        {
            if (InGameNavigation.CurrentGameState == GameState.NAPTIEN)
            {
                panelNapXu.SetActive(false);
                InGameNavigation.CurrentGameState = GameState.GAMEPLAY;
            }
            else if (InGameNavigation.CurrentGameState == GameState.TANGQUA)
            {
                if (isProfile)
                {
                    panelProfile.GetComponent<UIPanel>().alpha = 1;
                }
                panelQuatang.SetActive(false);
                panelAsset.alpha = 1;
                InGameNavigation.CurrentGameState = GameState.PROFILE;
            }
            else if (InGameNavigation.CurrentGameState == GameState.THONGBAO)
            {
                panelThongbao.SetActive(false);
                panelProfile.GetComponent<UIPanel>().alpha = 1;
                panelAsset.alpha = 1;
                InGameNavigation.CurrentGameState = GameState.PROFILE;
            }

            XOC_NetworkHandler.Instance.lstGoNaptien = new List<GameObject>();
            XOC_NetworkHandler.Instance.lstCateGift = new List<GameObject>();
            XOC_NetworkHandler.Instance.ShowLoading(false);
        }
        else
        {
            XOC_NetworkHandler.Instance.ShowLoading(false);
        }
    }

    public void HisNapxu()
    {
        // Sends the top-up history request, shows only the history panel and hides the history
        // button, setting the state LSNAPTIEN.
        PRXPackageSender.SendPackage_GetLSNapthe(lsNapxu);
        titleLabel.text = "LỊCH SỬ GIAO DỊCH CỦA BẠN";
        btnLichsu.SetActive(false);
        NaptheScript.Instance.panelMucthe.SetActive(false);
        NaptheScript.Instance.panelFormNapthe.SetActive(false);
        NaptheScript.Instance.panelLichsuNapthe.SetActive(true);
        InGameNavigation.CurrentGameState = GameState.LSNAPTIEN;
    }


    #region //TANGQUA

    public void ClosePopup_Click()
    {
        // Closes the gift dialog and returns the state to TANGQUA.
        XOC_NetworkHandler.Instance.giftDialog.SetActive(false);
        InGameNavigation.CurrentGameState = GameState.TANGQUA;
    }

    public void UserEvent_Gift(XOC_GameObject gift)
    {
        // One gift object is made per recipient at the sender's seat, or at StandPos when the
        // sender has no seat. A seated sender's money label is updated from HatDe. A recipient
        // without a seat gets no animation, and the object is destroyed at once.
        for (int i = 0; i < gift.lstTouser.Count; i++)
        {
            GameObject go = Instantiate(giftPrf, Vector3.zero, Quaternion.identity) as GameObject;
            int NguoiTang = GetSlotIndex(gift.fromUser);
            go.transform.parent = NguoiTang >= 0 ? Slots[NguoiTang].transform : StandPos;
            if (NguoiTang >= 0)
                Slots[NguoiTang].playerInfo.goChip.GetComponent<UILabel>().text = Settings.FormatMoney(long.Parse(gift.HatDe));
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = Vector3.zero;

            string urlGift = gift.urlGift;
            int NguoiNhan = GetSlotIndex(gift.lstTouser[i]);
            if (NguoiNhan >= 0)
            {
                StartCoroutine(SendGift(go, urlGift, Slots[NguoiNhan].playerInfo.goGif));
            }
            else
                Destroy(go);
        }
    }

    IEnumerator SendGift(GameObject go, string urlGift, UITexture gif)
    {
        // show avatar
        UITexture texture = go.GetComponent<UITexture>();
        if (texture != null)
        {
            if (!String.IsNullOrEmpty(urlGift) && urlGift.ToLower() != "none")
            {
                if (urlGift.Contains("http://") || urlGift.Contains("https://"))
                {
                    WWW www;
                    if (urlGift.Contains("link:///"))
                    {
                        www = new WWW(urlGift.Substring(8));
                    }
                    else
                    {
                        www = new WWW(urlGift);
                    }

                    yield return www;
                    texture.mainTexture = www.texture;
                }
                else
                {
                    texture.mainTexture = Resources.Load("gif") as Texture2D;
                }
            }
            else
            {
                texture.mainTexture = Resources.Load("gif") as Texture2D;
            }
        }

        // The object is placed at the recipient's gift texture. After 1.1 s its texture is copied
        // onto that slot's texture and the object is destroyed.
        iTween.MoveTo(go, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 1f));
        go.transform.parent = gif.transform;
        go.transform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(1.1f);
        gif.mainTexture = texture.mainTexture;
        Destroy(go);
    }

    #endregion //TANGQUA

    #region //THONGBAO
    public void MailProfile_Click()
    {
        // Opens notices only when the profile on screen is the local player's. It hides the
        // profile panels, shows the notice list, requests the notices and slides the panel
        // forward.
        if (ProfileScripts.Instance.user != null && ProfileScripts.Instance.user == UserInfo.userId)
        {
            panelProfile.GetComponent<UIPanel>().alpha = 0;
            panelAsset.alpha = 0;
            panelThongbao.SetActive(true);
            titleLabel.text = "THÔNG BÁO";
            isBack = false;
            btnLichsu.SetActive(false);
            ThongbaoScript.Instance.panelThongbaoContent.SetActive(true);
            ThongbaoScript.Instance.panelThongbaoContentDetail.SetActive(false);
            PRXPackageSender.SendPackage_GetThongbao(thongbao);
            ThongbaoScript.Instance.panelThongbao.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
            ThongbaoScript.Instance.panelHopthu.GetComponent<UIButton>().normalSprite = "bg_hide_hide";
            MovePanel();
            InGameNavigation.CurrentGameState = GameState.THONGBAO;
        }
    }
    #endregion

    public void GetListOverDealer(ServerObject game)
    {
        // Fills the over-dealer list from the reply, destroying old rows first. An empty reply
        // shows lblOver instead of rows.
        InGameNavigation.CurrentGameState = GameState.LISTOVER;
        panelListOverDealer.alpha = 1;
        UnityUtils.DestroyAllChildren(overDealerContainer.gameObject);
        if (game.Players.Length == 0)
        {
            lblOver.SetActive(true);
        }
        else
            lblOver.SetActive(false);
        for (int i = 0; i < game.Players.Length; i++)
        {
            GameObject go = (GameObject)Instantiate(itemOverDealerPrf, Vector3.zero, Quaternion.identity);
            ItemOverDealer item = go.GetComponent<ItemOverDealer>();
            item.user.text = game.Players[i].UserId;
            item.money.text = Settings.FormatMoney(long.Parse(game.Players[i].HatDe));
            string cuoc = string.Empty;
            // Slot ids are turned into display text; an id outside the six leaves the slot label
            // empty.
            if (game.Players[i].slotBet.Equals("ODD"))
            {
                cuoc = "Cửa lẻ";
            }
            else if (game.Players[i].slotBet.Equals("EVEN"))
            {
                cuoc = "Cửa chẵn";
            }
            else if (game.Players[i].slotBet.Equals("4-0"))
            {
                cuoc = "4 đỏ";
            }
            else if (game.Players[i].slotBet.Equals("0-4"))
            {
                cuoc = "4 trắng";
            }
            else if (game.Players[i].slotBet.Equals("3-1"))
            {
                cuoc = "3 đỏ 1 trắng";
            }
            else if (game.Players[i].slotBet.Equals("1-3"))
            {
                cuoc = "3 trắng 1 đỏ";
            }
            item.slot.text = cuoc;
            go.transform.parent = overDealerContainer;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = startOverDealerPos + new Vector3(0, (i * yOffOverDealer), 0);
        }
    }
}
