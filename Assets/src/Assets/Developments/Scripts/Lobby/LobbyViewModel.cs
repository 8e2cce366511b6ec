/*
 * Runs the lobby scene: it subscribes to the shared network connection, queues every incoming
 * packet, and in Update dispatches at most one per frame to a handler looked up by the packet's
 * command string in processPackets. Handlers parse the packet content with LitJson (Json.Convert,
 * which here yields JsonData on success or ErrorObject on failure) or with SimpleJSON. They then
 * rebuild NGUI lists by destroying old children and instantiating prefabs at computed offsets, or
 * update the static UserInfo and Settings state, or show dialogs through LobbyView.Instance. Awake
 * moves the packet subscription from NetworkModel to this object and sends the first requests.
 * JoinToDesk moves the subscription back before loading the game scene, so these two calls must
 * stay paired.
 */
using System;
using UnityEngine;
using EvroZa.Anet;
using EvroZa;
using LitJson;
using SimpleJSON;
using System.Collections.Generic;
using System.Collections;
using GamePushNotification;

public class LobbyViewModel : MonoBehaviour
{
    /// <summary>
    /// Singleton handle assigned in Awake. Other scripts and this class's own handlers reach the
    /// lobby through it, and the last instance to wake replaces any earlier one.
    /// </summary>
    public static LobbyViewModel Instance;
    /// <summary>
    /// Signature shared by every packet handler so they can be stored in one map and invoked
    /// uniformly by Process.
    /// </summary>
    public delegate void ProcessPacket(GPacket packet);
    /// <summary>
    /// Maps a packet command string to its handler. CreateMap fills it, and commands missing from
    /// it are ignored by Process.
    /// </summary>
    public Dictionary<string, ProcessPacket> processPackets = new Dictionary<string, ProcessPacket>();

    public GameObject sprNumberMessage;
    public GameObject sprMessageContainer;
    public GameObject sprMessageDocContainer;

    public GameObject btnMail;
    /// <summary>
    /// Desk models rebuilt from Settings.JsonListDesk on every ShowListDesk call.
    /// </summary>
    private List<Desk> lstDesk;
    public GameObject lstDeskContainer;
    public GameObject DeskGrid;
    public GameObject deskPrf;
    /// <summary>
    /// Holds the converted reply of the last successful view or join so JoinToDesk can hand it to
    /// the game scene through Settings.
    /// </summary>
    private object jsonObject;
    public GameObject parentThecao;
    public GameObject parentDoithuong;
    public GameObject parentTangqua;
    public GameObject parentLsDoithuong;
    public GameObject parentMenhgia;
    public GameObject parentItemDoithuong;
    public GameObject parentItemTangqua;
    public GameObject parentItemLsDoithuong;
    public GameObject parentThongBao;
    [HideInInspector]
    public List<GameObject> lstGoNaptien = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> lstCateGift = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> lstGoDoithuong = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> lstGoLsDoithuong = new List<GameObject>();
    [HideInInspector]
    public string loaithe = string.Empty;
    private List<thecaoItem> lstThe;

    /// <summary>
    /// Start position of the first card-type tab. Each further tab shifts right by xOffThecao on an
    /// eight-wide cycle, so i = 8 gets an x offset of 0 again.
    /// </summary>
    private Vector3 startThecaoPosition = new Vector3(-457f, 242f, 0f);
    private float xOffThecao = 183f;
    public GameObject thecaoPrf;
    public GameObject menhgiaPrf;
    public GameObject cateGiftPrf;
    public GameObject doithuongPrf;
    public GameObject lsdoithuongPrf;
    public GameObject lsNapthePrf;
    public GameObject parentItemLsNapthe;

    /// <summary>
    /// First gift-category tab position. Tabs step right by xOffCategift with no wrap, so tab 3
    /// sits at x = -470 + 3 * 150 = -20.
    /// </summary>
    private Vector3 startCateGiftPosition = new Vector3(-470, 242f, 0f);
    private float xOffCategift = 150f;

    /// <summary>
    /// Origin of five-column grids used for denomination, exchange and gift items. Column is i % 5
    /// times xThecaoOfset and row is i / 5 times yThecaoOfset, so i = 7 lands at (-440 + 2 * 220,
    /// 95 - 220) = (0, -125).
    /// </summary>
    private Vector3 startMucthePosition = new Vector3(-440f, 95f, 0f);
    private float xThecaoOfset = 220f;
    private float yThecaoOfset = -220f;
    public GameObject itemDoithuongPrf;
    public GameObject itemTangquaPrf;
    public GameObject itemLsDoithuongPrf;
    public GameObject itemTopPrf;
    public GameObject parentTop;
    private List<MenhgiaItem> lstMenhgia;

    /// <summary>
    /// First row of the top list. Each further row moves down by yOffTop, so row 3 is at y = 180 -
    /// 270 = -90.
    /// </summary>
    private Vector3 startTopPosition = new Vector3(-500, 180f, 0);
    private float yOffTop = -90;

    /// <summary>
    /// First row of the card top-up history. That list steps rows by ylsItemOfset, while
    /// ylsNaptheOfset below is the step used by the two exchange-history lists.
    /// </summary>
    private Vector3 startLsNapthePosition = new Vector3(-500, 200f, 0f);
    private float ylsNaptheOfset = -71;
    private Vector3 startItemdoiquaPosition = new Vector3(-440, 120f, 0f);
    private Vector3 startLsItemdoiquaPosition = new Vector3(0, 160, 0);
    /// <summary>
    /// Origin of the exchange and exchange-history tab rows. Tabs step right by xOffDoithuong on a
    /// four-wide cycle, so tab 1 is at x = -273.5 + 548 = 274.5 and tab 4 returns to the origin x.
    /// </summary>
    private Vector3 startDoithuongPosition = new Vector3(-273.5f, 2.5f, 0f);

    private float xOffDoithuong = 548f;
    /// <summary>
    /// First notice row, with following rows yTbaoOffSet lower.
    /// </summary>
    private Vector3 startThongbaoPosition = new Vector3(0f, 200f, 0f);
    private float yTbaoOffSet = -60;
    private float ylsItemOfset = -60f;
    /// <summary>
    /// Desk rows start here and step down by yDeskOffSet, although UIGrid.Reposition in
    /// ShowListDesk lays them out again afterwards.
    /// </summary>
    private Vector3 startDeskPosition = new Vector3(0f, 0, 0f);

    private float yDeskOffSet = -69;
    public UILabel CCU;
    public GameObject giftDialog;
    public GameObject PopUpNhapSDT;
    public UISlider level;
    public GameObject msgChatTongdaiPrf;
    public GameObject parentChatTongdai;
    /// <summary>
    /// Running y cursor for the chat list, reset to 105 at the start of every MSGTongdai rebuild.
    /// </summary>
    private float chatIndex = 105f;
    private float yChatOfset = -30;
    public GameObject itemEventPrf;
    public GameObject parentItemEvent;
    /// <summary>
    /// Event tiles form a five-column grid using these horizontal and vertical steps.
    /// </summary>
    private float xOffEvent = 160;
    private float yOffEvent = -160;
    public GameObject lbLichsudoithuong;
    public GameObject lbTop;

    public GameObject newUserPrf;
    public GameObject newUserParent;
    /// <summary>
    /// History request addresses for list type 0 and type 1. As field initializers they capture
    /// UserInfo.userId when the component is constructed, not when the request is sent.
    /// </summary>
    private string lsDoithuongTC = "http://lobby.example/cashoutv2/historyApi.php?act=listitems&type=0&username=" + UserInfo.userId;
    private string lsDoithuongVP = "http://lobby.example/cashoutv2/historyApi.php?act=listitems&type=1&username=" + UserInfo.userId;
    /// <summary>
    /// Filled by OnReceivedPacket and drained one packet per frame by Update, so handlers run in
    /// arrival order.
    /// </summary>
    private Queue<GPacket> queue = new Queue<GPacket>();
    /// <summary>
    /// Horizontal spacing of the new-user strip, so user i sits at x = i * 60.
    /// </summary>
    private float xOffUser = 60;
    [HideInInspector]
    public bool isMessNgang = false;

    public PopupChooseAvatar PopupSelectAvatar;
    public UILabel noLsNapTheLb;

    /// <summary>
    /// Runs once when the lobby loads. Network replies to the requests sent here are only handled
    /// in Update, which starts after Awake returns, so building the map at the end of Awake is
    /// still early enough.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        isMessNgang = false;
        // Subscribes this object and removes NetworkModel's own handler, so lobby packets are
        // queued here instead of going to NetworkModel. JoinToDesk reverses both steps.
        NetworkModel.Instance.gnet.OnRecievedPacket += OnReceivedPacket;
        NetworkModel.Instance.gnet.OnRecievedPacket -= NetworkModel.Instance.OnReceivedPacket;
        SendGetCCU();
        SendNSU();
        // Draws the desk list cached in Settings from an earlier visit straight away, before a
        // fresh list arrives.
        ShowListDesk();

        PRXPackageSender.SendPackage_GetListAchievement(UserInfo.userId);
        PackageSender.ANCPackageData.SendPackage_GetListAnnounce(UserInfo.userId, 0, 100);
        CreateMap();

        // Keeps the device screen from dimming while the lobby is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GamePushNotification.PushNotification.OnCreate();
    }

    private void SendGetCCU()
    {
        CCUPackageSender.SendGetCCU();
    }

    /// <summary>
    /// Clears the map before filling it because Dictionary.Add throws on a duplicate key, so a
    /// second call would otherwise fail. Several commands share a handler, for example both MSG255
    /// and MSG-1 go to PopUpMsg.
    /// </summary>
    public void CreateMap()
    {
        processPackets.Clear();
        processPackets.Add("LGI1", Logout);
        processPackets.Add("MSG255", PopUpMsg);
        processPackets.Add("MSG-1", PopUpMsg);
        processPackets.Add("LGI-1", EventLoginOtherDevice);
        processPackets.Add("LGI255", EventLoginOtherDevice);
        processPackets.Add("ANC100", GetAnnounce);
        processPackets.Add("FENSANOR2", ReceiveJoinDesk);
        processPackets.Add("FENSANOR5", ReceiveViewDesk);
        processPackets.Add("GME6", ReceiveFindDesk);
        processPackets.Add("ACC1", ReceiveNapTien);
        processPackets.Add("ACC2", ReceiveMucthe);

        processPackets.Add("ACC4", GetKqNapthe);
        processPackets.Add("ACC6", GetKqNapBilling);
        processPackets.Add("MWE3", ResultUpdateInfo);
        processPackets.Add("MWE2", ChangePass);
        processPackets.Add("MWE1", ChangeInfo);
        processPackets.Add("MWE0", GetInfo);
        processPackets.Add("PRX88", ReceivePRX88);
        processPackets.Add("CCU0", GetCCU);
        processPackets.Add("TSA1",GetProcessDoithuong);
        processPackets.Add("TSA0", GetProcessMuaqua);
        processPackets.Add("ACC15", PopUpSdt);

        processPackets.Add("MSG11", MSGTongdai);
        processPackets.Add("FENSANOR1", Receive_ListDesk);
        processPackets.Add("FENSANOR6", ReceiveGoOut);
        processPackets.Add("NSU0",ReceiveNewUser);
        processPackets.Add("SVE3",GetCheckLockNaptien);
        processPackets.Add("THM4",GetAvatarUrl);
    }
    /// <summary>
    /// Handles the billing top-up result. When the JSON parses and carries both msg and code, the
    /// new balance is read from data.money and pushed to every open balance label, the card inputs
    /// are cleared, and msg is shown. A parsed reply of any shape then triggers an account-info
    /// request. A reply that does not parse shows a fixed billing error dialog instead.
    /// </summary>
    private void GetKqNapBilling(GPacket pcg)
    {
        JSONNode data = SimpleJSON.JSON.Parse(pcg.Content);
        LobbyView.Instance.ShowLoading(false);
        if (data != null)
        {
            JSONNode msg = data["msg"];
            
            JSONNode code=data["code"];
            if(msg!=null && code!=null)
            {
                // long.Parse throws if data.money is missing or not an integer, in which case the
                // account-info request below is not reached.
                long chip = long.Parse(data["data"]["money"].Value);
                UserInfo.chipsAmount = chip;
                // Each screen is checked for null because the profile and top-up screens only have
                // an instance while they exist.
                if (LobbyView.Instance != null)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(msg.Value, LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                    LobbyView.Instance.chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
                }
                if (ProfileScripts.Instance != null)
                {
                    ProfileScripts.Instance.chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";                   
                }
                if (NaptheScript.Instance != null)
                {
                    NaptheScript.Instance.iMathe.value = string.Empty;
                    NaptheScript.Instance.iSeri.value = string.Empty;
                }                
            }
            ACCPackageSender.GetAccInfo();
        }else{
            if (LobbyView.Instance != null){
                LobbyView.Instance.OnShowInfo_OkClick();
                LobbyView.Instance.OnShowInfo_HuyClick();
                LobbyView.Instance.okDialog.ShowDialog("Nạp Xu thông qua Google Billing gặp lỗi.", LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
            }
        }
    }

    /// <summary>
    /// Stores the first element of the reply, as text, in Settings.IsLockNaptien. A reply that does
    /// not convert to JsonData leaves the previous value untouched.
    /// </summary>
    public void GetCheckLockNaptien(GPacket pcg)
	{
        object onj = Json.Convert(pcg.Content);
        if (onj is LitJson.JsonData)
        {
			LitJson.JsonData data=(LitJson.JsonData)onj;
			Settings.IsLockNaptien=data[0].ToString();
		}
	}
	/// <summary>
	/// Passes the parsed upload-address reply to the avatar popup, which does the rest of the work.
	/// </summary>
	public void GetAvatarUrl(GPacket pcg) {
        PopupSelectAvatar.executeGetUploadUrlResult(SimpleJSON.JSON.Parse(pcg.Content));
    }
    /// <summary>
    /// Rebuilds the horizontal strip of new users. Each entry gets its avatar via UpdateItem plus
    /// the username, avatar link and coin text taken from the same JSON row.
    /// </summary>
    private void ReceiveNewUser(GPacket pcg)
    {
        object ob = Json.Convert(pcg.Content);
        // The strip is emptied before the reply type is checked, so a reply that is not JsonData
        // leaves it blank.
        UnityUtils.DestroyAllChildren(newUserParent);
        if (ob is LitJson.JsonData)
        {
            LitJson.JsonData data = (LitJson.JsonData)ob;
            for (int i = 0; i < data.Count; i++)
            {
                GameObject go = (GameObject)Instantiate(newUserPrf, Vector3.zero, Quaternion.identity);
                NewUserScript newUser = go.GetComponent<NewUserScript>();
                UpdateItem(data[i]["avatar"].ToString(), newUser.avata);
                newUser.username = data[i]["username"].ToString();
                newUser.linkAvata = data[i]["avatar"].ToString();                
                newUser.chip = data[i]["ncoin"].ToString();
                go.transform.parent = newUserParent.transform;
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                go.transform.localPosition = new Vector3(i * xOffUser, 0f, 0f);
            }
        }
    }

    private void SendNSU()
    {
        NSUPackageSender.SendGetNSU();
    }

    /// <summary>
    /// A leave reply is answered by asking the server for a fresh desk list. That reply arrives as
    /// FENSANOR1 and is handled by Receive_ListDesk.
    /// </summary>
    private void ReceiveGoOut(GPacket pcg)
    {
        FENSANORPackageSender.GetListDesk();        
    }
    /// <summary>
    /// Caches the converted desk list in Settings before drawing it. ShowListDesk reads only the
    /// cache, which lets the next Awake redraw the list before any reply arrives.
    /// </summary>
    private void Receive_ListDesk(GPacket pcg)
    {
        object ob = Json.Convert(pcg.Content);
        if(ob is JsonData)
        {
            Settings.JsonListDesk = (JsonData)ob;
            ShowListDesk();
        }
    }

    /// <summary>
    /// Rebuilds the chat list from an array of rows that each carry from_username and message. Rows
    /// are stacked by their label height rather than a fixed step, so long messages take more room.
    /// </summary>
    private void MSGTongdai(GPacket pcg)
    {
        LobbyView.Instance.ShowLoading(false);
        object ob = Json.Convert(pcg.Content);       
        if (ob is JsonData)
        {
            chatIndex = 105f;
            JsonData list = (JsonData)ob;
            UnityUtils.DestroyAllChildren(parentChatTongdai);
            for (int i = 0; i < list.Count; i++)
            {
                GameObject go = (GameObject)Instantiate(msgChatTongdaiPrf, Vector3.zero, Quaternion.identity);
                GameObject user = go.transform.Find("1.User").gameObject;
                user.GetComponent<UILabel>().text = list[i]["from_username"].ToString();
                GameObject chat = go.transform.Find("1.Chat").gameObject;
                chat.GetComponent<UILabel>().text = list[i]["message"].ToString();
                go.transform.parent = parentChatTongdai.transform;
                go.transform.localPosition = new Vector3(-390, chatIndex, 0f);
                go.transform.localScale = Vector3.one;
                // Moves the cursor down by the laid-out chat label height plus 10. A first message
                // at y = 105 with a label 40 high puts the next one at y = 55.
                chatIndex -= chat.GetComponent<UILabel>().height+10;
            }
        }
    }
    
    /// <summary>
    /// Only reacts to an error reply with a non-empty first property, showing it in a dialog. Any
    /// other reply just hides the loading indicator.
    /// </summary>
    private void ResultUpdateInfo(GPacket pcg)
    {
        LobbyView.Instance.ShowLoading(false);
        object ob = Json.Convert(pcg.Content);
        if (ob is ErrorObject)
        {
            ErrorObject err = (ErrorObject)ob;
            if(err.Property[0].Value.ToString()!=string.Empty)
            {
                LobbyView.Instance.OnShowInfo_OkClick();
                LobbyView.Instance.OnShowInfo_HuyClick();
                LobbyView.Instance.okDialog.ShowDialog(err.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
            }
        }
    }

    /// <summary>
    /// Shows the phone-number entry popup after the pair of LobbyView calls that the other handlers
    /// here also make before a dialog.
    /// </summary>
    private void PopUpSdt(GPacket pcg)
    {
        LobbyView.Instance.OnShowInfo_OkClick();
        LobbyView.Instance.OnShowInfo_HuyClick();
        PopUpNhapSDT.SetActive(true);
    }

    /// <summary>
    /// Handles the gift-purchase result. An error reply is parsed again with SimpleJSON; if it has
    /// a msg, that text is shown and the lobby state stays on TANGQUA. Otherwise, and for any
    /// non-error reply, the gift dialog and panel close, navigation returns to PROFILE and the
    /// user's assets are requested again.
    /// </summary>
    private void GetProcessMuaqua(GPacket pcg)
    {
        object ob = Json.Convert(pcg.Content);
        if (ob is ErrorObject)
        {
            JSONNode xmlDoc = SimpleJSON.JSON.Parse(pcg.Content);
            if (xmlDoc["msg"] != null)
            {
                LobbyView.Instance.okDialog.ShowDialog(
                    (String)xmlDoc["msg"], 
                    null, 
                    null, "ĐÓNG");

                giftDialog.SetActive(false);
                LobbyNavigation.CurrentGameState = LobbyState.TANGQUA;
            }
            else
            {
                giftDialog.SetActive(false);
                LobbyView.Instance.panelTangqua.SetActive(false);
                LobbyView.Instance.isBack = true;
                LobbyView.Instance.MovePanel();
                LobbyView.Instance.btnCall.SetActive(true);
                LobbyView.Instance.btnHelp.transform.localScale = Vector3.zero;
                LobbyView.Instance.isCloseTangqua = true;
                LobbyNavigation.CurrentGameState = LobbyState.PROFILE;
                // The asset reply comes back as PRX88 and is drawn by the PRXGameAssetContent
                // branch of ReceivePRX88.
                PRXPackageSender.SendPackage_GetAssets(UserInfo.userId);
            }
        }
        else
        {
            giftDialog.SetActive(false);
            LobbyView.Instance.panelTangqua.SetActive(false);
            LobbyView.Instance.isBack = true;
            LobbyView.Instance.MovePanel();
            LobbyView.Instance.btnCall.SetActive(true);
            LobbyView.Instance.btnHelp.transform.localScale = Vector3.zero;
            LobbyView.Instance.isCloseTangqua = true;
            LobbyNavigation.CurrentGameState = LobbyState.PROFILE;
            PRXPackageSender.SendPackage_GetAssets(UserInfo.userId);
        }
    }

    /// <summary>
    /// Handles the exchange result, whose outcome only arrives as an error object. Property 0 is
    /// shown as the message. When there are at least three properties and property 2 is a JSON
    /// object, its money field becomes the new balance on both balance labels.
    /// </summary>
    private void GetProcessDoithuong(GPacket pcg)
    {
        LobbyView.Instance.ShowLoading(false);
        LobbyView.Instance.OnShowInfo_HuyClick();
        object output = Json.Convert(pcg.Content);
        if (!(output is JsonData))
        {
            ErrorObject err = (ErrorObject)output;
            if (err is ErrorObject)
            {
                if (err.Property.Count > 0)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(err.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
                if (err.Property.Count > 2)
                {
                    if (err.Property[2].Value.GetJsonType() == JsonType.Object)
                    {

                        UserInfo.chipsAmount = long.Parse(err.Property[2].Value["money"].ToString());
                        LobbyView.Instance.chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
                        ProfileScripts.Instance.chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the first element of the reply followed by a fixed suffix on the CCU label. An error
    /// reply shows its first property in a dialog.
    /// </summary>
    private void GetCCU(GPacket pcg)
    {
        LobbyView.Instance.ShowLoading(false);
        object output = Json.Convert(pcg.Content);
        if (output is JsonData)
        {
            JsonData data = (JsonData)output;
            CCU.text = data[0].ToString()+ " người online";
        }
        else
        {
            ErrorObject err = (ErrorObject)output;
            if (err is ErrorObject)
            {
                if (err.Property.Count > 0)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(err.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }
    /// <summary>
    /// Receives every PRX88 reply and branches on the generic payload type that
    /// PRXPackageReceive.GetPRXDataObject produced. Each type goes to its list or tab builder, and
    /// the loading overlay is then hidden when present. A null result hides loading through
    /// ShowLoading, and an unrecognised type only hides the overlay.
    /// </summary>
    private void ReceivePRX88(GPacket packet)
    {
        // Swaps a local host prefix in the raw content for the lobby host before parsing, so any
        // addresses inside the payload point at the lobby host.
        string content = packet.Content.Replace("http://localhost", "http://lobby.example");

        object data1 = PRXPackageReceive.GetPRXDataObject(content);
        if (data1 != null)
        {
            if (data1 is PRXData<PRXGameAssetContent>)
            {
                PRXData<PRXGameAssetContent> item = (PRXData<PRXGameAssetContent>)data1;
                ProfileScripts.Instance.SetAssetUser(item.data);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<PRXDataContent>)
            {
                PRXData<PRXDataContent> item = (PRXData<PRXDataContent>)data1;
                ProfileScripts.Instance.SetAchievementUser(item.data.content.XOCDIA);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<DoithuongContent>)
            {
                
                PRXData<DoithuongContent> item = (PRXData<DoithuongContent>)data1;
                // Exchange tabs are built here. SetTabDoithuong then requests the first tab's
                // items, which come back through the item branches below.
                SetTabDoithuong(item);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<VatphamContent>) 
            {
                PRXData<VatphamContent> item = (PRXData<VatphamContent>)data1;
                List<PRXItemDoithuong> list = item.data.content;
                // Both the physical-item payload and the card payload carry lists of the same item
                // type, so both branches share SetItemDoithuong.
                SetItemDoithuong(list);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<ThecaoContent>)
            {
                PRXData<ThecaoContent> item = (PRXData<ThecaoContent>)data1;
                List<PRXItemDoithuong> list = item.data.content;
                SetItemDoithuong(list);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<LsDoithuongContent>)
            {
                PRXData<LsDoithuongContent> item = (PRXData<LsDoithuongContent>)data1;
                // The history tab row is built first. Its first tab's request then returns as
                // either the card-history or item-history payload handled below.
                SetTabLsDoithuong(item);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<LsThecaoContent>)
            {
                PRXData<LsThecaoContent> item = (PRXData<LsThecaoContent>)data1;
                SetItemTcLsDoithuong(item);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<LsVatphamContent>)
            {
                PRXData<LsVatphamContent> item = (PRXData<LsVatphamContent>)data1;
                SetItemVpLsDoithuong(item);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<LsNaptheContent>)
            {
                PRXData<LsNaptheContent> item = (PRXData<LsNaptheContent>)data1;
                SetItemLsNapthe(item);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<TopContent>)
            {
                PRXData<TopContent> item = (PRXData<TopContent>)data1;
                SetItemTop(item);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<ThongbaoContent>)
            {
                PRXData<ThongbaoContent> item = (PRXData<ThongbaoContent>)data1;
                SetItemThongbao(item);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<CateGifContent>)
            {
                PRXData<CateGifContent> item = (PRXData<CateGifContent>)data1;
                // Gift categories arrive first. SetTabCateGift requests the first category's
                // items, which come back as ItemGiftContent.
                SetTabCateGift(item);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<ItemGiftContent>)
            {
                PRXData<ItemGiftContent> item = (PRXData<ItemGiftContent>)data1;
                List<PRXItemGift> list = item.data.content;
                SetItemTangqua(list);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<HuyVPContent>)
            {
                PRXData<HuyVPContent> item = (PRXData<HuyVPContent>)data1;
                // A cancel result updates the balance and requests the matching history list
                // again, so the list redraws from that second reply.
                ProcessHuyVP(item);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<HuyTCContent>)
            {
                PRXData<HuyTCContent> item = (PRXData<HuyTCContent>)data1;
                ProcessHuyThe(item);
                if (LobbyView.Instance.loading != null)
                {
                    LobbyView.Instance.loading.SetActive(false);
                }
            }
            else if (data1 is PRXData<EventContent>)
            {
                // Event data also switches the lobby to the EVENT state, reveals the event panel
                // and hides the desk list and the horizontal message strip. Unlike the other
                // branches, this one does not null-check the loading overlay.
                PRXData<EventContent> item = (PRXData<EventContent>)data1;
                GetItemEvent(item);
                LobbyView.Instance.panelEvent.alpha = 1f;
                LobbyNavigation.CurrentGameState = LobbyState.EVENT;
                LobbyView.Instance.scrollViewDesk.SetActive(false);
                LobbyView.Instance.scrollMessNgang.SetActive(false);
                LobbyView.Instance.loading.SetActive(false);
            }
            else
            {
                LobbyView.Instance.loading.SetActive(false);
            }
        }
        else
        {
           LobbyView.Instance.ShowLoading(false);
        }
    }

    /// <summary>
    /// Builds the event grid from positional JSON rows, where column 5 is the image address, column
    /// 1 the name and column 4 the link stored on the tile.
    /// </summary>
    private void GetItemEvent(PRXData<EventContent> data)
    {
        JsonData contents = data.data.content;
        if (contents is JsonData)
        {
            UnityUtils.DestroyAllChildren(parentItemEvent); 
            for (int i = 0; i < contents.Count; i++)
            {
                GameObject go = (GameObject)Instantiate(itemEventPrf, Vector3.zero, Quaternion.identity);
                EventScript eventItem = go.GetComponent<EventScript>();
                UpdateItem(contents[i][5].ToString(), eventItem.item);
                eventItem.lbEvent.text = contents[i][1].ToString();//event name
                eventItem.url = contents[i][4].ToString();// moreInfo
                go.transform.parent = parentItemEvent.transform;
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                // Five tiles per row, so tile 6 lands at (1 * 160, 1 * -160) = (160, -160).
                go.transform.localPosition = new Vector3((i % 5) * xOffEvent, (i / 5) * yOffEvent, 0f);
            }
        }
    }

    /// <summary>
    /// On error code 0 the returned ncoin becomes the balance, both balance labels refresh, and the
    /// type 0 history is requested again so the cancelled entry redraws with its new status.
    /// </summary>
    private void ProcessHuyThe(PRXData<HuyTCContent> data)
    {
        if (data.data.content.error == 0)
        {
            UserInfo.chipsAmount = data.data.content.ncoin;
            LobbyView.Instance.chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
            ProfileScripts.Instance.chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
            PRXPackageSender.SendPackage_GetItemLsDoithuong(lsDoithuongTC);
        }
    }

    /// <summary>
    /// Same flow as ProcessHuyThe, but it refreshes the type 1 history list.
    /// </summary>
    private void ProcessHuyVP(PRXData<HuyVPContent> data)
    {
        if (data.data.content.error == 0)
        {
            UserInfo.chipsAmount = data.data.content.ncoin;
            LobbyView.Instance.chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
            ProfileScripts.Instance.chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
            PRXPackageSender.SendPackage_GetItemLsDoithuong(lsDoithuongVP);
        }
    }

    /// <summary>
    /// Rebuilds the gift-category tabs and records each tab object in lstCateGift. It then selects
    /// the first category by requesting its items, giving its tab the selected sprite and showing
    /// loading, which ReceivePRX88 hides when the items arrive. The reply must contain at least one
    /// category because index 0 is read after the loop.
    /// </summary>
    private void SetTabCateGift(PRXData<CateGifContent> content)
    {
        List<PRXTangquaDetail> cates = content.data.content.cates;
        UnityUtils.DestroyAllChildren(parentTangqua); 
        lstCateGift.Clear();
        for (int i = 0; i < cates.Count; i++)
        {
            GameObject go = (GameObject)Instantiate(cateGiftPrf, Vector3.zero, Quaternion.identity);
            lstCateGift.Add(go);
            TangquaObject item = go.GetComponent<TangquaObject>();
            item.cateName.text = cates[i].cate_name.ToUpper();
            item.id = cates[i].cate_id;
            go.transform.parent = parentTangqua.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = startCateGiftPosition +
                        new Vector3(i * xOffCategift, 0f, 0f);
        }
        PRXPackageSender.SendPackage_GetItemTangqua(cates[0].url);
        lstCateGift[0].GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
        LobbyView.Instance.ShowLoading(true);
    }

    /// <summary>
    /// On success the first element is shown with BackSetting as the OK action, so closing the
    /// dialog also leaves the settings screen. Errors show property 0 with the default close
    /// action.
    /// </summary>
    private void ChangeInfo(GPacket pcg)
    {
        LobbyView.Instance.ShowLoading(false);
        object ob = Json.Convert(pcg.Content);
        if (ob is JsonData)
        {
            JsonData data = (JsonData)ob;
            if (data.Count > 0)
            {
                LobbyView.Instance.okDialog.ShowDialog(data[0].ToString(), BackSetting, null, "ĐÓNG");
            }
        }
        else
        {
            ErrorObject err = (ErrorObject)ob;
            if (err is ErrorObject)
            {
                if (err.Property.Count > 0)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(err.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// OK callback for a successful info change: it closes the dialog through LobbyView and then
    /// runs the same back navigation as the back button.
    /// </summary>
    private void BackSetting()
    {
        LobbyView.Instance.OnShowInfo_OkClick();
        LobbyView.Instance.btnBack_Click();
    }
    /// <summary>
    /// Fills the settings phone field from element 1 and the email field from element 2 of the
    /// reply. Element 0 is not read here.
    /// </summary>
    private void GetInfo(GPacket pcg)
    {
        LobbyView.Instance.ShowLoading(false);
        object ob = Json.Convert(pcg.Content);
        if (ob is JsonData)
        {
            JsonData data = (JsonData)ob;
            if (data.Count > 0)
            {
                SettingScript.Instance.iPhone.value = data[1].ToString();
                SettingScript.Instance.iEmail.value = data[2].ToString();
            }
        }
        else
        {
            ErrorObject err = (ErrorObject)ob;
            if (err is ErrorObject)
            {
                if (err.Property.Count > 0)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(err.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// A successful reply shows its first element and clears all three password inputs. The inputs
    /// are cleared for any JsonData reply, even an empty one.
    /// </summary>
    private void ChangePass(GPacket pcg)
    {
        LobbyView.Instance.ShowLoading(false);
        object ob = Json.Convert(pcg.Content);
        if (ob is JsonData)
        {
            JsonData data = (JsonData)ob;
            if (data.Count > 0)
            {
                LobbyView.Instance.OnShowInfo_OkClick();
                LobbyView.Instance.OnShowInfo_HuyClick();
                LobbyView.Instance.okDialog.ShowDialog(data[0].ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
            }
            SettingScript.Instance.iOldPass.value = string.Empty;
            SettingScript.Instance.iNewpass.value = string.Empty;
            SettingScript.Instance.iReNewpass.value = string.Empty;
        }
        else
        {
            ErrorObject err = (ErrorObject)ob;
            if (err is ErrorObject)
            {
                if (err.Property.Count > 0)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(err.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// Handles a card top-up result: element 0 is the message and element 1 the new balance, parsed
    /// as a long and shown on both balance labels. The card code and serial inputs are then
    /// cleared. Any JsonData reply also triggers an account-info request.
    /// </summary>
    private void GetKqNapthe(GPacket pcg)
    {
        
        object ob = Json.Convert(pcg.Content);
        LobbyView.Instance.ShowLoading(false);
        if (ob is JsonData)
        {
            JsonData data = (JsonData)ob;
            if (data.Count > 0)
            {
                LobbyView.Instance.OnShowInfo_OkClick();
                LobbyView.Instance.OnShowInfo_HuyClick();
                LobbyView.Instance.okDialog.ShowDialog(data[0].ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                UserInfo.chipsAmount = long.Parse(data[1].ToString());
                LobbyView.Instance.chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
                ProfileScripts.Instance.chip.text = Settings.FormatMoney(UserInfo.chipsAmount) + " Xu";
                NaptheScript.Instance.iMathe.value = string.Empty;
                NaptheScript.Instance.iSeri.value = string.Empty;
            }
            ACCPackageSender.GetAccInfo();
        }
        else
        {
            ErrorObject err = (ErrorObject)ob;
            if (err is ErrorObject)
            {
                ErrorObject obj = err;
                if (obj.Property.Count > 0)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(obj.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// Builds one tab per card type returned by thecaoItem.GetListThecao. It then pre-selects the
    /// first type by requesting its denominations and recording its id on NaptheScript. It also
    /// highlights that tab, opens the denomination panel and sets the panel title.
    /// </summary>
    private void ReceiveNapTien(GPacket pcg)
    {
        object ob = Json.Convert(pcg.Content);
        if (ob is JsonData)
        {
           lstThe= thecaoItem.GetListThecao(ob);
           UnityUtils.DestroyAllChildren(parentThecao); 
           lstGoNaptien.Clear();
            for (int i = 0; i < lstThe.Count; i++)
            {
                GameObject go = (GameObject)Instantiate(thecaoPrf, Vector3.zero, Quaternion.identity);
                lstGoNaptien.Add(go);
                thecaoObject item = go.GetComponent<thecaoObject>();
                item.theItem = lstThe[i];
                loaithe = lstThe[i].typeName;
                // Only the card type whose id equals the literal in this check turns on its tab's
                // highlight child, and only when the prefab has one.
                if(item.gNew!=null && lstThe[i].id=="BIT*"){
                    item.gNew.SetActive(true);
                }
                item.UpdateInfomation();
                go.transform.parent = parentThecao.transform;
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                go.transform.localPosition = startThecaoPosition + 
                        new Vector3((i % 8) * xOffThecao, 0f, 0f);
            }
            if (lstThe.Count > 0)
            {
                // The denomination reply arrives as ACC2 and is drawn by ReceiveMucthe.
                ACCPackageSender.GetMucthe(lstThe[0].id, lstThe[0].type);
                NaptheScript.Instance.idThecao = lstThe[0].id;
                lstGoNaptien[0].GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
                NaptheScript.Instance.panelMucthe.SetActive(true);
                NaptheScript.Instance.lblTitNapthe.text = lstThe[0].typeName;
            }
        }
        else
        {

            ErrorObject err = (ErrorObject)ob;
            if (err is ErrorObject)
            {
                ErrorObject obj = err;
                if (obj.Property.Count > 0)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(obj.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the denomination grid. A JsonData reply is read as card denominations. Otherwise
    /// the content is parsed with SimpleJSON and read as billing packages, and only when that parse
    /// returns null does an ErrorObject reply show its message.
    /// </summary>
    private void ReceiveMucthe(GPacket pcg)
    {
        object ob = Json.Convert(pcg.Content);
        if (ob is JsonData)
        {
            lstMenhgia = MenhgiaItem.GetListThecao(ob);
            UnityUtils.DestroyAllChildren(parentMenhgia); 
            for (int i = 0; i < lstMenhgia.Count; i++)
            {
                GameObject go = (GameObject)Instantiate(menhgiaPrf, Vector3.zero, Quaternion.identity);
                menhgiaObject item = go.GetComponent<menhgiaObject>();
                item.menhgiaItem = lstMenhgia[i];
                item.UpdateInfomation();
                go.transform.parent = parentMenhgia.transform;
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                // Five per row, so item 5 starts the second row at (-440, 95 - 220) = (-440,
                // -125).
                go.transform.localPosition = startMucthePosition +
                    new Vector3((i % 5) * xThecaoOfset, (i / 5) * yThecaoOfset, 0f);
            }
        }
        else
        {
            UnityUtils.DestroyAllChildren(parentMenhgia);
            JSONNode output=SimpleJSON.JSON.Parse(pcg.Content);
            if (output != null)
            {
                lstMenhgia = MenhgiaItem.GetListBilling(output);
                for (int i = 0; i < lstMenhgia.Count; i++)
                {
                    GameObject go = (GameObject)Instantiate(menhgiaPrf, Vector3.zero, Quaternion.identity);
                    menhgiaObject item = go.GetComponent<menhgiaObject>();
                    item.menhgiaItem = lstMenhgia[i];
                    item.UpdateInfomation();
                    go.transform.parent = parentMenhgia.transform;
                    go.transform.localScale = new Vector3(1f, 1f, 1f);
                    go.transform.localPosition = startMucthePosition +
                        new Vector3((i % 5) * xThecaoOfset, (i / 5) * yThecaoOfset, 0f);
                }
            }
            else if (ob is ErrorObject)
            {
                ErrorObject obj = (ErrorObject)ob;
                if (obj.Property.Count > 0)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(obj.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// A found desk's id is taken from element 3, saved as Settings.currentDeskId, and joined at
    /// once with -1 as the second argument. The join reply comes back as FENSANOR2. On error, a
    /// two-property object shows property 1 and any other shows property 0.
    /// </summary>
    public void ReceiveFindDesk(GPacket pcg)
    {
        LobbyView.Instance.ShowLoading(false);
        object ob = Json.Convert(pcg.Content);
        if (ob is JsonData)
        {
            JsonData data = (JsonData)ob;
            Settings.currentDeskId = data[3].ToString();
            FENSANORPackageSender.JoinToDesk(Settings.currentDeskId, -1);
        }
        else if (ob is ErrorObject)
        {
            ErrorObject obj = (ErrorObject)ob;
            if (obj.Property.Count == 2)
            {
                LobbyView.Instance.OnShowInfo_OkClick();
                LobbyView.Instance.OnShowInfo_HuyClick();
                LobbyView.Instance.okDialog.ShowDialog(obj.Property[1].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
            }
            else
            {
                LobbyView.Instance.OnShowInfo_OkClick();
                LobbyView.Instance.OnShowInfo_HuyClick();
                LobbyView.Instance.okDialog.ShowDialog(obj.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
            }
        }
    }
    /// <summary>
    /// A viewing reply is accepted only when its JSON has an ok key. It sets spectator flags
    /// (viewing on, not sitting) and loads the game through JoinToDesk. Errors hide loading and use
    /// the same property 1 or property 0 rule as ReceiveFindDesk.
    /// </summary>
    public void ReceiveViewDesk(GPacket pcg)
    {
        object ob = Json.Convert(pcg.Content);
        if (ob is JsonData)
        {
            JSONNode output=SimpleJSON.JSON.Parse(pcg.Content);
            if (output["ok"] != null)
            {
                Settings.IsView = true;
                Settings.PlayerSitting = false;
                jsonObject = ob;
                JoinToDesk();
            }
        }
        else if (ob is ErrorObject)
        {
            LobbyView.Instance.ShowLoading(false);
            ErrorObject obj = (ErrorObject)ob;
            if (obj.Property.Count == 2)
            {
                LobbyView.Instance.OnShowInfo_OkClick();
                LobbyView.Instance.OnShowInfo_HuyClick();
                LobbyView.Instance.okDialog.ShowDialog(obj.Property[1].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
            }
            else
            {
                LobbyView.Instance.OnShowInfo_OkClick();
                LobbyView.Instance.OnShowInfo_HuyClick();
                LobbyView.Instance.okDialog.ShowDialog(obj.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
            }
        }
    }
    /// <summary>
    /// A reply whose first element is the string -1 is ignored without hiding loading. Otherwise an
    /// ok key sets seated flags (viewing off, sitting on) and loads the game. Errors use the same
    /// property 1 or property 0 rule as the other desk handlers.
    /// </summary>
    public void ReceiveJoinDesk(GPacket pcg)
    {
        object ob = Json.Convert(pcg.Content);
        if (ob is JsonData)
        {
            JsonData data = (JsonData)ob;
            if (data.Count > 0)
            {
                if (data[0].ToString() == "-1")
                {
                    return;
                }
            }
            JSONNode output = SimpleJSON.JSON.Parse(pcg.Content);
            if (output["ok"] != null)
            {
                Settings.IsView = false;
                Settings.PlayerSitting = true;
                jsonObject = ob;
                JoinToDesk();
            }
        }
        else
        {
            LobbyView.Instance.ShowLoading(false);
            ErrorObject err = (ErrorObject)ob;
            if (err is ErrorObject)
            {
                if (err.Property.Count == 2)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(err.Property[1].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
                else
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(err.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// Stores the join or view reply in Settings for the game scene and hands packet handling back
    /// to NetworkModel, undoing the swap made in Awake. It then loads the game scene. jsonObject
    /// must already hold a JsonData value, because the cast throws otherwise.
    /// </summary>
    public void JoinToDesk()
    {
        Settings.JsonObjectStartGame = (JsonData)jsonObject;
        NetworkModel.Instance.gnet.OnRecievedPacket += NetworkModel.Instance.OnReceivedPacket;
        NetworkModel.Instance.gnet.OnRecievedPacket -= OnReceivedPacket;
        Application.LoadLevel("XOC");
    }

    /// <summary>
    /// Redraws the desk list from Settings.JsonListDesk and does nothing when it is null. The list
    /// is emptied, one desk prefab is created per model, and then UIGrid repositions the rows and
    /// the scroll view returns to its start.
    /// </summary>
    private void ShowListDesk()
    {
        if (Settings.JsonListDesk != null)
        {
            lstDesk = Desk.GetListDesk(Settings.JsonListDesk);
            UnityUtils.DestroyAllChildren(DeskGrid);
            for (int i = 0; i < lstDesk.Count; i++)
            {
                // The static DeskGameObject.isBg is set just before each desk is created and
                // filled: true for even rows and false for odd rows.
                if (i % 2 == 0)
                {
                    DeskGameObject.isBg = true;
                }
                else
                {
                    DeskGameObject.isBg = false;
                }
                GameObject go = (GameObject)Instantiate(deskPrf, Vector3.zero, Quaternion.identity);
                DeskGameObject item = go.GetComponent<DeskGameObject>();
                item.GameDesk = lstDesk[i];
                item.UpdateInfomation();
                go.transform.parent = DeskGrid.transform;
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                go.transform.localPosition = startDeskPosition +
                                        new Vector3(0f, i * yDeskOffSet, 0f);
                go.SetActive(true);   
                
            }
            DeskGrid.GetComponent<UIGrid>().Reposition();
            lstDeskContainer.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    /// <summary>
    /// Looks up the packet command in processPackets and invokes the matching handler. Commands
    /// with no entry are dropped without any message.
    /// </summary>
    public void Process(GPacket pcg)
    {
        string key = pcg.Command;
        if (processPackets.ContainsKey(key))
        {            
            processPackets[key](pcg);
        }
    }

    /// <summary>
    /// Handler attached to the network connection's receive event. It only queues the packet, so
    /// all handling takes place later in Update.
    /// </summary>
    public void OnReceivedPacket(GNet gnet, GPacket packet, object context)
    {
        queue.Enqueue(packet);
    }

    /// <summary>
    /// Handles at most one queued packet per frame, so a burst of five packets takes five frames to
    /// clear.
    /// </summary>
    void Update()
    {
        if (queue.Count > 0)
        {
            GPacket packet = queue.Dequeue();
            Process(packet);
        }
    }

    /// <summary>
    /// Handles announcement replies. The content is first converted as a list object. If that
    /// conversion fails with the Json conversion error, it is converted again as a
    /// single-announcement detail and shown through ShowMailDetail. Loading is hidden at the end on
    /// every path.
    /// </summary>
    private void GetAnnounce(GPacket pcg)
    {
        object output = Json.Convert<PackageSender.ANCObject>(pcg.Content);
        if (output is PackageSender.ANCObject)
        {
            // The badge is shown with empty text here. The branches below then either hide it or
            // set its unread count.
            sprNumberMessage.SetActive(true);
            if (sprNumberMessage.GetComponentInChildren<UILabel>() != null)
            {
                sprNumberMessage.GetComponentInChildren<UILabel>().text = string.Empty;
            }
            PackageSender.ANCObject mailData = (PackageSender.ANCObject)output;
            // A non-empty msg on the list object hides both the message container and the badge,
            // even if data is present.
            if (!string.IsNullOrEmpty(mailData.msg))
            {
                sprMessageContainer.SetActive(false);
                sprNumberMessage.SetActive(false);
            }
            else if (mailData.data != null && mailData.data.Length > 0)
            {
                sprMessageContainer.SetActive(true);
                sprNumberMessage.SetActive(true);
                if (sprNumberMessage.GetComponentInChildren<UILabel>() != null)
                {   
                    // Unread count equals the message count minus the messages whose trimmed id
                    // appears in the stored read list for this user. With five messages of which
                    // ids 2 and 4 are stored, the badge shows 3, and at 0 it is hidden.
                    int count = mailData.data.Length;
                    Settings.ReadReadMsgId();
                    var arrayId = Settings.ReadMessagesId[UserInfo.userId].AsArray;

                    // A user with no stored read list gets an empty one stored under their id, so
                    // the loop below runs zero times and every message counts as unread.
                    if (arrayId == null)
                    {
                        arrayId = new JSONArray();
                        Settings.ReadMessagesId[UserInfo.userId] = arrayId;
                    }

                    for (int i = 0, length = mailData.data.Length; i < length; i++)
                    {
                        string thisId = mailData.data[i].id.ToString().Trim();

                        for (int j = 0, lengthJ = arrayId.Count; j < lengthJ; j++)
                        {
                            string readId = arrayId[j].Value.Trim();

                            if (readId.Equals(thisId))
                            {
                                count--;
                                // Stops at the first match, so duplicate ids in the read list
                                // still lower the count by one per message.
                                break;
                            }
                        }
                    }
                    if (count > 0)
                    {
                        sprNumberMessage.GetComponentInChildren<UILabel>().text = count.ToString();
                    }
                    else
                    {
                        sprNumberMessage.SetActive(false);
                    }
                }
                if (MessageContainer.Instance != null)
                {
                    // The message list screen receives the full data only when it currently
                    // exists.
                    MessageContainer.Instance.SetMessageData(mailData);
                }
            }
            else
            {
                sprMessageContainer.SetActive(false);
                sprNumberMessage.SetActive(false);
            }
            
        }
        else if (output is ErrorProperty)
        {
            ErrorProperty errorPro = (ErrorProperty)output;
            if (errorPro.Key == "Error" && errorPro.Value.ToString() == "Convert Json Error")
            {
                object jsDetailOutput = Json.Convert<PackageSender.ANCDetailObject>(pcg.Content);
                if (jsDetailOutput is PackageSender.ANCDetailObject)
                {
                    PackageSender.ANCDetailObject jsDetailObj = (PackageSender.ANCDetailObject)jsDetailOutput;
                    ShowMailDetail(jsDetailObj);
                }
            }
        }
        LobbyView.Instance.ShowLoading(false);
    }

    /// <summary>
    /// Opens one notice's detail view. The mode depends on isMessNgang: when true the notice panel
    /// is activated with its home and help buttons adjusted before MovePanel, and when false only
    /// the notice scroll list is made transparent. Either way the detail body and title are filled
    /// and the state becomes THONGBAODETAIL.
    /// </summary>
    private void ShowMailDetail(PackageSender.ANCDetailObject jsDetail)
    {       
        if(isMessNgang){
            LobbyView.Instance.panelThongbao.SetActive(true);
            LobbyView.Instance.isBack = false;
            LobbyView.Instance.btnHome.SetActive(false);
            LobbyView.Instance.btnCall.SetActive(true);
            LobbyView.Instance.btnHelp.transform.localScale = Vector3.zero;
            LobbyView.Instance.MovePanel();
        }else{
            ThongbaoScript.Instance.scrollThongbao.alpha = 0;
        }
        ThongbaoScript.Instance.panelThongbaoContent.SetActive(false);
        ThongbaoScript.Instance.panelThongbaoContentDetail.SetActive(true);
        ThongbaoScript.Instance.content.gameObject.SetActive(true);
        ThongbaoScript.Instance.content.text=jsDetail.data.content;		
        LobbyView.Instance.titleLabel.text = jsDetail.data.title;
        LobbyNavigation.CurrentGameState = LobbyState.THONGBAODETAIL;
    }

    /// <summary>
    /// Shows the server text for a login from another device. Closing the dialog runs
    /// OnLoginOtherDevice_OkClick, which sends the player back to the login scene.
    /// </summary>
    private void EventLoginOtherDevice(GPacket pcg)
    {
        object ob = Json.Convert(pcg.Content);
        if (ob is JsonData)
        {
            JsonData data = (JsonData)ob;
            if (data.Count > 0)
            {
                if (data.Count > 0)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(data[0].ToString(), OnLoginOtherDevice_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// Ends the local session: hides the dialog, clears the user id, marks the user as a guest in
    /// memory and in saved data, and loads the Login scene.
    /// </summary>
    private void OnLoginOtherDevice_OkClick()
    {
        LobbyView.Instance.okDialog.HideDialog();
        UserInfo.userId = string.Empty;
        UserInfo.isGuest = true;
        SaveDataInfo.IsGuest = 1;
        Application.LoadLevel("Login");
    }

    /// <summary>
    /// Shows the first element of a server message in a dialog when that element is not empty. Any
    /// other shape of reply is ignored.
    /// </summary>
    private void PopUpMsg(GPacket pcg)
    {
        object ob = Json.Convert(pcg.Content);
        if (ob is JsonData)
        {
            JsonData data = (JsonData)ob;
            if (data.Count > 0)
            {
                if (data[0].ToString() != string.Empty)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(data[0].ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
        }
    }

    /// <summary>
    /// Both outcomes clear the saved user name and session, mark the user as a guest and load
    /// Login. An error reply shows its first property just before the scene change.
    /// </summary>
    private void Logout(GPacket pcg)
    {
        object ob = Json.Convert(pcg.Content);
        if (ob is JsonData)
        {
            SaveDataInfo.UserName = string.Empty;
            SaveDataInfo.SessionId = string.Empty;
            UserInfo.isGuest = true;
            SaveDataInfo.IsGuest = 1;
            Application.LoadLevel("Login");
        }
        else
        {
            ErrorObject err = (ErrorObject)ob;
            if (err is ErrorObject)
            {
                if (err.Property.Count > 0)
                {
                    LobbyView.Instance.OnShowInfo_OkClick();
                    LobbyView.Instance.OnShowInfo_HuyClick();
                    LobbyView.Instance.okDialog.ShowDialog(err.Property[0].Value.ToString(), LobbyView.Instance.OnShowInfo_OkClick, null, "ĐÓNG");
                }
            }
            SaveDataInfo.UserName = string.Empty;
            SaveDataInfo.SessionId = string.Empty;
            UserInfo.isGuest = true;
            SaveDataInfo.IsGuest = 1;
            Application.LoadLevel("Login");
        }
    }
    /// <summary>
    /// Rebuilds the notice list. The empty-state label is shown only when there are no notices.
    /// Each row carries the title, address, id and category. Afterwards the container's local
    /// position and the clip offset of its UIPanel are reset so the list shows from the top.
    /// </summary>
    private void SetItemThongbao(PRXData<ThongbaoContent> content)
    {
        List<PrxThongbaoItem> item = content.data.content.data;
        UnityUtils.DestroyAllChildren(parentThongBao); 
        if (item.Count == 0)
        {
            ThongbaoScript.Instance.lbthongbao.SetActive(true);
        }
        else
        {
            ThongbaoScript.Instance.lbthongbao.SetActive(false);
        }
        for (int i = 0; i < item.Count; i++)
        {
            GameObject go = (GameObject)Instantiate(ThongbaoScript.Instance.prfMessThongBao, Vector3.zero, Quaternion.identity);             
            ThongbaoItem itemMess = go.GetComponent<ThongbaoItem>();
            itemMess.lbMessage.text = item[i].title;
            itemMess.url = item[i].url;
            itemMess.id = item[i].id;
            itemMess.SetCateId(item[i].cate_id);
            go.transform.parent = parentThongBao.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = startThongbaoPosition +
                    new Vector3(0f, i * yTbaoOffSet, 0f); 
        }
        parentThongBao.transform.localPosition = Vector3.zero;
        parentThongBao.GetComponent<UIPanel>().clipOffset=new Vector2(0,134);
    }

    /// <summary>
    /// Rebuilds the top list. The ncoin and money fields arrive as strings and are parsed as long
    /// for formatting, so a non-numeric value throws. The empty label is hidden first and shown
    /// again after the loop only when no rows were built.
    /// </summary>
    private void SetItemTop(PRXData<TopContent> content)
    {
        List<PrxTopItem> item = content.data.content.data;
        lbTop.SetActive(false);
        UnityUtils.DestroyAllChildren(parentTop);
        for (int i = 0; i < item.Count; i++)
        {
            GameObject go = (GameObject)Instantiate(itemTopPrf, Vector3.zero, Quaternion.identity);
            TopItem itemTop = go.GetComponent<TopItem>();
            itemTop.username.text = item[i].username;
            itemTop.ncoin.text = Settings.FormatMoney(long.Parse(item[i].ncoin)) + " Xu";
            itemTop.money.text = Settings.FormatMoney(long.Parse(item[i].money)) + " Xu";            
            UpdateItem(item[i].avatar, itemTop.avta);
            go.transform.parent = parentTop.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = startTopPosition +
                    new Vector3(0f, i * yOffTop, 0f); 
            go.SetActive(true);
        }
        if (item.Count == 0)
        {
            lbTop.SetActive(true);
        }
        parentTop.transform.localPosition = Vector3.zero;
        parentTop.GetComponent<UIPanel>().clipOffset = new Vector2(0, 128);
    }

    /// <summary>
    /// Rebuilds the exchange-history tabs and stores each tab's type. It then requests the first
    /// tab's list, adding the current user id to that tab's address, highlights it and shows
    /// loading until ReceivePRX88 gets the reply.
    /// </summary>
    private void SetTabLsDoithuong(PRXData<LsDoithuongContent> content)
    {
        List<PRXLsDoithuongDetail> cates = content.data.content.cates;
        UnityUtils.DestroyAllChildren(parentLsDoithuong);
        lstGoLsDoithuong.Clear();
        for (int i = 0; i < cates.Count; i++)
        {
            GameObject go = (GameObject)Instantiate(lsdoithuongPrf, Vector3.zero, Quaternion.identity);
            lstGoLsDoithuong.Add(go);
            LSDoithuongObject item = go.GetComponent<LSDoithuongObject>();
            item.title.text = cates[i].cate_name.ToUpper();
            item.type = cates[i].type;
            go.transform.parent = parentLsDoithuong.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = startDoithuongPosition + new Vector3(i%4 * xOffDoithuong, 0f, 0f);
        }
        PRXPackageSender.SendPackage_GetItemLsDoithuong(cates[0].url + "&username=" + UserInfo.userId);
        lstGoLsDoithuong[0].GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
        LobbyView.Instance.ShowLoading(true);
    }

    /// <summary>
    /// Rebuilds the exchange item grid. ncoin is a string, parsed as long for display and also kept
    /// raw in xuSend. Assigning item.name renames the created GameObject after the item, because a
    /// Component's name is its GameObject's name.
    /// </summary>
    private void SetItemDoithuong(List<PRXItemDoithuong> list)
    {
        UnityUtils.DestroyAllChildren(parentItemDoithuong); 
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = (GameObject)Instantiate(itemDoithuongPrf, Vector3.zero, Quaternion.identity);
            DoithuongItem item = go.GetComponent<DoithuongItem>();
            item.xu.text = Settings.FormatMoney(long.Parse(list[i].ncoin)) + " Xu";
            item.vatpham.text = list[i].item_name;
            item.name = list[i].item_name;
            item.xuSend = list[i].ncoin;
            item.idSend = list[i].item_id;
            UpdateItem(list[i].item_url_large, item.item);
            go.transform.parent = parentItemDoithuong.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = startItemdoiquaPosition +
                    new Vector3((i % 5) * xThecaoOfset, (i / 5) * yThecaoOfset, 0f);
        }
        parentItemDoithuong.transform.localPosition = Vector3.zero;
        parentItemDoithuong.GetComponent<UIPanel>().clipOffset = new Vector2(0, 100);
       
    }

    /// <summary>
    /// Same layout as SetItemDoithuong for gifts. Here ncoin is already numeric, and both image
    /// addresses are stored on the item while the large one is also downloaded.
    /// </summary>
    private void SetItemTangqua(List<PRXItemGift> list)
    {
        UnityUtils.DestroyAllChildren(parentItemTangqua);
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = (GameObject)Instantiate(itemTangquaPrf, Vector3.zero, Quaternion.identity);
            TangquaItem item = go.GetComponent<TangquaItem>();
            item.xu.text = Settings.FormatMoney(list[i].ncoin) + " Xu";
            item.vatpham.text = list[i].item_name;
            item.name = list[i].item_name;
            item.xuSend = list[i].ncoin;
            item.idSend = list[i].item_id;
            item.url = list[i].item_url;
            item.url_large = list[i].item_url_large;
            UpdateItem(list[i].item_url_large, item.item);
            go.transform.parent = parentItemTangqua.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = startItemdoiquaPosition +
                    new Vector3((i % 5) * xThecaoOfset, (i / 5) * yThecaoOfset, 0f);
           
        }
        parentItemTangqua.transform.localPosition = Vector3.zero;
        parentItemTangqua.GetComponent<UIPanel>().clipOffset = new Vector2(0, 90);
    }

    /// <summary>
    /// Appends one row per top-up record, numbered from 1 and stepping down by ylsItemOfset, then
    /// toggles the empty label on the record count. The time label is written more than once and
    /// ends with the raw time string.
    /// </summary>
    private void SetItemLsNapthe(PRXData<LsNaptheContent> content)
    {
        List<PRXItemLsNapthe> item = content.data.content.data;
        for (int i = 0; i < item.Count; i++)
        {
            GameObject go = (GameObject)Instantiate(lsNapthePrf, Vector3.zero, Quaternion.identity);            
            LichSuNapthe itemMess = go.GetComponent<LichSuNapthe>();
            itemMess.stt.text = (i + 1).ToString();
            itemMess.time.text=string.Empty;
            itemMess.loaithe.text = item[i].typecard;
            itemMess.mathe.text = item[i].card_number;
            itemMess.menhgia.text = item[i].money.ToString();
            itemMess.soxu.text = item[i].ex_money.ToString();
            itemMess.time.text = item[i].time.ToString();
            itemMess.time.text=item[i].time;
            go.transform.parent = parentItemLsNapthe.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = startLsNapthePosition +
                    new Vector3(0, i * ylsItemOfset , 0f);
        }
        if (item.Count==0)
        {
            noLsNapTheLb.gameObject.SetActive(true);
        }
        else
        {
            noLsNapTheLb.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Draws the item-exchange history and switches the visible table to the item layout. Status 0
    /// and 1 show fixed texts with an empty second line, while status 2 shows a fixed text plus
    /// time_process. Other status values leave the prefab's texts as they are. With no items, both
    /// tables are hidden and the empty label is shown.
    /// </summary>
    private void SetItemVpLsDoithuong(PRXData<LsVatphamContent> content)
    {
        List<PRXLsItemDoithuongVP> item = content.data.content.items;
        lbLichsudoithuong.SetActive(false);
        if (item.Count > 0)
        {
            LsDoiquaScripts.Instance.tblVatpham.SetActive(true);
            LsDoiquaScripts.Instance.tblThecao.SetActive(false);
            foreach (Transform child in parentItemLsDoithuong.transform)
            {
                // Destroy only takes effect at the end of the frame, so the old rows still exist
                // while the new ones are added in the same frame.
                Destroy(child.gameObject);
            }
            for (int i = 0; i < item.Count; i++)
            {
                GameObject go = (GameObject)Instantiate(itemLsDoithuongPrf, Vector3.zero, Quaternion.identity);
                LSDoithuongItem itemMess = go.GetComponent<LSDoithuongItem>();
                itemMess.date.text = item[i].request_time;
                itemMess.name.text = item[i].name;
                if (item[i].status == "0")
                {
                    itemMess.mathe.text = "Đang thực hiện(có thể hủy)";
                    itemMess.seria.text = string.Empty;
                }
                else if (item[i].status == "1")
                {
                    itemMess.mathe.text = "Đổi thành công";
                    itemMess.seria.text = string.Empty;
                }
                else if (item[i].status == "2")
                {
                    itemMess.mathe.text = "Đã hoàn trả";
                    itemMess.seria.text = item[i].time_process;
                }
                UpdateItem(item[i].image, itemMess.item);
                itemMess.SetStatus(item[i].status);
                itemMess.urlUnreg = item[i].url_unregister;
                go.transform.parent = parentItemLsDoithuong.transform;
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                go.transform.localPosition = startLsItemdoiquaPosition +
                        new Vector3(0, i * ylsNaptheOfset, 0f);
            }
            parentItemLsDoithuong.transform.localPosition = Vector3.zero;
            parentItemLsDoithuong.GetComponent<UIPanel>().clipOffset = new Vector2(0, 80);
        }
        else
        {
            LsDoiquaScripts.Instance.tblVatpham.SetActive(false);
            LsDoiquaScripts.Instance.tblThecao.SetActive(false);
            lbLichsudoithuong.SetActive(true);
        }
    }

    /// <summary>
    /// Card-exchange counterpart of SetItemVpLsDoithuong that switches to the card table. For
    /// status 1 it shows the card code and serial with short prefixes and keeps the raw values and
    /// item kind on the row for later use.
    /// </summary>
    private void SetItemTcLsDoithuong(PRXData<LsThecaoContent> content)
    {        
        List<PRXLsItemDoithuongTC> item = content.data.content.items;
        lbLichsudoithuong.SetActive(false);
        if (item.Count > 0)
        {
            LsDoiquaScripts.Instance.tblVatpham.SetActive(false);
            LsDoiquaScripts.Instance.tblThecao.SetActive(true);
            foreach (Transform child in parentItemLsDoithuong.transform)
            {
                Destroy(child.gameObject);
            }
            for (int i = 0; i < item.Count; i++)
            {
                GameObject go = (GameObject)Instantiate(itemLsDoithuongPrf, Vector3.zero, Quaternion.identity);
                LSDoithuongItem itemMess = go.GetComponent<LSDoithuongItem>();
                itemMess.date.text = item[i].request_time;
                itemMess.name.text = item[i].name;
                if (item[i].status == "0")
                {
                    itemMess.mathe.text = "Đang thực hiện(có thể hủy)";
                    itemMess.seria.text = string.Empty;
                }
                else if (item[i].status == "1")
                {
                    itemMess.mathe.text = "MT: " + item[i].mathe;
                    itemMess.seria.text = "SN: " + item[i].seri;
                    itemMess.matheStr= item[i].mathe;
                    itemMess.seriesStr=item[i].seri;
                    itemMess.itemKind=item[i].item_kind_id;
                }
                else if (item[i].status == "2")
                {
                    itemMess.mathe.text = "Đã hoàn trả";
                    itemMess.seria.text = item[i].time_process;
                }
                UpdateItem(item[i].image, itemMess.item);
                itemMess.SetStatus(item[i].status);
                itemMess.urlUnreg = item[i].url_unregister;
                go.transform.parent = parentItemLsDoithuong.transform;
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                go.transform.localPosition = startLsItemdoiquaPosition +
                        new Vector3(0, i * ylsNaptheOfset, 0f);
            }
            parentItemLsDoithuong.transform.localPosition = Vector3.zero;
            parentItemLsDoithuong.GetComponent<UIPanel>().clipOffset = new Vector2(0, 80);
        }
        else
        {
            LsDoiquaScripts.Instance.tblVatpham.SetActive(false);
            LsDoiquaScripts.Instance.tblThecao.SetActive(false);
            lbLichsudoithuong.SetActive(true);
        }
    }

    /// <summary>
    /// Gives a texture its image. A non-empty address that is not "none" (in any case) and contains
    /// an http or https scheme is downloaded by a coroutine. Anything else gets the avata texture
    /// from Resources straight away. A null texture target is skipped.
    /// </summary>
    private void UpdateItem(string url, UITexture item)
    {
        if (item != null)
        {
            if (!string.IsNullOrEmpty(url) && url.ToLower() != "none")
            {
                if (url.Contains("http://") || url.Contains("https://"))
                {
                    StartCoroutine(StartDownload(url, item));
                    return;
                }
            }
            item.mainTexture = Resources.Load("avata") as Texture2D;
        }
    }

    /// <summary>
    /// Rebuilds the exchange tabs. Category 1 stores its address as the item list and category 0 as
    /// the card list; other ids store neither. It then requests the first category's items,
    /// highlights its tab and shows loading, so at least one category is required.
    /// </summary>
    private void SetTabDoithuong(PRXData<DoithuongContent> content)
    {
        List<PRXDoithuongDetail> cates = content.data.content.cates;
        UnityUtils.DestroyAllChildren(parentDoithuong);
        lstGoDoithuong.Clear();
        for (int i = 0; i < cates.Count; i++)
        {
            GameObject go = (GameObject)Instantiate(doithuongPrf, Vector3.zero, Quaternion.identity);
            lstGoDoithuong.Add(go);
            DoithuongObject item = go.GetComponent<DoithuongObject>();
            item.title.text = cates[i].cate_name.ToUpper();
            item.cateId = cates[i].cate_id;
            if (item.cateId == 1)
            {
                item.urlVatPham = cates[i].url;
            }
            else if (item.cateId == 0)
            {
                item.urlThecao = cates[i].url;
            }
            go.transform.parent = parentDoithuong.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = startDoithuongPosition + new Vector3(i%4 * xOffDoithuong, 0f, 0f);
        }
        PRXPackageSender.SendPackage_GetItemDoithuong(cates[0].url);
        lstGoDoithuong[0].GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
        LobbyView.Instance.ShowLoading(true);
    }    

    public IEnumerator StartDownload(string url, UITexture txt)
    {
        if(url.Contains("link:///")){
            url=url.Substring(8);
        }
        WWW www = new WWW(url);
        yield return www;
        txt.mainTexture = www.texture;
        www.Dispose();
    }
}
