/*
 * Turns game-server packets into updates for one card-table scene: seats, bets, chips, countdowns,
 * history, chat, top-up screens, gifts and notices. Start subscribes OnReceived to the shared
 * network object and unsubscribes NetworkModel's own handler, so packets come here while the scene
 * lives. OnReceived only queues packets; Update drains the queue and Process looks up a handler by
 * command type in the table that CreateMapping fills in Awake. Handlers share state through the
 * static Instance, the XOC_Events, Settings and UserInfo singletons, and fields such as stopBet
 * and isShowTime. Receive_ListDesk and OnDestroy hand the subscription back to NetworkModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using EvroZa.Anet;
using EvroZa;

using GregoryAdam.Base.Security.Hashing;

using UnityEngine;

using SimpleJSON;
using LitJson;
using Game.Model.Invoker.Function;


/// <summary>
/// Scene component that owns the packet queue, the command-to-handler table and the UI prefabs and
/// layout values the handlers use to build tabs, grids and chips.
/// </summary>
public class XOC_NetworkHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    [HideInInspector]
    public static XOC_NetworkHandler Instance;
    public delegate void ProcessPacket(GPacket packet);
    /// <summary>
    /// Keys are GPacket.CommandType strings. Dictionary.Add throws on a duplicate key, so
    /// CreateMapping may run only once per instance and may list each key once; several keys can
    /// share one handler.
    /// </summary>
    public Dictionary<string, ProcessPacket> processPackets = new Dictionary<string, ProcessPacket>();
    /// <summary>
    /// Buffer between the network callback and Update: packets wait here so their handlers run
    /// inside the frame loop, in arrival order.
    /// </summary>
    Queue<GPacket> queue = new Queue<GPacket>();

    /// <summary>
    /// Table snapshot last parsed by ViewToDesk from a desk-view payload.
    /// </summary>
    public ServerObject serverObject;
    public UILabel lblInfo;

    /// <summary>
    /// Single-button dialog used for most messages; OnShowInfo_OkClick hides it.
    /// </summary>
    public GameDialog okDialog;
    /// <summary>
    /// Two-button dialog; EventUserStandUp gives it a "close|confirm" label pair and wires confirm
    /// to ProcessNaptien.
    /// </summary>
    public GameDialog ynDialog;
    public GameDialog yncDialog;

    /// <summary>
    /// Loading overlay switched by ShowLoading and hidden by most response handlers.
    /// </summary>
    public GameObject loading;
    /// <summary>
    /// Shown when seat 0 holds the fixed "cai_xocdia" user id, hidden when a real player takes seat
    /// 0.
    /// </summary>
    public GameObject dealer;

    private JsonData jsonInvite;

    /// <summary>
    /// Running vertical offset for chat history rows; starts at 0 and falls by each row's label
    /// height plus 5.
    /// </summary>
    private int chatIndex;
    private int mePos;
    /// <summary>
    /// History markers indexed by result order; ViewToDesk indexes it with every entry of
    /// serverObject.Historys, so it needs at least that many items.
    /// </summary>
    public List<GameObject> lstHistory;
    public UILabel lblHisChan;
    public UILabel lblHisLe;

    public GameObject btnDealer;
    public Transform lstDealer;
    public Transform lstObjectPrt;

    public GameObject notify;

    public GameObject chatHisPrt;
    public GameObject chatHisPrefab;
    public GameObject giftDialog;

    /// <summary>
    /// Cleared in Awake, DealerLeave and EventUserFinishGame; ViewToDesk reads it to decide whether
    /// to set the center banner and button labels for seat 0.
    /// </summary>
    bool isShowTime = false;
    /// <summary>
    /// Card types from the latest ReceiveNapTien; index 0 is the one selected by default.
    /// </summary>
    List<thecaoItem> lstThe;
    public GameObject parentThecao;
    public GameObject thecaoPrf;
    public GameObject menhgiaPrf;
    public GameObject parentMenhgia;
    List<MenhgiaItem> lstMenhgia;
    public GameObject parentItemLsNapthe;
    public GameObject lsNapthePrf;
    public GameObject parentTangqua;
    public GameObject cateGiftPrf;
    public GameObject itemTangquaPrf;
    public GameObject parentItemTangqua;
    public GameObject lvUp;

    /// <summary>
    /// Card-type tab i sits at x = -457 + (i % 8) * 183 on one row; tab 2 lands at x = -91 and tab
    /// 8 wraps back to the x of tab 0.
    /// </summary>
    Vector3 startThecaoPosition = new Vector3(-457f, 242f, 0);
    float xOffThecao = 183f;
    /// <summary>
    /// Denomination grid: five columns 220 apart, rows 220 downward. Item 7 is column 2, row 1, so
    /// it sits at (-440 + 440, 95 - 220) = (0, -125). SetItemTangqua reuses the two offsets with
    /// its own start.
    /// </summary>
    Vector3 startMucthePosition = new Vector3(-440f, 95f, 0f);
    float xThecaoOfset = 220f;
    float yThecaoOfset = -220f;
    /// <summary>
    /// Gift category tabs on one row, 150 apart: tab 3 sits at x = -470 + 450 = -20.
    /// </summary>
    Vector3 startCateGiftPosition = new Vector3(-470f, 242f, 0);
    float xOffCategift = 150f;

    [HideInInspector]
    public string loaithe = string.Empty;

    [HideInInspector]
    public List<GameObject> lstGoNaptien = new List<GameObject>();
    /// <summary>
    /// Top-up history rows go down 60 per row: row 2 sits at y = 200 - 120 = 80.
    /// </summary>
    Vector3 startLsNapthePosition = new Vector3(-500f, 200f, 0);
    float ylsItemOfset = -60f;
    [HideInInspector]
    public List<GameObject> lstCateGift = new List<GameObject>();
    Vector3 startItemdoiquaPosition = new Vector3(-440f, 120, 0);

    /// <summary>
    /// Despite its name, true means other players' bet events are applied: EventUserBetMoney drops
    /// them while it is false. HieuungStart and WaitShowTime set it; in this class only Awake
    /// clears it.
    /// </summary>
    public bool stopBet = false;

    /// <summary>
    /// Notice rows stack downward 60 apart from y = 200.
    /// </summary>
    Vector3 startThongbaoPosition = new Vector3(0f, 200f, 0);
    float yTbaoOffSet = -60f;
    public GameObject parentThongBao;




    /// <summary>
    /// Resets the shared flags, builds the dispatch table and applies the saved sound setting
    /// before Start subscribes to the network.
    /// </summary>
    void Awake()
    {
        Instance = this;
        isShowTime = false;
        stopBet = false;
        // Filling the table here means it exists before the first Update drains the queue, so
        // early packets are not dropped as unknown.
        CreateMapping();
        // AudioListener.pause mutes or resumes all audio in the scene, following the saved sound
        // preference.
        if (SaveDataInfo.EnableSound)
        {
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
        }
    }

    void Start()
    {
        // Adds this handler before removing NetworkModel's, so packets reach one of the two
        // handlers throughout the swap. OnDestroy and Receive_ListDesk undo it.
        NetworkModel.Instance.gnet.OnRecievedPacket += OnReceived;
        NetworkModel.Instance.gnet.OnRecievedPacket -= NetworkModel.Instance.OnReceivedPacket;
        // Paints the table from Settings.JsonObjectStartGame, the desk payload stored before this
        // scene was loaded.
        InitializeGame();

        Debug.Log("Billing started");
        // Billing callbacks report through okDialog; DestroyBilling in OnDestroy pairs with this
        // call.
        BillingAndroid.OnCreate(new BillingEventImpl(okDialog));
    }

    void OnDestroy()
    {
        Debug.Log("Billing stopped");
        BillingAndroid.DestroyBilling();
        // Removing before adding leaves NetworkModel with one subscription even when
        // Receive_ListDesk already added it back; a plain add would register it twice.
        NetworkModel.Instance.gnet.OnRecievedPacket -= NetworkModel.Instance.OnReceivedPacket;
        NetworkModel.Instance.gnet.OnRecievedPacket += NetworkModel.Instance.OnReceivedPacket;
        // If Receive_ListDesk already removed this handler, this removal does nothing.
        NetworkModel.Instance.gnet.OnRecievedPacket -= OnReceived;
    }

    void InitializeGame()
    {
        // A seated player, not a viewer, gets the sitting menu and seat buttons before the table
        // is painted.
        if (!Settings.IsView)
        {
            XOC_MenuScript.Instance.ChangeMenuButton(true);
            for (int i = 0; i < XOC_Events.Instance.Slots.Count; i++)
            {
                XOC_Events.Instance.Slots[i].ChangeButtonInvite();
            }
        }
        ViewToDesk(Settings.JsonObjectStartGame);
    }

    void Update()
    {
        // Drains the whole queue in one frame. If a handler throws, Update exits; that packet is
        // lost, and the rest stay queued for the next frame.
        while (queue.Count > 0)
        {
            Process(queue.Dequeue());
        }
    }

    /// <summary>
    /// Looks up the handler for the packet's CommandType; packets with no registered type are
    /// dropped without notice.
    /// </summary>
    public void Process(GPacket pcg)
    {
        String dataType = pcg.CommandType;
        if (processPackets.ContainsKey(dataType))
        {
            processPackets[dataType](pcg);
        }
    }


    /// <summary>
    /// Runs as the network object's event handler; it only queues the packet, and gnet and context
    /// are not used.
    /// </summary>
    public void OnReceived(GNet gnet, GPacket packet, object context)
    {
        queue.Enqueue(packet);
    }

    /// <summary>
    /// Builds the command-type-to-handler table. Both the "255" and "-1" variants of the login and
    /// message commands map to the same handlers, and both FENSANOR1 keys lead to Receive_ListDesk.
    /// </summary>
    public void CreateMapping()
    {
        this.processPackets.Add("1LGI255", this.EventLoginOtherDevice);
        this.processPackets.Add("1MSG255", this.PopUpMsg);
        this.processPackets.Add("1LGI-1", this.EventLoginOtherDevice);
        this.processPackets.Add("1MSG-1", this.PopUpMsg);
        this.processPackets.Add("1FENSANOR2", this.EventUserJoinToDesk);
        this.processPackets.Add("1FENSANOR7", this.EventUserStandUp);
        this.processPackets.Add("1XOC0", this.EventUserStartGame);
        this.processPackets.Add("1XOC1", this.EventUserBetMoney);
        this.processPackets.Add("1XOC3", this.EventUser_DealerDelSlot);
        this.processPackets.Add("1XOC4", this.EventUserUpdateTable);
        this.processPackets.Add("1XOC5", this.EventUserFinishGame);
        this.processPackets.Add("1XOC9", this.EventUserResetBet);
        this.processPackets.Add("1XOC10", this.ShowResults);
        this.processPackets.Add("1XOC15", this.StopBet);
        this.processPackets.Add("1XOC18", this.DealerLeave);

        this.processPackets.Add("0FENSANOR2", this.ReceiveJoinDesk);
        this.processPackets.Add("0FENSANOR6", this.ReceiveGoOut);
        this.processPackets.Add("0FENSANOR7", this.ReceiveStandUp);
        this.processPackets.Add("0XOC1", this.ReceiveBetMoney);
        this.processPackets.Add("0XOC2", this.ReceiveListStand);
        this.processPackets.Add("0XOC3", this.ReceiveDealerDelSlot);

        this.processPackets.Add("0XOC4", this.ReceiveDealer);
        this.processPackets.Add("0XOC8", this.GetOverDealer);
        this.processPackets.Add("0XOC9", this.ReceiveResetBet);
        this.processPackets.Add("0XOC11", this.ReceiveHistory);
        this.processPackets.Add("1GME0", this.EventUser_Chat);
        this.processPackets.Add("0GME0", this.ReceiveChatMessage);

        this.processPackets.Add("0ACC1", this.ReceiveNapTien);
        this.processPackets.Add("0ACC2", this.ReceiveMucthe);
        this.processPackets.Add("0ACC4", this.GetKqNapthe);
        this.processPackets.Add("0ACC6", this.GetKqNapBilling);
        this.processPackets.Add("0PRX88",this.ReceivePRX88);

    	//Tang qua
    	this.processPackets.Add("0TSA0", this.ReceiveGift);
        this.processPackets.Add("1TSA0", this.EventGift);
        this.processPackets.Add("1LVL0", this.EventUser_Exp);
        this.processPackets.Add("1LVL1", this.LevelUp);

        this.processPackets.Add("1FENSANOR1", this.Receive_ListDesk);

    	// Thongbao
    	this.processPackets.Add("0ANC100", this.GetAnnounce);

    	this.processPackets.Add("0FENSANOR1", this.Receive_ListDesk);
    }

    /// <summary>
    /// First tries the payload as an announcement list object. Only when that conversion fails with
    /// Json.Convert's "Convert Json Error" does it retry as a detail object and show it; a payload
    /// that parses as the list object shows nothing here. The loading overlay is hidden in every
    /// case.
    /// </summary>
    void GetAnnounce(GPacket pcg)
    {
        object res = Json.Convert<PackageSender.ANCObject>(pcg.Content);

        if (res is ErrorProperty)
        {
            ErrorProperty errorProp = (ErrorProperty)res;
            // Exact string match on the converter's error key and value; any other error skips the
            // detail retry.
            if (errorProp.Key == "Error" && errorProp.Value.ToString() == "Convert Json Error")
            {
                object resDetail = Json.Convert<PackageSender.ANCDetailObject>(pcg.Content);
                if (resDetail is PackageSender.ANCDetailObject)
                {
                    ShowMailDetail((PackageSender.ANCDetailObject)resDetail);
                }
                else if (resDetail is ErrorProperty)
                {
                    ErrorProperty ep = (ErrorProperty)resDetail;
                }
            }
        }
        ShowLoading(false);
    }

    /// <summary>
    /// Swaps the notice list panel for the detail panel, fills title and body, hides the scroll
    /// list by setting its alpha to 0, and sets the navigation state to the notice-detail screen.
    /// </summary>
    void ShowMailDetail(PackageSender.ANCDetailObject jsDetail)
    {
        ThongbaoScript.Instance.panelThongbaoContent.SetActive(false);
        ThongbaoScript.Instance.panelThongbaoContentDetail.SetActive(true);
        ThongbaoScript.Instance.title.text = jsDetail.data.title;
        ThongbaoScript.Instance.content.gameObject.SetActive(true);
        ThongbaoScript.Instance.content.text = jsDetail.data.content;
        ThongbaoScript.Instance.scrollThongbao.alpha = 0;
        XOC_Events.Instance.titleLabel.text = jsDetail.data.title;
        InGameNavigation.CurrentGameState = GameState.THONGBAODETAIL;
    }

    /// <summary>
    /// js[1] carries the desk id; packets for other desks are ignored. For this desk it hides the
    /// spin timer, stops non-dealers from placing chips and sets the play state to 0.
    /// </summary>
    void DealerLeave(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;

            if (js[1].Equals((JsonData)Settings.currentDeskId))
            {

                isShowTime = false;
                XOC_Events.Instance.sprSpinTime.transform.localScale = Vector3.zero;
                if (!XOC_Events.Instance.isDealer)
                {
                    XOC_Events.Instance.isDatchip = false;
                }
                XOC_Events.Instance.StatePlaying = 0;
                // isDealerOut is cleared right after StandUp is sent, so a later dealer-leave
                // packet does not send a second one.
                if (XOC_Events.Instance.isDealerOut)
                {
                    FENSANORPackageSender.StandUp();
                    XOC_Events.Instance.isDealerOut = false;
                }
            }
        }
    }

    /// <summary>
    /// Switches to viewer mode, stores the desk list for the lobby and returns the packet
    /// subscription to NetworkModel before loading the Lobby scene, so lobby packets are not queued
    /// here.
    /// </summary>
    void Receive_ListDesk(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            Settings.PlayerSitting = false;
            Settings.IsView = true;
            Settings.JsonListDesk = (JsonData)obj;
            NetworkModel.Instance.gnet.OnRecievedPacket += NetworkModel.Instance.OnReceivedPacket;
            NetworkModel.Instance.gnet.OnRecievedPacket -= OnReceived;
            Application.LoadLevel("Lobby");
        }
    }


    /// <summary>
    /// On success js[0] is the message and js[1] the new balance, which must be an integer string
    /// for long.Parse. The balance labels are refreshed and the card inputs cleared. On failure the
    /// first error property is shown.
    /// </summary>
    void GetKqNapthe(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);
        ShowLoading(false);
        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            if (js.Count > 0)
            {
                okDialog.ShowDialog(js[0].ToString(), OnShowInfo_OkClick, null, "ĐÓNG");
                UserInfo.chipsAmount = long.Parse(js[1].ToString());

                XOC_Events.Instance.UpdateMyMoney();
                XOC_Events.Instance.lblMoneyMe.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";

                NaptheScript.Instance.iMathe.value = string.Empty;
                NaptheScript.Instance.iSeri.value = string.Empty;

            }
            // Sent whenever the payload is a JsonData, even an empty one, so account info is
            // refreshed after every top-up answer.
            ACCPackageSender.GetAccInfo();
        }
        else
        {
            ErrorObject ob = (ErrorObject)obj;
            if (obj is ErrorObject)
            {
                ErrorObject error = ob;
                if (error.Property.Count > 0)
                {
                    okDialog.ShowDialog(error.Property[0].Value.ToString(), OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// Parsed with SimpleJSON rather than Json.Convert. Both msg and code must be present for the
    /// balance from data.money to be applied; otherwise the balance stays as it was, but account
    /// info is still requested.
    /// </summary>
    void GetKqNapBilling(GPacket pcg)
    {
        JSONNode obj = JSON.Parse(pcg.Content);
        ShowLoading(false);
        if (obj != null)
        {
            JSONNode jmsg = obj["msg"];
            JSONNode jcode = obj["code"];
            if (jmsg != null && jcode != null)
            {
                long money = long.Parse(obj["data"]["money"].Value);
                // The null checks on dialogs and singletons let this handler run when some of
                // those objects are not present.
                if (okDialog != null) okDialog.ShowDialog(jmsg.Value, OnShowInfo_OkClick, null, "ĐÓNG");
                UserInfo.chipsAmount = money;
                if (XOC_Events.Instance != null)
                {
                    XOC_Events.Instance.UpdateMyMoney();
                    XOC_Events.Instance.lblMoneyMe.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
                }
                if (NaptheScript.Instance != null)
                {
                    NaptheScript.Instance.iMathe.value = string.Empty;
                    NaptheScript.Instance.iSeri.value = string.Empty;
                }

            }
            ACCPackageSender.GetAccInfo();
        }
        else
        {
            // Reached when SimpleJSON returns null for the content; the player gets a fixed
            // billing-failure message.
            if (okDialog != null) okDialog.ShowDialog("Nạp Xu thông qua Google Billing gặp lỗi.", OnShowInfo_OkClick, null, "ĐÓNG");
        }
    }

    /// <summary>
    /// Rebuilds the card-type tabs from the payload, then selects the first type: it requests its
    /// denominations, stores its id, highlights its tab and titles the panel. The list must be
    /// non-empty, or the lstThe[0] accesses throw.
    /// </summary>
    void ReceiveNapTien(GPacket pcg)
    {
        ShowLoading(false);
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            lstThe = thecaoItem.GetListThecao(obj);
            // Old tabs are destroyed and the tab list cleared first, so lstGoNaptien indexes match
            // lstThe.
            UnityUtils.DestroyAllChildren(parentThecao);
            lstGoNaptien.Clear();
            for (int i = 0; i < lstThe.Count; i++)
            {
                GameObject goTab = (GameObject)Instantiate(thecaoPrf, Vector3.zero, Quaternion.identity);
                lstGoNaptien.Add(goTab);
                thecaoObject theObj = goTab.GetComponent<thecaoObject>();
                theObj.theItem = lstThe[i];
                loaithe = lstThe[i].typeName;
                if (theObj.gNew != null)
                {
                    // Only the card type with id "BIT*" shows the badge object, and only if the
                    // prefab has one.
                    if (lstThe[i].id == "BIT*")
                    {
                        theObj.gNew.SetActive(true);
                    }
                }
                theObj.UpdateInfomation();
                goTab.transform.parent = parentThecao.transform;
                goTab.transform.localScale = new Vector3(1f, 1f, 1f);
                goTab.transform.localPosition = this.startThecaoPosition + new Vector3((float)(i % 8) * this.xOffThecao, 0f, 0f);
            }
            // The denomination list comes back as "0ACC2" and is drawn by ReceiveMucthe.
            ACCPackageSender.GetMucthe(lstThe[0].id, lstThe[0].type);
            NaptheScript.Instance.idThecao = lstThe[0].id;
            lstGoNaptien[0].GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
            NaptheScript.Instance.panelMucthe.SetActive(true);
            NaptheScript.Instance.lblTitNapthe.text = lstThe[0].typeName;
        }
        else
        {
            ErrorObject ob = (ErrorObject)obj;
            if (obj is ErrorObject)
            {

                ErrorObject error = ob;
                if (error.Property.Count > 0)
                {
                    okDialog.ShowDialog(error.Property[0].Value.ToString(), OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// Accepts two formats. A JsonData payload is read by MenhgiaItem.GetListThecao. Anything else
    /// is reparsed with SimpleJSON and read as a billing list. Both fill the same five-column grid.
    /// </summary>
    void ReceiveMucthe(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            lstMenhgia = MenhgiaItem.GetListThecao(obj);
            UnityUtils.DestroyAllChildren(parentMenhgia);
            for (int i = 0; i < lstMenhgia.Count; i++)
            {
                GameObject goTab = (GameObject)Instantiate(menhgiaPrf, Vector3.zero, Quaternion.identity);
                menhgiaObject theObj = goTab.GetComponent<menhgiaObject>();
                theObj.menhgiaItem = lstMenhgia[i];
                theObj.UpdateInfomation();
                goTab.transform.parent = parentMenhgia.transform;
                goTab.transform.localScale = new Vector3(1f, 1f, 1f);
                // Tile i goes to column i % 5 and row i / 5 (integer division); tile 5 starts row
                // 1 at (-440, 95 - 220) = (-440, -125).
                goTab.transform.localPosition = this.startMucthePosition + new Vector3((float)(i % 5) * this.xThecaoOfset, (float)(i / 5) * this.yThecaoOfset, 0f);
            }
        }
        else
        {
            // Old tiles are cleared before parsing, so a payload that yields no items leaves the
            // grid empty.
            UnityUtils.DestroyAllChildren(parentMenhgia);
            JSONNode json = JSON.Parse(pcg.Content);
            if (json != null)
            {
                lstMenhgia = MenhgiaItem.GetListBilling(json);
                for (int i = 0; i < lstMenhgia.Count; i++)
                {
                    GameObject goTab = (GameObject)Instantiate(menhgiaPrf, Vector3.zero, Quaternion.identity);
                    menhgiaObject theObj = goTab.GetComponent<menhgiaObject>();
                    theObj.menhgiaItem = lstMenhgia[i];
                    theObj.UpdateInfomation();
                    goTab.transform.parent = parentMenhgia.transform;
                    goTab.transform.localScale = new Vector3(1f, 1f, 1f);
                    goTab.transform.localPosition = this.startMucthePosition + new Vector3((float)(i % 5) * this.xThecaoOfset, (float)(i / 5) * this.yThecaoOfset, 0f);
                }
            }
            else if (obj is ErrorObject)
            {
                ErrorObject ob = (ErrorObject)obj;
                if (ob.Property.Count > 0)
                {
                    // Both lobby dialogs are hidden before the error is shown, so only one is
                    // open.
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(ob.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// This payload comes back from Json.Convert as an ErrorObject property list, not JsonData, and
    /// the level is read from it. The banner shows the level and DesLvUp hides it two seconds
    /// later.
    /// </summary>
    void LevelUp(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);
        if (obj is ErrorObject)
        {
            ErrorObject ob = (ErrorObject)obj;
            XOC_GameObject gObj = XOC_GameObject.GetGameObject_LevelUp(ob);
            lvUp.SetActive(true);
            lvUp.GetComponentInChildren<UILabel>().text = gObj.level;
            StartCoroutine(DesLvUp());
        }
    }

    /// <summary>
    /// Each call hides the banner two seconds after its own start, so an earlier timer can close a
    /// banner opened by a later level-up.
    /// </summary>
    IEnumerator DesLvUp()
    {
        yield return new WaitForSeconds(2f);
        lvUp.SetActive(false);
    }

    /// <summary>
    /// Like LevelUp, the experience payload arrives as an ErrorObject property list;
    /// XOC_Events.ExpFly animates the gain.
    /// </summary>
    void EventUser_Exp(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);
        if (obj is ErrorObject)
        {
            ErrorObject ob = (ErrorObject)obj;
            XOC_GameObject gObj = XOC_GameObject.GetGameObject_UserExp(ob);
            XOC_Events.Instance.ExpFly(gObj);
        }
    }

    /// <summary>
    /// Success passes the parsed results to XOC_Events.ShowHistory; an error shows its first
    /// property in the sliding notice.
    /// </summary>
    void ReceiveHistory(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            List<XOC_GameObject> gObjHis = XOC_GameObject.GetGameObject_History(js);
            XOC_Events.Instance.ShowHistory(gObjHis);
        }
        else if (obj is ErrorObject)
        {
            ErrorObject error = (ErrorObject)obj;
            if (obj is ErrorObject)
            {
                StartCoroutine(MoveNotify(error.Property[0].Value.ToString()));
            }
        }
    }

    /// <summary>
    /// Converts the payload to a dealer list for XOC_Events; errors go to the sliding notice.
    /// </summary>
    void GetOverDealer(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            ServerObject overDealers = ServerObject.GetGameObject_OverDealer(js);
            XOC_Events.Instance.GetListOverDealer(overDealers);
        }
        else if (obj is ErrorObject)
        {
            ErrorObject error = (ErrorObject)obj;
            if (obj is ErrorObject)
            {
                StartCoroutine(MoveNotify(error.Property[0].Value.ToString()));
            }
        }
    }

    /// <summary>
    /// Reply to this player's own bet reset; XOC_Events.ResetBet clears the bets from the parsed
    /// object.
    /// </summary>
    void ReceiveResetBet(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            XOC_GameObject gObj = XOC_GameObject.GetGameObject_ResetBet(js);
            XOC_Events.Instance.ResetBet(gObj);
        }
        else if (obj is ErrorObject)
        {
            ErrorObject error = (ErrorObject)obj;
            if (obj is ErrorObject)
            {
                StartCoroutine(MoveNotify(error.Property[0].Value.ToString()));
            }
        }
    }

    /// <summary>
    /// Reply to this player's own bet. After it is applied, the left and right buttons are enabled
    /// and the center one disabled.
    /// </summary>
    void ReceiveBetMoney(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            XOC_GameObject gObj = XOC_GameObject.GetGameObject_BetMoney(js);
            XOC_Events.Instance.Betmoney(gObj);
            if (gObj.msg != string.Empty)
            {
                StartCoroutine(MoveNotify(gObj.msg));
            }
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, true);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, true);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, false);
        }
        else if (obj is ErrorObject)
        {
            ErrorObject error = (ErrorObject)obj;
            if (obj is ErrorObject)
            {
                StartCoroutine(MoveNotify(error.Property[0].Value.ToString()));
            }
        }
    }

    /// <summary>
    /// Viewer list reply; errors use the modal dialog, not the sliding notice.
    /// </summary>
    void ReceiveListStand(GPacket pcg)
    {
        ShowLoading(false);
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            ServerObject gObj = ServerObject.GetGameObject_ListStandView(js);
            XOC_Events.Instance.GetListView(gObj);
        }
        else if (obj is ErrorObject)
        {
            ErrorObject error = (ErrorObject)obj;
            if (obj is ErrorObject)
            {
                if (error.Property.Count > 0)
                {
                    okDialog.ShowDialog(error.Property[0].Value.ToString(), OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// A successful dealer request hides the dealer button; js[0], if not empty, is a message for
    /// the sliding notice.
    /// </summary>
    void ReceiveDealer(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            btnDealer.SetActive(false);
            if (js[0].ToString() != string.Empty)
            {
                StartCoroutine(MoveNotify(js[0].ToString()));
            }
        }
        else if (obj is ErrorObject)
        {
            ErrorObject error = (ErrorObject)obj;
            if (obj is ErrorObject)
            {
                StartCoroutine(MoveNotify(error.Property[0].Value.ToString()));
            }
        }
    }

    /// <summary>
    /// Broadcast version: acts only when the event's desk id matches the current desk.
    /// ReceiveDealerDelSlot below handles the direct reply without that check.
    /// </summary>
    void EventUser_DealerDelSlot(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);
        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            XOC_GameObject gObj = XOC_GameObject.EventUser_DealerDelSlot(js);
            if (gObj.deskId.Equals(Settings.currentDeskId))
            {
                XOC_Events.Instance.DealerDelSlot(gObj);
                if (gObj.msg != string.Empty)
                {
                    StartCoroutine(MoveNotify(gObj.msg));
                }
            }
        }
    }

    /// <summary>
    /// Direct reply to this player's dealer action; applied without a desk check.
    /// </summary>
    void ReceiveDealerDelSlot(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);
        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            XOC_GameObject gObj = XOC_GameObject.GetGameObject_DealerDelSlot(js);
            XOC_Events.Instance.DealerDelSlot(gObj);
            if (gObj.msg != string.Empty)
            {
                StartCoroutine(MoveNotify(gObj.msg));
            }
        }
        else if (obj is ErrorObject)
        {
            ErrorObject error = (ErrorObject)obj;
            if (obj is ErrorObject)
            {
                StartCoroutine(MoveNotify(error.Property[0].Value.ToString()));
            }
        }
    }

    /// <summary>
    /// Shows msg in the sliding notice for time seconds. y = 380 is the rest position: the tween
    /// plays forward only from there and reverses only if the notice has left it. The background is
    /// 50 wider than the label, so a 300-wide label gets a 350-wide backdrop.
    /// </summary>
    public IEnumerator MoveNotify(string msg, float time = 2f)
    {
        notify.GetComponentInChildren<UILabel>().text = msg;
        notify.GetComponentInChildren<UITexture>().width = notify.GetComponentInChildren<UILabel>().width + 50;

        // A second call while the notice is out only changes the text; the earlier call's timer
        // still slides it back.
        if (notify.transform.localPosition == new Vector3(0f, 380f, 0f))
        {
            notify.GetComponent<TweenPosition>().PlayForward();
        }
        yield return new WaitForSeconds(time);
        if (notify.transform.localPosition != new Vector3(0f, 380f, 0f))
        {
            notify.GetComponent<TweenPosition>().PlayReverse();
        }
    }

    /// <summary>
    /// Round-end broadcast. isShowTime is cleared before the desk check, so an end on another desk
    /// also clears it.
    /// </summary>
    void EventUserFinishGame(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;

            isShowTime = false;
            XOC_GameObject gObj = XOC_GameObject.UserEvent_Ketthuc(js);
            if (gObj.deskId.Equals(Settings.currentDeskId))
            {
                // The dealer button stays visible but stops taking clicks until later handlers
                // change it.
                if (btnDealer.activeSelf)
                {
                    btnDealer.GetComponent<BoxCollider>().enabled = false;
                }
                if (!XOC_Events.Instance.isDealer)
                {
                    XOC_Events.Instance.tbCenter.GetComponentInChildren<UILabel>().text = TextPopup.strStopBet;
                    XOC_Events.Instance.tbCenter.transform.localScale = Vector3.one;
                }
                XOC_Events.Instance.isDatchip = false;
                // A zero countdown stops the round timer before XOC_Events shows the results.
                XOC_Events.Instance.StartCountDown(0, true);
                XOC_Events.Instance.sprSpinTime.transform.localScale = Vector3.zero;

                XOC_Events.Instance.UserEvent_Ketthuc(gObj);
                SlotInfo.Instance.StopHieuUng();
            }
        }
    }

    /// <summary>
    /// js[2] is the desk id and js[1] the banner text. For this desk, chip placement stops, the
    /// banner shows, and ProcessStopBet runs two seconds later.
    /// </summary>
    void StopBet(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            if (js[2] != null)
            {
                if (js[2].Equals((JsonData)Settings.currentDeskId))
                {
                    XOC_Events.Instance.isDatchip = false;
                    XOC_Events.Instance.tbCenter.GetComponentInChildren<UILabel>().text = js[1].ToString();
                    XOC_Events.Instance.tbCenter.transform.localScale = Vector3.one;
                    StartCoroutine(ProcessStopBet());
                }
            }
        }
    }

    /// <summary>
    /// After the banner delay, the dealer gets the dealer banner and all three action buttons,
    /// other players lose all three, and an eight-second countdown starts.
    /// </summary>
    IEnumerator ProcessStopBet()
    {
        yield return new WaitForSeconds(2f);
        if (XOC_Events.Instance.isDealer)
        {
            XOC_Events.Instance.tbCenter.GetComponentInChildren<UILabel>().text = TextPopup.strDealer;
        }
        if (!XOC_Events.Instance.isDealer)
        {
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, false);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, false);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, false);
        }
        else
        {
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, true);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, true);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, true);
        }
        XOC_Events.Instance.StartCountDown(8, false);
    }

    /// <summary>
    /// Round-start broadcast for this desk: removes chips tagged "chip", resets XOC_Events' round
    /// state, shows the shaking banner, disables the action buttons and closes an open result
    /// popup. It then sets button labels and chip colliders by role and starts HieuungStart.
    /// </summary>
    void EventUserStartGame(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            XOC_GameObject gObj = XOC_GameObject.UserEvent_StartGame(js);
            if (gObj.deskId.Equals(Settings.currentDeskId))
            {
                XOC_Events.Instance.tbCenter.transform.localScale = Vector3.zero;
                // Chips are found by tag, so only chips created with the "chip" tag are removed.
                GameObject[] chips = GameObject.FindGameObjectsWithTag("chip");
                for (int i = 0; i < chips.Length; i++)
                {
                    Destroy(chips[i]);
                }
                XOC_Events.Instance.ClearWhenFinish();
                if (XOC_Events.Instance.sprSpinTime.transform.localScale == Vector3.one)
                {
                    XOC_Events.Instance.sprSpinTime.transform.localScale = Vector3.zero;
                }
                XOC_Events.Instance.tbCenter.GetComponentInChildren<UILabel>().text = TextPopup.strXoc;
                XOC_Events.Instance.tbCenter.transform.localScale = Vector3.one;
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, false);
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, false);
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, false);

                // Alpha 1 is taken to mean the result popup is showing.
                if (KetquaScripts.Instance.panelKetqua.alpha == 1f)
                {
                    KetquaScripts.Instance.ClosePopupKq();
                }
                // Non-dealers get cancel, re-bet and double-bet labels and can click chips; the
                // dealer gets three selling labels and chip clicks are off.
                if (!XOC_Events.Instance.isDealer)
                {
                    XOC_Events.Instance.lblLeft.text = "Hủy cược";
                    XOC_Events.Instance.lblCenter.text = "Đặt lại";
                    XOC_Events.Instance.lblRight.text = "Đặt gấp đôi";
                    for (int j = 0; j < XOC_Events.Instance.lstChip.Count; j++)
                    {
                        XOC_Events.Instance.lstChip[j].GetComponent<BoxCollider>().enabled = true;
                    }
                }
                else
                {
                    XOC_Events.Instance.lblLeft.text = "Bán cửa chẵn";
                    XOC_Events.Instance.lblCenter.text = "Bán cửa lẻ";
                    XOC_Events.Instance.lblRight.text = "Cân hết";
                    for (int j = 0; j < XOC_Events.Instance.lstChip.Count; j++)
                    {
                        XOC_Events.Instance.lstChip[j].GetComponent<BoxCollider>().enabled = false;
                    }
                }


                StartCoroutine(HieuungStart(gObj));
            }
        }
    }

    /// <summary>
    /// Plays the shake animation, then opens the betting window: sets stopBet, play state 1 and the
    /// countdown, enables buttons by role and earlier bets, sets chip colliders and plays the start
    /// sound.
    /// </summary>
    IEnumerator HieuungStart(XOC_GameObject game)
    {
        yield return new WaitForSeconds(2f);
        XOC_Events.Instance.tbCenter.GetComponentInChildren<UILabel>().text = TextPopup.strDealerRing;
        XOC_Events.Instance.tbCenter.transform.localScale = Vector3.one;
        bool hieuung = true;
        float time = 0f;
        // time counts 0.02 per pass, not real seconds. Each pass waits twice, so the loop makes
        // about 60 passes lasting at least about 2.4 s, then snaps the plate and bowl back.
        while (hieuung)
        {
            time += 0.02f;
            if (SaveDataInfo.EnableVibration) Handheld.Vibrate();
            yield return new WaitForSeconds(0.02f);
            // Random.Range with int arguments excludes the maximum, so the plate jitters to x in
            // -10..9 and y in 65..94 around its rest point (0, 80).
            iTween.MoveTo(XOC_Events.Instance.dia, iTween.Hash("position", new Vector3(UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(65, 95), 0f), "islocal", true, "time", 0.02f));
            yield return new WaitForSeconds(0.02f);
            iTween.MoveTo(XOC_Events.Instance.bat, iTween.Hash("position", new Vector3(UnityEngine.Random.Range(-6, 6), UnityEngine.Random.Range(-6, 6), 0f), "islocal", true, "time", 0.02f));
            if (time > 1.2f)
            {
                hieuung = false;
                iTween.MoveTo(XOC_Events.Instance.dia, iTween.Hash("position", new Vector3(0f, 80f, 0f), "islocal", true, "time", 0.01f));
                yield return new WaitForSeconds(0.02f);
                iTween.MoveTo(XOC_Events.Instance.bat, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.01f));
            }
        }
        XOC_Events.Instance.tbCenter.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(1f);
        // From here other players' bet events are applied by EventUserBetMoney.
        stopBet = true;
        if (!XOC_Events.Instance.isDealer)
        {
            XOC_Events.Instance.tbCenter.GetComponentInChildren<UILabel>().text = TextPopup.strNotDealer;
            XOC_Events.Instance.tbCenter.transform.localScale = Vector3.one;
        }

        XOC_Events.Instance.StatePlaying = 1;
        // The shake and banner delays are subtracted from the spin time: timeSpin 30 gives a
        // 23-second countdown.
        XOC_Events.Instance.StartCountDown(game.timeSpin - 7, true);
        // If any of the six previous-round totals is positive, a non-dealer gets the center button
        // only. The dealer, and players with no earlier bets, get none.
        if (XOC_Events.Instance.tienVantruocChan > 0 || XOC_Events.Instance.tienVantruoc40 > 0 || XOC_Events.Instance.tienVantruoc04 > 0 || XOC_Events.Instance.tienVantruoc13 > 0 || XOC_Events.Instance.tienVantruoc31 > 0 || XOC_Events.Instance.tienVantruocLe > 0)
        {
            if (!XOC_Events.Instance.isDealer)
            {
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, false);
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, true);
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, false);
            }
            else
            {
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, false);
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, false);
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, false);
            }
        }
        else
        {
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, false);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, false);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, false);
        }

        if (!XOC_Events.Instance.isDealer)
        {
            for (int i = 0; i < XOC_Events.Instance.lstChip.Count; i++)
            {
                XOC_Events.Instance.lstChip[i].GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            for (int i = 0; i < XOC_Events.Instance.lstChip.Count; i++)
            {
                XOC_Events.Instance.lstChip[i].GetComponent<BoxCollider>().enabled = false;
            }
        }
        if (game.msg != string.Empty)
        {
            StartCoroutine(MoveNotify(game.msg));
        }
        PlaySound.Instance.PlaySoundTurnStart();
    }

    /// <summary>
    /// A bet broadcast is applied only when its desk id is present, matches this desk, and the
    /// betting window is open (stopBet true).
    /// </summary>
    void EventUserBetMoney(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            XOC_GameObject gObj = XOC_GameObject.UserEvent_BetMoney(js);
            if ((gObj.deskId != null) && gObj.deskId.Equals(Settings.currentDeskId) && stopBet)
            {
                XOC_Events.Instance.UserBetMoney(gObj);
                if (gObj.msg != string.Empty)
                {
                    StartCoroutine(MoveNotify(gObj.msg));
                }
            }
        }
    }

    /// <summary>
    /// Another player's bet reset; ignored for other desks.
    /// </summary>
    void EventUserResetBet(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            XOC_GameObject gObj = XOC_GameObject.UserEvent_ResetBet(js);
            if (gObj.deskId.Equals(Settings.currentDeskId))
            {
                XOC_Events.Instance.UserResetBet(gObj);
            }
        }
    }

    /// <summary>
    /// Results broadcast; ignored for other desks.
    /// </summary>
    void ShowResults(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            XOC_GameObject gObj = XOC_GameObject.UserEvent_ShowResults(js);

            if (gObj.deskId.Equals(Settings.currentDeskId))
            {
                XOC_Events.Instance.ShowResults(gObj);
            }
        }
    }

    /// <summary>
    /// Full seat refresh for this desk: every slot is emptied, then each player is placed at the
    /// slot given by their Position, which must parse as an int below Slots.Count.
    /// </summary>
    void EventUserUpdateTable(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            ServerObject gObj = ServerObject.UserEvent_UpdateTable(js);
            if (gObj.deskId.Equals(Settings.currentDeskId))
            {
                XOC_Events.Instance.StatePlaying = gObj.StatePlayingXOC;
                for (int j = 0; j < XOC_Events.Instance.Slots.Count; j++)
                {
                    if (XOC_Events.Instance.Slots[j] != null)
                    {
                        XOC_Events.Instance.Slots[j].RemovePlayerContent();
                    }
                }

                for (int i = 0; i < gObj.Players.Length; i++)
                {
                    OpponentObject player = gObj.Players[i];
                    int pos = int.Parse(player.Position);
                    // Seat 0 is the dealer seat. The fixed "cai_xocdia" id shows the dealer
                    // graphic and button. A real player hides them and takes the slot, and if that
                    // player is the local user, they become dealer and sit down.
                    if (pos == 0)
                    {
                        if (player.UserId == "cai_xocdia")
                        {
                            dealer.SetActive(true);
                            btnDealer.SetActive(true);
                        }
                        else
                        {
                            dealer.SetActive(false);
                            btnDealer.SetActive(false);

                            XOC_Events.Instance.Slots[pos].InitPlayer(player);

                            if (player.UserId == UserInfo.userId)
                            {
                                XOC_Events.Instance.isDealer = true;
                                Settings.PlayerSitting = true;
                                XOC_MenuScript.Instance.ChangeMenuButton(true);
                                for (int j = 0; j < XOC_Events.Instance.Slots.Count; j++)
                                {
                                    XOC_Events.Instance.Slots[j].ChangeButtonInvite();
                                }
                                // The local user's avatar frame, name and chip labels turn yellow.
                                XOC_Events.Instance.Slots[pos].playerInfo.goBgAvata.GetComponent<UISprite>().color = Color.yellow;
                                XOC_Events.Instance.Slots[pos].playerInfo.lbName.color = Color.yellow;
                                XOC_Events.Instance.Slots[pos].playerInfo.lbChip.color = Color.yellow;
                            }
                        }
                    }
                    else if (pos > 0)
                    {
                        // Seats above 0 are ordinary players; negative positions are skipped.
                        XOC_Events.Instance.Slots[pos].InitPlayer(player);

                        if (player.UserId == UserInfo.userId)
                        {
                            Settings.PlayerSitting = true;
                            XOC_MenuScript.Instance.ChangeMenuButton(true);
                            for (int j = 0; j < XOC_Events.Instance.Slots.Count; j++)
                            {
                                XOC_Events.Instance.Slots[j].ChangeButtonInvite();
                            }
                            XOC_Events.Instance.Slots[pos].playerInfo.goBgAvata.GetComponent<UISprite>().color = Color.yellow;
                            XOC_Events.Instance.Slots[pos].playerInfo.lbName.color = Color.yellow;
                            XOC_Events.Instance.Slots[pos].playerInfo.lbChip.color = Color.yellow;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A successful join marks the player seated, redraws the table from the payload and switches
    /// the menu and slot buttons to sitting mode. On error, a single property is shown as is;
    /// otherwise the second property is shown.
    /// </summary>
    public void ReceiveJoinDesk(GPacket pcg)
    {
        ShowLoading(false);
        object obj = Json.Convert(pcg.Content);
        if (obj is JsonData)
        {
            Settings.PlayerSitting = true;
            ViewToDesk((JsonData)obj);
            XOC_MenuScript.Instance.ChangeMenuButton(true);
            for (int i = 0; i < XOC_Events.Instance.Slots.Count; i++)
            {
                XOC_Events.Instance.Slots[i].ChangeButtonInvite();
            }
        }
        else
        {
            Settings.PlayerSitting = false;
            ErrorObject error = (ErrorObject)obj;
            if (obj is ErrorObject)
            {
                if (error.Property.Count == 1)
                {
                    // Both dialogs are hidden first, so the error replaces any open message.
                    OnShowInfo_OkClick();
                    OnShowInfo_HuyClick();
                    okDialog.ShowDialog(error.Property[0].Value.ToString(), OnShowInfo_OkClick, null, "ĐÓNG");
                }
                else
                {
                    OnShowInfo_OkClick();
                    OnShowInfo_HuyClick();
                    okDialog.ShowDialog(error.Property[1].Value.ToString(), OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// Leave reply: success only clears the seated flag; errors go to the modal dialog.
    /// </summary>
    void ReceiveGoOut(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            Settings.PlayerSitting = false;
        }
        else
        {
            ErrorObject error = (ErrorObject)obj;
            if (obj is ErrorObject)
            {
                if (error.Property.Count > 0)
                {
                    OnShowInfo_OkClick();
                    OnShowInfo_HuyClick();
                    okDialog.ShowDialog(error.Property[0].Value.ToString(), OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// Stand-up reply: js[0] is the new balance. A dealer gets player controls back (chips
    /// clickable, buttons off, player labels), and every slot shows a sit button again.
    /// </summary>
    void ReceiveStandUp(GPacket pcg)
    {
        ShowLoading(false);
        object obj = Json.Convert(pcg.Content);
        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            UserInfo.chipsAmount = long.Parse(js[0].ToString());
            XOC_MenuScript.Instance.ChangeMenuButton(false);
            if (XOC_Events.Instance.isDealer)
            {
                XOC_Events.Instance.isDealer = false;
                for (int j = 0; j < XOC_Events.Instance.lstChip.Count; j++)
                {
                    XOC_Events.Instance.lstChip[j].GetComponent<BoxCollider>().enabled = true;
                }
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, false);
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, false);
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, false);
                XOC_Events.Instance.lblLeft.text = "Hủy cược";
                XOC_Events.Instance.lblCenter.text = "Đặt lại";
                XOC_Events.Instance.lblRight.text = "Đặt gấp đôi";
            }
            Settings.PlayerSitting = false;
            for (int i = 0; i < XOC_Events.Instance.Slots.Count; i++)
            {
                XOC_Events.Instance.Slots[i].ChangeButtonSit();
            }
        }
        else
        {
            ErrorObject error = (ErrorObject)obj;
            if (obj is ErrorObject)
            {

                if (error.Property.Count > 0)
                {
                    OnShowInfo_OkClick();
                    OnShowInfo_HuyClick();
                    okDialog.ShowDialog(error.Property[0].Value.ToString(), OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }

    }

    /// <summary>
    /// The payload length picks the case. Five items means this user left the desk: mark not seated
    /// and request the desk list, whose reply leads to Receive_ListDesk and the lobby. Nine items
    /// with a message for the local user means they were removed from the seat. PlayerLeftGame runs
    /// in every JsonData case.
    /// </summary>
    void EventUserStandUp(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            XOC_GameObject gObj = XOC_GameObject.GetGameObject_UserGoOut(js);
            if (js.Count == 5)
            {
                Settings.PlayerSitting = false;
                FENSANORPackageSender.GetListDesk();
            }
            else if (js.Count == 9 && gObj.MsgUserRoiban != string.Empty && (gObj.UserId == UserInfo.userId))
            {
                // reason 0 shows a plain message; reason 1 offers a top-up through the two-button
                // dialog, whose confirm runs ProcessNaptien.
                if (gObj.reason == 0)
                {
                    okDialog.ShowDialog(gObj.MsgUserRoiban, OnShowInfo_OkClick, null, "ĐÓNG");
                }
                else if (gObj.reason == 1)
                {
                    ynDialog.ShowDialog(gObj.MsgUserRoiban, ProcessNaptien, OnShowInfo_HuyClick, "ĐÓNG|XÁC NHẬN");
                }
                else
                {
                    Debug.Log("CÓ lỗi gì đó");
                }
                XOC_MenuScript.Instance.ChangeMenuButton(false);
                Settings.PlayerSitting = false;

                if (XOC_Events.Instance.isDealer)
                {
                    XOC_Events.Instance.isDealer = false;
                    for (int j = 0; j < XOC_Events.Instance.lstChip.Count; j++)
                    {
                        XOC_Events.Instance.lstChip[j].GetComponent<BoxCollider>().enabled = true;
                    }
                    XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, false);
                    XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, false);
                    XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, false);
                    XOC_Events.Instance.lblLeft.text = "Hủy cược";
                    XOC_Events.Instance.lblCenter.text = "Đặt lại";
                    XOC_Events.Instance.lblRight.text = "Đặt gấp đôi";
                }
                for (int i = 0; i < XOC_Events.Instance.Slots.Count; i++)
                {
                    XOC_Events.Instance.Slots[i].ChangeButtonSit();
                }
            }
            XOC_Events.Instance.PlayerLeftGame(gObj.UserId);
        }
    }

    /// <summary>
    /// Seats one joining player. Unlike the full refresh, seat 0 here changes only the dealer
    /// graphic, not the dealer button.
    /// </summary>
    void EventUserJoinToDesk(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;

            OpponentObject player = OpponentObject.GetOpponentJoinDesk(js);
            int pos = int.Parse(player.Position);
            if (pos == 0)
            {
                if (player.UserId == "cai_xocdia")
                {
                    dealer.SetActive(true);
                }
                else
                {
                    dealer.SetActive(false);
                    XOC_Events.Instance.Slots[pos].InitPlayer(player);
                    if (player.UserId == UserInfo.userId)
                    {
                        XOC_Events.Instance.Slots[pos].playerInfo.goBgAvata.GetComponent<UISprite>().color = Color.yellow;
                        XOC_Events.Instance.Slots[pos].playerInfo.lbName.color = Color.yellow;
                        XOC_Events.Instance.Slots[pos].playerInfo.lbChip.color = Color.yellow;
                    }
                }
            }
            if (pos > 0)
            {
                XOC_Events.Instance.Slots[pos].InitPlayer(player);

                if (player.UserId == UserInfo.userId)
                {
                    XOC_Events.Instance.Slots[pos].playerInfo.goBgAvata.GetComponent<UISprite>().color = Color.yellow;
                    XOC_Events.Instance.Slots[pos].playerInfo.lbName.color = Color.yellow;
                    XOC_Events.Instance.Slots[pos].playerInfo.lbChip.color = Color.yellow;
                }
            }
        }
    }

    /// <summary>
    /// Redraws the whole table from a desk snapshot: stake label, action buttons, chip values,
    /// countdown, result history, seats and the chips already on each bet area. ViewToDesk runs
    /// both at scene start and after joining a desk.
    /// </summary>
    public void ViewToDesk(JsonData jsonObject)
    {
        serverObject = ServerObject.GetServerObjectViewXoc(jsonObject);

        // Sums this round's bets on the six areas; the next line sums the previous round's, and
        // the two totals decide which buttons a non-dealer gets.
        long tienTrongvan = (XOC_Events.Instance.tienTrongvanChan + XOC_Events.Instance.tienTrongvanLe + XOC_Events.Instance.tienTrongvan04 + XOC_Events.Instance.tienTrongvan40 + XOC_Events.Instance.tienTrongvan13 + XOC_Events.Instance.tienTrongvan31);
        long tienVantruoc = (XOC_Events.Instance.tienVantruocChan + XOC_Events.Instance.tienVantruoc40 + XOC_Events.Instance.tienVantruoc04 + XOC_Events.Instance.tienVantruoc13 + XOC_Events.Instance.tienVantruoc31 + XOC_Events.Instance.tienVantruocLe);


        // Blind is parsed as an int, so the stake must fit in an int.
        lblInfo.text = Settings.FormatMoney(int.Parse(serverObject.Blind)) + " Xu";
        if (XOC_Events.Instance.isDealer)
        {
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, true);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, true);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, true);
        }
        else
        {
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, false);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, false);
            XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, false);
            // A non-dealer with a bet this round can cancel or double (left and right buttons);
            // one with an earlier-round bet can re-bet (center). Totals of 0 and 0 leave all three
            // off.
            if (tienTrongvan > 0)
            {
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnLeft, true);
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnRight, true);
            }
            if (tienVantruoc > 0)
            {
                XOC_Events.Instance.SetGameObjectStatus(XOC_Events.Instance.btnCenter, true);
            }
        }
        // Labels the chip i with Coins[i] when the list is long enough, sets the default bet to
        // Coins[0] and leaves only the first coin animation active.
        for (int i = 0; i < XOC_Events.Instance.lstChip.Count; i++)
        {
            ProcessDatCua.betMoney = long.Parse(serverObject.Coins[0]);
            if (serverObject.Coins.Count > i)
            {
                XOC_Events.Instance.lstChip[i].GetComponentInChildren<UILabel>().text = Settings.FormatMoney(long.Parse(serverObject.Coins[i]));
            }
            for (int j = 0; j < XOC_Events.Instance.lstAnimationCoin.Count; j++)
            {
                XOC_Events.Instance.lstAnimationCoin[j].SetActive(false);
            }
            XOC_Events.Instance.lstAnimationCoin[0].SetActive(true);
        }
        XOC_Events.Instance.lblMoneyMe.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
        // xac dinh bat dau tinh gio

        StartCoroutine(WaitShowTime(serverObject.spinTime));

        // History entry 0 counts as one outcome sprite, anything else as the other: [0, 1, 0]
        // gives 2 and 1 on the two labels.
        int chanCount = 0;
        for (int i = 0; i < serverObject.Historys.Count; i++)
        {
            if (serverObject.Historys.Count > i)
            {
                lstHistory[i].SetActive(true);
                if (serverObject.Historys[i] == 0)
                {
                    chanCount++;
                    lstHistory[i].GetComponent<UISprite>().spriteName = "his_chan";
                }
                else
                {
                    lstHistory[i].GetComponent<UISprite>().spriteName = "his_le";
                }
            }
        }
        lblHisChan.text = chanCount.ToString();
        lblHisLe.text = (serverObject.Historys.Count - chanCount).ToString();
        XOC_Events.Instance.StatePlaying = serverObject.StatePlayingXOC;

        for (int j = 0; j < XOC_Events.Instance.Slots.Count; j++)
        {
            if (XOC_Events.Instance.Slots[j] != null)
            {
                XOC_Events.Instance.Slots[j].RemovePlayerContent();
            }
        }

        for (int i = 0; i < serverObject.Players.Length; i++)
        {
            OpponentObject player = serverObject.Players[i];
            int pos = int.Parse(player.Position);
            // Same seat rules as EventUserUpdateTable, and the local dealer also loses chip
            // clicks. When isShowTime is set, the banner and button labels are set for the role.
            if (pos == 0)
            {
                if (player.UserId == "cai_xocdia")
                {
                    dealer.SetActive(true);
                    btnDealer.SetActive(true);
                    if (isShowTime)
                    {
                        XOC_Events.Instance.tbCenter.GetComponentInChildren<UILabel>().text = TextPopup.strNotDealer;
                        XOC_Events.Instance.tbCenter.transform.localScale = Vector3.one;
                        XOC_Events.Instance.lblLeft.text = "Hủy cược";
                        XOC_Events.Instance.lblCenter.text = "Đặt lại";
                        XOC_Events.Instance.lblRight.text = "Đặt gấp đôi";
                    }
                }
                else
                {
                    dealer.SetActive(false);
                    btnDealer.SetActive(false);

                    XOC_Events.Instance.Slots[pos].InitPlayer(player);

                    if (player.UserId == UserInfo.userId)
                    {
                        XOC_Events.Instance.Slots[pos].playerInfo.goBgAvata.GetComponent<UISprite>().color = Color.yellow;
                        XOC_Events.Instance.Slots[pos].playerInfo.lbName.color = Color.yellow;
                        XOC_Events.Instance.Slots[pos].playerInfo.lbChip.color = Color.yellow;

                        for (int j = 0; j < XOC_Events.Instance.lstChip.Count; j++)
                        {
                            XOC_Events.Instance.lstChip[j].GetComponent<BoxCollider>().enabled = false;
                        }
                        XOC_Events.Instance.isDealer = true;
                        Settings.PlayerSitting = true;
                        if (isShowTime)
                        {
                            XOC_Events.Instance.tbCenter.GetComponentInChildren<UILabel>().text = TextPopup.strDealer;
                            XOC_Events.Instance.tbCenter.transform.localScale = Vector3.one;
                            XOC_Events.Instance.lblLeft.text = "Bán cửa chẵn";
                            XOC_Events.Instance.lblCenter.text = "Bán cửa lẻ";
                            XOC_Events.Instance.lblRight.text = "Cân hết";
                        }
                    }
                    else if (isShowTime)
                    {
                        XOC_Events.Instance.tbCenter.GetComponentInChildren<UILabel>().text = TextPopup.strNotDealer;
                        XOC_Events.Instance.tbCenter.transform.localScale = Vector3.one;
                        XOC_Events.Instance.lblLeft.text = "Hủy cược";
                        XOC_Events.Instance.lblCenter.text = "Đặt lại";
                        XOC_Events.Instance.lblRight.text = "Đặt gấp đôi";
                    }
                }
            }
            if (pos > 0)
            {
                XOC_Events.Instance.Slots[pos].InitPlayer(player);

                if (player.UserId == UserInfo.userId)
                {
                    XOC_Events.Instance.Slots[pos].playerInfo.goBgAvata.GetComponent<UISprite>().color = Color.yellow;
                    XOC_Events.Instance.Slots[pos].playerInfo.lbName.color = Color.yellow;
                    XOC_Events.Instance.Slots[pos].playerInfo.lbChip.color = Color.yellow;
                }
            }
        }

        // Rebuilds the chips on each bet area from the snapshot. CountingChip splits the area
        // total into counts per denomination using coin1..coin4, so Coins needs at least four
        // entries. soluongChip[0] draws "chip3" down to soluongChip[3] drawing "chip0".
        for (int i = 0; i < serverObject.SlotBet.Length; i++)
        {
            long money = long.Parse(serverObject.SlotBet[i].totalBet);
            XOC_Events.Instance.coin1 = long.Parse(serverObject.Coins[0]);
            XOC_Events.Instance.coin2 = long.Parse(serverObject.Coins[1]);
            XOC_Events.Instance.coin3 = long.Parse(serverObject.Coins[2]);
            XOC_Events.Instance.coin4 = long.Parse(serverObject.Coins[3]);
            int[] soluongChip = XOC_Events.Instance.CountingChip(money);
            // Even and odd areas scatter chips over ±80 by ±30; the four combination areas use ±60
            // by ±20. An unknown slot id draws nothing.
            switch (serverObject.SlotBet[i].slotID)
            {
                case "EVEN":
                    for (int k = 0; k < soluongChip[0]; k++)
                    {
                        CreatChipChanLe("EVEN", "chip3", "default", new Vector3(UnityEngine.Random.Range(-80f, 80f), UnityEngine.Random.Range(30f, -30f), 0f), XOC_Events.Instance.Chan);
                    }
                    for (int k = 0; k < soluongChip[1]; k++)
                    {
                        CreatChipChanLe("EVEN", "chip2", "default", new Vector3(UnityEngine.Random.Range(-80f, 80f), UnityEngine.Random.Range(30f, -30f), 0f), XOC_Events.Instance.Chan);
                    }

                    for (int k = 0; k < soluongChip[2]; k++)
                    {
                        CreatChipChanLe("EVEN", "chip1", "default", new Vector3(UnityEngine.Random.Range(-80f, 80f), UnityEngine.Random.Range(30f, -30f), 0f), XOC_Events.Instance.Chan);
                    }

                    for (int k = 0; k < soluongChip[3]; k++)
                    {
                        CreatChipChanLe("EVEN", "chip0", "default", new Vector3(UnityEngine.Random.Range(-80f, 80f), UnityEngine.Random.Range(30f, -30f), 0f), XOC_Events.Instance.Chan);
                    }
                    XOC_Events.Instance.betTotalChan.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].totalBet));
                    XOC_Events.Instance.myBetChan.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].myBet));
                    break;
                case "ODD":
                    for (int k = 0; k < soluongChip[0]; k++)
                    {
                        CreatChipChanLe("ODD", "chip3", "default", new Vector3(UnityEngine.Random.Range(-80f, 80f), UnityEngine.Random.Range(30f, -30f), 0f), XOC_Events.Instance.Le);
                    }
                    for (int k = 0; k < soluongChip[1]; k++)
                    {
                        CreatChipChanLe("ODD", "chip2", "default", new Vector3(UnityEngine.Random.Range(-80f, 80f), UnityEngine.Random.Range(30f, -30f), 0f), XOC_Events.Instance.Le);
                    }

                    for (int k = 0; k < soluongChip[2]; k++)
                    {
                        CreatChipChanLe("ODD", "chip1", "default", new Vector3(UnityEngine.Random.Range(-80f, 80f), UnityEngine.Random.Range(30f, -30f), 0f), XOC_Events.Instance.Le);
                    }

                    for (int k = 0; k < soluongChip[3]; k++)
                    {
                        CreatChipChanLe("ODD", "chip0", "default", new Vector3(UnityEngine.Random.Range(-80f, 80f), UnityEngine.Random.Range(30f, -30f), 0f), XOC_Events.Instance.Le);
                    }
                    XOC_Events.Instance.betTotalLe.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].totalBet));
                    XOC_Events.Instance.myBetLe.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].myBet));
                    break;
                case "4-0":
                    for (int k = 0; k < soluongChip[0]; k++)
                    {
                        CreatChipChanLe("4-0", "chip3", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._4Do);
                    }
                    for (int k = 0; k < soluongChip[1]; k++)
                    {
                        CreatChipChanLe("4-0", "chip2", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._4Do);
                    }
                    for (int k = 0; k < soluongChip[2]; k++)
                    {
                        CreatChipChanLe("4-0", "chip1", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._4Do);
                    }
                    for (int k = 0; k < soluongChip[3]; k++)
                    {
                        CreatChipChanLe("4-0", "chip0", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._4Do);
                    }
                    XOC_Events.Instance.betTotal40.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].totalBet));
                    XOC_Events.Instance.myBet40.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].myBet));
                    break;
                case "0-4":
                    for (int k = 0; k < soluongChip[0]; k++)
                    {
                        CreatChipChanLe("0-4", "chip3", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._4Trang);
                    }
                    for (int k = 0; k < soluongChip[1]; k++)
                    {
                        CreatChipChanLe("0-4", "chip2", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._4Trang);
                    }
                    for (int k = 0; k < soluongChip[2]; k++)
                    {
                        CreatChipChanLe("0-4", "chip1", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._4Trang);
                    }
                    for (int k = 0; k < soluongChip[3]; k++)
                    {
                        CreatChipChanLe("0-4", "chip0", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._4Trang);
                    }
                    XOC_Events.Instance.betTotal04.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].totalBet));
                    XOC_Events.Instance.myBet04.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].myBet));
                    break;
                case "3-1":
                    for (int k = 0; k < soluongChip[0]; k++)
                    {
                        CreatChipChanLe("3-1", "chip3", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._3Do1Trang);
                    }
                    for (int k = 0; k < soluongChip[1]; k++)
                    {
                        CreatChipChanLe("3-1", "chip2", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._3Do1Trang);
                    }
                    for (int k = 0; k < soluongChip[2]; k++)
                    {
                        CreatChipChanLe("3-1", "chip1", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._3Do1Trang);
                    }
                    for (int k = 0; k < soluongChip[3]; k++)
                    {
                        CreatChipChanLe("3-1", "chip0", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._3Do1Trang);
                    }
                    XOC_Events.Instance.betTotal31.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].totalBet));
                    XOC_Events.Instance.myBet31.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].myBet));
                    break;
                case "1-3":
                    for (int k = 0; k < soluongChip[0]; k++)
                    {
                        CreatChipChanLe("1-3", "chip3", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._1Do3Trang);
                    }
                    for (int k = 0; k < soluongChip[1]; k++)
                    {
                        CreatChipChanLe("1-3", "chip2", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._1Do3Trang);
                    }
                    for (int k = 0; k < soluongChip[2]; k++)
                    {
                        CreatChipChanLe("1-3", "chip1", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._1Do3Trang);
                    }
                    for (int k = 0; k < soluongChip[3]; k++)
                    {
                        CreatChipChanLe("1-3", "chip0", "default", new Vector3(UnityEngine.Random.Range(-60f, 60f), UnityEngine.Random.Range(20f, -20f), 0f), XOC_Events.Instance._1Do3Trang);
                    }
                    XOC_Events.Instance.betTotal13.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].totalBet));
                    XOC_Events.Instance.myBet13.text = Settings.FormatMoney(long.Parse(serverObject.SlotBet[i].myBet));
                    break;
            }
        }
        // Snapshot message goes to the sliding notice when it is not empty.
        if (serverObject.msgXOC != string.Empty)
        {
            StartCoroutine(MoveNotify(serverObject.msgXOC));
        }
    }

    /// <summary>
    /// Caps the visible countdown at 23 seconds: time 30 waits 7 s, then counts down 23 and opens
    /// the window for bet events. Time 20 opens at once and counts down 20.
    /// </summary>
    IEnumerator WaitShowTime(int time)
    {
        if (time > 23)
        {
            int waitTime = time - 23;
            yield return new WaitForSeconds(waitTime);
            XOC_Events.Instance.StartCountDown(time - waitTime, true);
            stopBet = true;
        }
        else
        {
            stopBet = true;
            XOC_Events.Instance.StartCountDown(time, true);
        }
    }

    /// <summary>
    /// Server message: shows js[0] when it is not empty, or the first error property, after hiding
    /// both dialogs.
    /// </summary>
    void PopUpMsg(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            if (js.Count > 0)
            {
                if (js[0].ToString() != string.Empty)
                {
                    OnShowInfo_OkClick();
                    OnShowInfo_HuyClick();
                    okDialog.ShowDialog(js[0].ToString(), OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
        else
        {
            ErrorObject error = (ErrorObject)obj;
            if (obj is ErrorObject)
            {

                if (error.Property.Count > 0)
                {
                    OnShowInfo_OkClick();
                    OnShowInfo_HuyClick();
                    okDialog.ShowDialog(error.Property[0].Value.ToString(), OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    public void OnShowInfo_OkClick()
    {
        okDialog.HideDialog();
    }

    public void OnShowInfo_HuyClick()
    {
        ynDialog.HideDialog();
    }

    /// <summary>
    /// Another login for this account: shows js[0] with a button that logs out.
    /// </summary>
    void EventLoginOtherDevice(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            if (js.Count > 0)
            {
                OnShowInfo_OkClick();
                OnShowInfo_HuyClick();
                okDialog.ShowDialog(js[0].ToString(), OnLoginOtherDevice_OkClick, null, "ĐÓNG");
            }
        }
    }

    /// <summary>
    /// Resets the user to guest, clears the seated flag and loads the Login scene. OnDestroy then
    /// returns the packet subscription to NetworkModel.
    /// </summary>
    private void OnLoginOtherDevice_OkClick()
    {
        okDialog.HideDialog();
        UserInfo.userId = string.Empty;
        UserInfo.isGuest = true;
        SaveDataInfo.IsGuest = 1;
        Settings.PlayerSitting = false;
        Application.LoadLevel("Login");
    }

    /// <summary>
    /// Shows or hides the loading overlay.
    /// </summary>
    public void ShowLoading(bool isShow)
    {
        loading.SetActive(isShow);
    }

    /// <summary>
    /// Creates one chip of sprite chip on the area cua, records the owner, area and parent, and
    /// adds it to that area's list in XOC_Events. An unknown area id still creates the chip but
    /// puts it in no list.
    /// </summary>
    public void CreatChipChanLe(string cua, string chip, string user, Vector3 pos, Transform tfr)
    {
        GameObject go = Instantiate(XOC_Events.Instance.prfChip, pos, Quaternion.identity) as GameObject;
        // Setting parent keeps the world position, so localPosition is set again after reparenting
        // to place the chip at pos relative to tfr.
        go.transform.localPosition = pos;
        go.GetComponent<ChipInfo>().userId = user;
        go.GetComponent<ChipInfo>().slotId = cua;
        go.GetComponent<ChipInfo>().trfChip = tfr;
        if (cua == "EVEN")
        {
            XOC_Events.Instance.lstEvenChip.Add(go);
        }
        if (cua == "4-0")
        {
            XOC_Events.Instance.lst40Chip.Add(go);
        }
        if (cua == "0-4")
        {
            XOC_Events.Instance.lst04Chip.Add(go);
        }
        if (cua == "1-3")
        {
            XOC_Events.Instance.lst13Chip.Add(go);
        }
        if (cua == "3-1")
        {
            XOC_Events.Instance.lst31Chip.Add(go);
        }
        if (cua == "ODD")
        {
            XOC_Events.Instance.lstOddChip.Add(go);
        }
        go.GetComponent<UISprite>().spriteName = chip;
        go.transform.parent = tfr;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.transform.localPosition = pos;
    }

    /// <summary>
    /// Same as the overload above, and also appends the chip to arr so the caller can track it.
    /// </summary>
    public void CreatChipChanLe(string cua, string chip, string user, Vector3 pos, Transform tfr, List<GameObject> arr)
    {
        GameObject go = Instantiate(XOC_Events.Instance.prfChip, pos, Quaternion.identity) as GameObject;
        go.transform.localPosition = pos;
        go.GetComponent<ChipInfo>().userId = user;
        go.GetComponent<ChipInfo>().slotId = cua;
        go.GetComponent<ChipInfo>().trfChip = tfr;
        if (cua == "EVEN")
        {
            XOC_Events.Instance.lstEvenChip.Add(go);
        }
        else if (cua == "4-0")
        {
            XOC_Events.Instance.lst40Chip.Add(go);
        }
        else if (cua == "0-4")
        {
            XOC_Events.Instance.lst04Chip.Add(go);
        }
        else if (cua == "1-3")
        {
            XOC_Events.Instance.lst13Chip.Add(go);
        }
        else if (cua == "3-1")
        {
            XOC_Events.Instance.lst31Chip.Add(go);
        }
        else if (cua == "ODD")
        {
            XOC_Events.Instance.lstOddChip.Add(go);
        }
        go.GetComponent<UISprite>().spriteName = chip;
        go.transform.parent = tfr;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.transform.localPosition = pos;
        arr.Add(go);
    }

    /// <summary>
    /// Confirm action for the top-up offer in EventUserStandUp: opens the top-up screen and closes
    /// the dialog.
    /// </summary>
    private void ProcessNaptien()
    {
        XOC_Events.Instance.Napxu_Click();
        ynDialog.HideDialog();
    }

    /// <summary>
    /// Chat broadcast: js[0] is the sender id and js[1] the text. The sender's seat shows a bubble
    /// for two seconds, and a history row is added under the previous one.
    /// </summary>
    public void EventUser_Chat(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);
        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            string userId = js[0].ToString();
            string stringChat = StringClass.ConvertJsonToUnicode(js[1].ToString());
            // GetSlotIndex must return a valid index into Slots for the sender, or the bubble
            // lookup throws.
            int pos = XOC_Events.Instance.GetSlotIndex(userId);
            if (XOC_Events.Instance.Slots[pos].playerInfo.goChat != null)
            {
                XOC_Events.Instance.Slots[pos].playerInfo.goChat.SetActive(true);
                XOC_Events.Instance.Slots[pos].playerInfo.goChat.GetComponentInChildren<UILabel>().text = stringChat;
                // The bubble is 50 taller than its text: a 40-high label gets a 90-high bubble.
                XOC_Events.Instance.Slots[pos].playerInfo.goChat.GetComponent<UISprite>().height = XOC_Events.Instance.Slots[pos].playerInfo.goChat.GetComponentInChildren<UILabel>().height + 50;
                StartCoroutine(DestroyChat(pos));
            }
            GameObject chatHis = (GameObject)Instantiate(chatHisPrefab, Vector3.zero, Quaternion.identity);
            GameObject txtUser = chatHis.transform.Find("1.User").gameObject;
            txtUser.GetComponent<UILabel>().text = userId;
            GameObject txtChat = chatHis.transform.Find("1.Chat").gameObject;
            txtChat.GetComponent<UILabel>().text = stringChat;
            chatHis.transform.parent = chatHisPrt.transform;
            // Rows start at y = 120 and move down. A first row with a 30-high label puts the next
            // one at 120 - 35 = 85.
            chatHis.transform.localPosition = new Vector3(-380, 120 + chatIndex, 0);
            chatHis.transform.localScale = Vector3.one;
            chatIndex -= (txtChat.GetComponent<UILabel>().height + 5);
        }
    }

    /// <summary>
    /// Echo of the local user's own chat: js[0] is the text, and the sender is taken as
    /// UserInfo.userId.
    /// </summary>
    public void ReceiveChatMessage(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);
        if (obj is JsonData)
        {
            JsonData js = (JsonData)obj;
            string userId = UserInfo.userId;
            string stringChat = StringClass.ConvertJsonToUnicode(js[0].ToString());
            int pos = XOC_Events.Instance.GetSlotIndex(userId);
            if (XOC_Events.Instance.Slots[pos].playerInfo.goChat != null)
            {
                XOC_Events.Instance.Slots[pos].playerInfo.goChat.SetActive(true);
                XOC_Events.Instance.Slots[pos].playerInfo.goChat.GetComponentInChildren<UILabel>().text = stringChat;
                XOC_Events.Instance.Slots[pos].playerInfo.goChat.GetComponent<UISprite>().height = XOC_Events.Instance.Slots[pos].playerInfo.goChat.GetComponentInChildren<UILabel>().height + 50;
                StartCoroutine(DestroyChat(pos));
            }
            GameObject chatHis = (GameObject)Instantiate(chatHisPrefab, Vector3.zero, Quaternion.identity);
            GameObject txtUser = chatHis.transform.Find("1.User").gameObject;
            txtUser.GetComponent<UILabel>().text = userId;
            GameObject txtChat = chatHis.transform.Find("1.Chat").gameObject;
            txtChat.GetComponent<UILabel>().text = stringChat;
            chatHis.transform.parent = chatHisPrt.transform;
            chatHis.transform.localPosition = new Vector3(-380, 120 + chatIndex, 0);
            chatHis.transform.localScale = Vector3.one;
            chatIndex -= (txtChat.GetComponent<UILabel>().height + 5);
        }
    }

    /// <summary>
    /// Hides the seat's bubble two seconds after it was shown; a newer bubble on the same seat is
    /// hidden by the older timer.
    /// </summary>
    IEnumerator DestroyChat(int sender)
    {
        yield return new WaitForSeconds(2f);
        if (XOC_Events.Instance.Slots[sender].playerInfo != null)
        {
            XOC_Events.Instance.Slots[sender].playerInfo.goChat.SetActive(false);
        }
    }
    /// <summary>
    /// Rewrites one fixed host prefix in the raw payload, so asset links point at the other host,
    /// then lets PRXPackageReceive pick the payload type. Each known type is routed to its screen,
    /// and the loading overlay is hidden.
    /// </summary>
    void ReceivePRX88(GPacket packet)
    {
        string fullJson = packet.Content;
        string gString = fullJson.Replace("http://localhost", "http://assets.example");
        object obj = PRXPackageReceive.GetPRXDataObject(gString);
        if (obj != null)
        {
            if (obj is PRXData<PRXGameAssetContent>)
            {
                PRXData<PRXGameAssetContent> json = (PRXData<PRXGameAssetContent>)obj;
                ProfileScripts.Instance.SetAssetUser(json.data);
                if (loading != null)
                {
                    loading.SetActive(false);
                }
            }
            else if (obj is PRXData<PRXDataContent>)
            {
                PRXData<PRXDataContent> json = (PRXData<PRXDataContent>)obj;
                ProfileScripts.Instance.SetAchievementUser(json.data.content.XOCDIA);
                if (loading != null)
                {
                    loading.SetActive(false);
                }
            }
            else if (obj is PRXData<LsNaptheContent>)
            {
                PRXData<LsNaptheContent> json = (PRXData<LsNaptheContent>)obj;
                SetItemLsNapthe(json);
                if (loading != null)
                {
                    loading.SetActive(false);
                }
            }
            else if (obj is PRXData<CateGifContent>)
            {
                PRXData<CateGifContent> json = (PRXData<CateGifContent>)obj;
                SetTabCateGift(json);
                if (loading != null)
                {
                    loading.SetActive(false);
                }
            }
            else if (obj is PRXData<ItemGiftContent>)
            {
                PRXData<ItemGiftContent> json = (PRXData<ItemGiftContent>)obj;
                List<PRXItemGift> listItem = json.data.content;
                SetItemTangqua(listItem);
                if (loading != null)
                {
                    loading.SetActive(false);
                }
            }
            else if (obj is PRXData<ThongbaoContent>)
            {
                PRXData<ThongbaoContent> json = (PRXData<ThongbaoContent>)obj;
                SetItemThongbao(json);
                if (loading != null)
                {
                    loading.SetActive(false);
                }
            }

            else
            {
                loading.SetActive(false);
            }
        }
        else
        {
            ShowLoading(false);
        }
    }
    /// <summary>
    /// Rebuilds the notice list. An empty list shows the placeholder label, and each item keeps its
    /// url, id and category for later clicks.
    /// </summary>
    void SetItemThongbao(PRXData<ThongbaoContent> content)
    {
        List<PrxThongbaoItem> listItem = content.data.content.data;
        UnityUtils.DestroyAllChildren(parentThongBao);

        if (listItem.Count == 0)
        {
            ThongbaoScript.Instance.lbthongbao.SetActive(true);
        }
        else
        {
            ThongbaoScript.Instance.lbthongbao.SetActive(false);
        }
        for (int i = 0; i < listItem.Count; i++)
        {
            GameObject goTab = (GameObject)Instantiate(ThongbaoScript.Instance.prfMessThongBao, Vector3.zero, Quaternion.identity);
            ThongbaoItem item = goTab.GetComponent<ThongbaoItem>();
            item.lbMessage.text = listItem[i].title;
            item.url = listItem[i].url;
            item.id = listItem[i].id;
            item.SetCateId(listItem[i].cate_id);
            goTab.transform.parent = parentThongBao.transform;
            goTab.transform.localScale = new Vector3(1f, 1f, 1f);
            goTab.transform.localPosition = startThongbaoPosition + new Vector3(0, i * yTbaoOffSet, 0f);
        }
    }

    /// <summary>
    /// Rebuilds the gift category tabs, requests the first category's items and highlights its tab.
    /// Loading stays shown until the items reply reaches ReceivePRX88. The category list must be
    /// non-empty, or the index-0 accesses throw.
    /// </summary>
    void SetTabCateGift(PRXData<CateGifContent> content)
    {
        List<PRXTangquaDetail> listCate = content.data.content.cates;
        UnityUtils.DestroyAllChildren(parentTangqua);
        lstCateGift.Clear();

        for (int i = 0; i < listCate.Count; i++)
        {
            GameObject goTab = (GameObject)Instantiate(cateGiftPrf, Vector3.zero, Quaternion.identity);
            lstCateGift.Add(goTab);
            TangquaObject cate = goTab.GetComponent<TangquaObject>();
            cate.cateName.text = listCate[i].cate_name.ToUpper();
            cate.id = listCate[i].cate_id;
            goTab.transform.parent = parentTangqua.transform;
            goTab.transform.localScale = new Vector3(1f, 1f, 1f);
            goTab.transform.localPosition = this.startCateGiftPosition + new Vector3(i * xOffCategift, 0f, 0f);
        }
        PRXPackageSender.SendPackage_GetItemTangqua(listCate[0].url);
        lstCateGift[0].GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
        ShowLoading(true);
    }

    /// <summary>
    /// Fills the gift grid with five columns, starts each item's image download, then resets the
    /// scroll panel's position and clip offset so the list shows from the top.
    /// </summary>
    void SetItemTangqua(List<PRXItemGift> list)
    {
        UnityUtils.DestroyAllChildren(parentItemTangqua);
        for (int i = 0; i < list.Count; i++)
        {
            GameObject goTab = (GameObject)Instantiate(itemTangquaPrf, Vector3.zero, Quaternion.identity);
            TangquaItem item = goTab.GetComponent<TangquaItem>();
            item.xu.text = Settings.FormatMoney(list[i].ncoin) + " Xu";
            item.vatpham.text = list[i].item_name;
            item.name = list[i].item_name;
            item.xuSend = list[i].ncoin;
            item.idSend = list[i].item_id;
            item.url = list[i].item_url;
            item.url_large = list[i].item_url_large;
            item.msg = list[i].message;
            UpdateItem(list[i].item_url_large, item.item);
            goTab.transform.parent = parentItemTangqua.transform;
            goTab.transform.localScale = new Vector3(1f, 1f, 1f);
            goTab.transform.localPosition = this.startItemdoiquaPosition + new Vector3((i % 5) * this.xThecaoOfset, (i / 5) * this.yThecaoOfset, 0f);
        }
        parentItemTangqua.transform.localPosition = Vector3.zero;
        parentItemTangqua.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 90f);
    }

    /// <summary>
    /// Downloads the image only for non-empty http or https URLs other than "none"; other values
    /// load an empty resource path into the texture.
    /// </summary>
    void UpdateItem(string url, UITexture item)
    {
        if (item != null && url != null)
        {
            if (!string.IsNullOrEmpty(url) && ((url.ToLower() != "none") && (url.Contains("http://") || url.Contains("https://"))))
            {
                StartCoroutine(StartDownload(url, item));
            }
            else
            {
                item.mainTexture = Resources.Load(string.Empty) as Texture2D;
            }
        }
    }


    /// <summary>
    /// Adds one row per top-up history entry, numbered from 1, then resets the scroll panel to the
    /// top.
    /// </summary>
    void SetItemLsNapthe(PRXData<LsNaptheContent> content)
    {
        List<PRXItemLsNapthe> listItem = content.data.content.data;
        Debug.Log("list.Count " + listItem.Count);
        for (int i = 0; i < listItem.Count; i++)
        {
            GameObject goTab = (GameObject)Instantiate(lsNapthePrf, Vector3.zero, Quaternion.identity);
            LichSuNapthe lsnt = goTab.GetComponent<LichSuNapthe>();
            lsnt.stt.text = (i + 1).ToString();
            lsnt.time.text = string.Empty;
            lsnt.loaithe.text = listItem[i].typecard;
            lsnt.mathe.text = listItem[i].card_number;
            lsnt.menhgia.text = listItem[i].money.ToString();
            lsnt.soxu.text = listItem[i].ex_money.ToString();
            lsnt.time.text = listItem[i].time.ToString();
            goTab.transform.parent = parentItemLsNapthe.transform;
            goTab.transform.localScale = new Vector3(1f, 1f, 1f);
            goTab.transform.localPosition = this.startLsNapthePosition + new Vector3(0, i * this.ylsItemOfset, 0f);
        }
        parentItemLsNapthe.transform.localPosition = Vector3.zero;
        parentItemLsNapthe.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 128f);
    }

    /// <summary>
    /// Gift-sent reply. It closes the gift UI and profile panels, returns to gameplay and sends the
    /// gift message as chat. Then it reads the result: a non-zero first property goes to the
    /// notice, an object second property carries the new balance under "money", and a msg field
    /// opens a dialog.
    /// </summary>
    void ReceiveGift(GPacket pcg)
    {
        giftDialog.SetActive(false);
        XOC_Events.Instance.isBack = true;
        XOC_Events.Instance.MovePanel();
        if (XOC_Events.Instance.isProfile)
        {
            XOC_Events.Instance.panelAsset.alpha = 1;
            XOC_Events.Instance.isProfile = false;

            UnityUtils.DestroyAllChildren(ProfileScripts.Instance.parentGif);
            UnityUtils.DestroyAllChildren(ProfileScripts.Instance.parentLevel);
        }
        XOC_Events.Instance.panelQuatang.SetActive(false);
        InGameNavigation.CurrentGameState = GameState.GAMEPLAY;
        GMEPackageSender.SendPackage_Chat(TangquaProcess.Instance.msg);
        // The selected recipients are reset for the next gift.
        ProfileScripts.Instance.lstUser = new List<string>();

        object obj = Json.Convert(pcg.Content);

        if (obj is ErrorObject)
        {
            ErrorObject ob = (ErrorObject)obj;

            if (ob.Property.Count > 0)
            {
                if (!ob.Property[0].Value.Equals((JsonData)0))
                {
                    StartCoroutine(MoveNotify(ob.Property[0].Value.ToString()));
                }
            }
            if (ob.Property[1].Value.GetJsonType() == JsonType.Object)
            {
                UserInfo.chipsAmount = long.Parse(ob.Property[1].Value["money"].ToString());
                XOC_Events.Instance.lblMoneyMe.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
                XOC_Events.Instance.UpdateMyMoney();
            }
            JSONNode json = JSON.Parse(pcg.Content);
            if (json["msg"] != null)
            {
                okDialog.ShowDialog((string)json["msg"], null, null, "ĐÓNG");
            }
        }
    }

    /// <summary>
    /// Gift broadcast, parsed as an ErrorObject property list and animated by XOC_Events; a msg
    /// field in the raw payload also opens a dialog.
    /// </summary>
    void EventGift(GPacket pcg)
    {
        object obj = Json.Convert(pcg.Content);

        if (obj is ErrorObject)
        {
            ErrorObject ob = (ErrorObject)obj;
            XOC_GameObject gObj = XOC_GameObject.UserEvent_Gift(ob);
            XOC_Events.Instance.UserEvent_Gift(gObj);
            JSONNode json = JSON.Parse(pcg.Content);
            if (json["msg"] != null)
            {

                okDialog.ShowDialog((string)json["msg"], null, null, "ĐÓNG");
            }
        }
    }

    public IEnumerator StartDownload(string url, UITexture txt)
    {
        if (url.Contains("link:///"))
        {
            url = url.Substring(8);
        }

        // The MD5 of the URL, as hex, names a .png under persistentDataPath.
        MD5 m = new MD5();
        string namefile = LoadSaveImage.ToHexString(m.Hash(url));
        string fileName = Application.persistentDataPath + "/" + namefile + ".png";
        WWW www = new WWW(url);
        // Yielding the WWW object resumes the coroutine after the download finishes; the texture
        // is read before Dispose frees the request.
        yield return www;
        txt.mainTexture = www.texture;
        www.Dispose();

        yield break;
    }
}
