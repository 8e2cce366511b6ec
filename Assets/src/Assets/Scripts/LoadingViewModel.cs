/*
 * Runs the loading scene's connect-and-login handshake. Awake builds the command-to-handler map,
 * reads the bundled UDT config and connects, taking NetworkModel's receive and error callbacks for
 * this object. Packets are queued by the callback and handled one per frame in Update. CRT1 sends
 * device config and, two seconds later, reconnects or logs in. A login leads to account info and
 * the desk list; loading Lobby or XOC hands the callbacks back to NetworkModel. A connection error
 * makes Update try the next router URL.
 */
using System.Collections.Generic;
using LitJson;
using SimpleJSON;
using System.Text.RegularExpressions;
using UnityEngine;
using EvroZa.Anet;
using EvroZa;

public class LoadingViewModel : MonoBehaviour
{
	public static LoadingViewModel Instance;

	public GameDialog yNDialog;

	public delegate void ProcessPacket(GPacket packet);
	/// <summary>
	/// Keyed by packet Command; filled by CreateMap and read by Process, which drops commands that
	/// have no handler.
	/// </summary>
	public Dictionary<string, ProcessPacket> processPackets = new Dictionary<string, ProcessPacket>();

    /// <summary>
    /// Router URLs not yet tried; copied from RouterServer.LstUrl on first use and consumed from
    /// the front.
    /// </summary>
    private List<string> lstUrl;
    private Queue<GPacket> queue = new Queue<GPacket>();

    /// <summary>
    /// Set from the UDT5 reply; once non-empty it is saved by GetNaptien and by Update after
    /// ACCDone.
    /// </summary>
    private List<string> dns;
    public UILabel lblCopyRight;

    private object jsonObject;
	private float waitTime = 2;
	void Awake () {
		Application.runInBackground = true;
		Instance = this;
		CreateMap ();
		BtnConnect_Click ();
        lblCopyRight.text = Settings.configVersion.copyright;
	}

	void Start(){
		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID ("YOUR_APP_ID");
		
		AppsFlyer.setCurrencyCode ("VND");
		AppsFlyer.setIsDebug (false); 
		AppsFlyer.loadConversionData ("_GlobalObject", "didReceiveConversionData", "didReceiveConversionDataWithError");
		AppsFlyer.trackAppLaunch ();
	}

	//Button Connect..
	public void BtnConnect_Click()
	{
        // Also reused after SwitchServer finds a new address. A non-empty saved user id turns
        // guest mode off. After Renew, the callbacks on NetworkModel.Instance.gnet are swapped so
        // that this object receives packets and errors.
        ReadConfig();
		UserInfo.userId = SaveDataInfo.UserName;
		UserInfo.password =  SaveDataInfo.Password;
        if (!string.IsNullOrEmpty(UserInfo.userId))
        {
            Settings.isGuest = false;
        }
		NetworkModel.Renew ();
		NetworkModel.Instance.gnet.OnRecievedPacket += OnReceivedPacket;
        NetworkModel.Instance.gnet.OnRecievedPacket -= NetworkModel.Instance.OnReceivedPacket;
        NetworkModel.Instance.gnet.OnConnectError += Instance.OnConnectError;
        NetworkModel.Instance.gnet.OnConnectError -= NetworkModel.Instance.OnConnectError;
	}

	/// <summary>
	/// If the UDT resource is missing, only a log line is written and Settings.configVersion keeps
	/// its previous value.
	/// </summary>
	public void ReadConfig(){
		TextAsset udt = Resources.Load("UDT") as TextAsset;
        if (udt != null)
        {
            ConfigVersion config = JsonMapper.ToObject<ConfigVersion>(udt.text);
            if (config != null)
            {
                Settings.configVersion = config;
                Settings.configVersion.platform = "android";
                Settings.configVersion.deviceName = SystemInfo.deviceName;
            }
        }
        else
        {
            Debug.Log("Éo thấy thằng UDT nào");
        }
	}

	public void CreateMap() {
		// Cleared first because Dictionary.Add throws on a key already present.
		processPackets.Clear ();
		processPackets.Add ("CRT0",new ProcessPacket(GoToRSA));
		processPackets.Add ("LGI0",new ProcessPacket(GoToLogin));
		processPackets.Add ("UDT0",new ProcessPacket(GetConfig));
		processPackets.Add ("UDT5",new ProcessPacket(GetServerConfig));
		processPackets.Add ("CRT1",new ProcessPacket(SendKey));
		processPackets.Add ("ACC1",new ProcessPacket(GetNaptien));
		processPackets.Add ("ACC0",new ProcessPacket(ReceiveAccInfor));
		processPackets.Add ("FENSANOR1",new ProcessPacket(GetListDesk));
		processPackets.Add ("FENSANOR2",new ProcessPacket(ReceiveJoinDesk));
		processPackets.Add ("LGI3",new ProcessPacket(GetReconect));
		processPackets.Add ("LGI1", new ProcessPacket(LoginAfterLogout));
		processPackets.Add ("SVE3", new ProcessPacket(GetCheckLockNaptien));
	}
    
    /// <summary>
    /// Keeps the first element as a string; LoginScript.Start hides the help button when it equals
    /// "1".
    /// </summary>
    public void GetCheckLockNaptien(GPacket pcg)
	{
		var json = Json.Convert (pcg.Content);
		if (json is JsonData) {
			JsonData o = (JsonData)json;
			Settings.IsLockNaptien = o [0].ToString();
		}
	}

		
	void LoginAfterLogout(GPacket pcg){
		UserInfo.userId = SaveDataInfo.UserName;
		UserInfo.password = SaveDataInfo.Password;
        UserInfo.avatarUrl = SaveDataInfo.Avatar;
        LGIPackageSender.Login (UserInfo.userId, UserInfo.password);
	}

	/// <summary>
	/// A reply whose first element is "-1" is ignored and the scene stays; any other JsonData reply
	/// loads XOC.
	/// </summary>
	public void ReceiveJoinDesk(GPacket pcg){
        var json = Json.Convert(pcg.Content);
        if (json is JsonData) {
            JsonData obj = (JsonData)json;
            if (obj.Count > 0 && obj[0].ToString().Equals("-1"))
            {
                return;
            }
            jsonObject = json;
            JoinToDesk();
        }
	}
  
    /// <summary>
    /// The reply reaches the XOC scene through Settings. The receive callback goes back to
    /// NetworkModel before the load, so later packets skip this queue.
    /// </summary>
    public void JoinToDesk()
    {
        Settings.JsonObjectStartGame = (JsonData)jsonObject;
        NetworkModel.Instance.gnet.OnRecievedPacket += NetworkModel.Instance.OnReceivedPacket;
        NetworkModel.Instance.gnet.OnRecievedPacket -= OnReceivedPacket;
        Application.LoadLevel("XOC");
    }

	/// <summary>
	/// Index 0 is the chip balance and index 1, when set, the avatar URL. A non-null index 5 is
	/// joined as a desk and stored as the current desk; otherwise the desk list is requested. An
	/// error reply falls back to SendRequestLogin. ACCDone is set after either path.
	/// </summary>
	void GetReconect(GPacket pcg)
	{
		var json = Json.Convert(pcg.Content);
		if(json is JsonData)
		{
			JsonData obj = (JsonData)json;
            if (obj[5] != null)
            {
                UserInfo.chipsAmount = long.Parse(obj[0].ToString());
                if (obj[1] != null && !obj[1].Equals((JsonData)string.Empty))
                {
                    UserInfo.avatarUrl = obj[1].ToString();
                }
                FENSANORPackageSender.JoinToDesk(obj[5].ToString(),-1);
                Settings.currentDeskId = obj[5].ToString();
            }
            else
            {
                UserInfo.chipsAmount = long.Parse(obj[0].ToString());
                if (obj[1] != null && !obj[1].Equals("")) {
                    UserInfo.avatarUrl = obj[1].ToString();
                }               
               
                FENSANORPackageSender.GetListDesk();
            }
		}
        else if(json is ErrorObject)
        {
            SendRequestLogin();            
        }
		ACCDone = true;
	}

    /// <summary>
    /// A saved non-guest account with both credentials logs out; every other case opens the Login
    /// scene.
    /// </summary>
    private void SendRequestLogin(){
        if (SaveDataInfo.IsGuest == 0) {
                if (!SaveDataInfo.UserName.Equals (string.Empty) && !SaveDataInfo.Password.Equals (string.Empty)) {
                    LGIPackageSender.Logout ();
                } else {
                    Application.LoadLevel ("Login");
                }
            } else {
                Application.LoadLevel ("Login");
            }
    }

	private void Update()
	{
		if (queue.Count > 0)
		{
			GPacket packet = queue.Dequeue();
			Process(packet);
		}
		// Nothing here clears the condition, so the save repeats on each frame while it holds.
		if (ACCDone && dns != null && dns.Count != 0) {
			RouterServer.SaveDNS(dns);
			NetworkModel.SaveServerAddress();
		}
        // The error callback only sets this flag; the switch runs here on the next Update.
        if (switchServer)
        {
            switchServer = false;
            SwitchServer();
        }
    }

    private bool switchServer;
    private bool ACCDone;

    /// <summary>
    /// Stops silently when no URLs remain. Example: with two URLs, a failed first download retries
    /// with the second, and a second failure ends the chain.
    /// </summary>
    public void SwitchServer(){
        if (lstUrl == null)
        {
            lstUrl = RouterServer.LstUrl;
        }
        if (lstUrl == null)
            return;
        if (lstUrl.Count > 0)
        {
            string url = lstUrl[0];
            lstUrl.RemoveAt(0);
            StartCoroutine(GetServer(url));
        }

    }
	/// <summary>
	/// On success, decodes the text into a server ip and port and reconnects via BtnConnect_Click;
	/// on error, tries the next URL.
	/// </summary>
	private IEnumerator<WWW> GetServer(string url)
	{
		Debug.Log ("LoadingViewModel - Getserver: "+url);
		WWW www = new WWW (url);
		yield return www;
		if (www.error == null) {
			CryptoServer newserver = RouterServer.DecodeDNS (www.text);
			NetworkModel.ServerIp = newserver.server.ip;
			NetworkModel.ServerPort = newserver.server.port;
			BtnConnect_Click ();	
		} else {
			SwitchServer ();
		}
	}

	void GetNaptien(GPacket pcg)
	{
		// Matches "billing" in any letter case; null content counts as no.
		if (pcg.Content != null && pcg.Content.ToLower ().Contains ("billing")) {
			Settings.isInAppPurchase = true;
		} else {
			Settings.isInAppPurchase = false;
		}
		if (dns != null && dns.Count != 0) {
			RouterServer.SaveDNS(dns);
			NetworkModel.SaveServerAddress();
		}
	}

	/// <summary>
	/// Hands the callbacks back to NetworkModel and adds ConnectErrorHandler's receiver before
	/// leaving. Guests go to Login. Others store the desk list and load Lobby; a non-JsonData reply
	/// keeps them here.
	/// </summary>
	void GetListDesk(GPacket pcg)
	{
		NetworkModel.Instance.gnet.OnRecievedPacket += NetworkModel.Instance.OnReceivedPacket;
        NetworkModel.Instance.gnet.OnRecievedPacket += ConnectErrorHandler.Instance.OnReceivedPacket;
        NetworkModel.Instance.gnet.OnRecievedPacket -= OnReceivedPacket;
        NetworkModel.Instance.gnet.OnConnectError += NetworkModel.Instance.OnConnectError;
        NetworkModel.Instance.gnet.OnConnectError -= OnConnectError;
        if (Settings.isGuest)
		{
			Application.LoadLevel ("Login");
		}else{
			var json = Json.Convert (pcg.Content);
			if (json is JsonData) {
				JsonData jsonListDesk = (JsonData)json;
				Settings.JsonListDesk = jsonListDesk;
				Application.LoadLevel ("Lobby");
			}
		}
	}

	/// <summary>
	/// Returns 0 when the text contains "ok", else 1. The JSON starts after the first ')'. From it,
	/// index 0 becomes the session id, index 2 the avatar when non-null, and index 4 the chips.
	/// With no ')', IndexOf gives -1 and the whole text is parsed.
	/// </summary>
	int LoginResult(string receiveData)
	{
		if (receiveData.Contains ("ok")) {
			var json = Json.Convert (receiveData.Substring (receiveData.IndexOf (")") + 1));
			if (json is JsonData) {
				JsonData userInfo = (JsonData)json;
				SaveDataInfo.SessionId = userInfo [0].ToString ();
				if(userInfo [2] != null){
					UserInfo.avatarUrl = userInfo [2].ToString ();
				}
				UserInfo.chipsAmount = long.Parse(userInfo [4].ToString ());
			}
			return 0;
		}
		return 1;
	}

	void SendKey(GPacket packet)
	{
		UDTPackageSender.SendConfigDevice();
		SVEPackageSender.GetLockNaptien ();
		Game.Model.Invoker.Function.Distributor.OnCreate();
		StartCoroutine(RequestLoginDelay());
	}

	private IEnumerator<WaitForSeconds> RequestLoginDelay(){
		yield return new WaitForSeconds(2f);
		// A saved session id means reconnect; an empty one falls back to SendRequestLogin.
		if (!SaveDataInfo.SessionId.Equals (string.Empty))
			LGIPackageSender.ReconnectToServer ();
		else
			SendRequestLogin();
	}
	void GetConfig(GPacket pcg)
	{
        Debug.Log("content Config " + pcg.Content);
	}

	public void Process(GPacket pcg)
	{
		string pid = pcg.Command;
		if (processPackets.ContainsKey (pid)) {
			processPackets [pid](pcg);
		}
	}

	public void OnConnectError(System.Object sender, ANetEventArgs e){
        ConnectErrorHandler.Instance.isDisconect = true;
        switchServer = true;
	}
	
	public void OnReceivedPacket (GNet gnet, GPacket packet, System.Object context)
	{
		queue.Enqueue (packet);
	}
	void GoToRSA(GPacket pcg)
	{
	}

	void GoToLogin(GPacket pcg)
	{
		// On success, asks for account info, top-up type and lock state. On failure, the user
		// becomes a guest, and Login opens only from the Loading scene.
		string receiveData = pcg.ToString();
		if (LoginResult(receiveData) == 0) {
			ACCPackageSender.GetAccInfo();
			ACCPackageSender.GetNaptienType();
			SVEPackageSender.GetLockNaptien();
		}else{
			Settings.isGuest = true;
			if(Application.loadedLevelName == "Loading"){
				Application.LoadLevel ("Login");
			}
		}
	}

	void ReceiveAccInfor(GPacket pcg)
	{
        // The desk list is requested before parsing. [$Xu] is a character class removing every
        // '$', 'X' and 'u', so "1000Xu" becomes "1000".
        FENSANORPackageSender.GetListDesk();
		var json = Json.Convert(pcg.Content);
		if (json is JsonData) {
			JsonData o = (JsonData)json;
			string chips = StringClass.ConvertNullableObject (o [0]);
			chips = Regex.Replace (chips, @"[$Xu]", string.Empty);
			UserInfo.chipsAmount = long.Parse(chips);
		}
	}

	void GetServerConfig(GPacket pcg){
		CryptoServer response = JsonMapper.ToObject<CryptoServer> (pcg.Content);	
		//get server config
		NetworkModel.serverip = response.server.ip;
		NetworkModel.serverport = response.server.port;
		dns = response.dns; 
	}
}
