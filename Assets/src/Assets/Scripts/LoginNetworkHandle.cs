/*
 * Handles server replies in the login scene. While it is active, it takes the network client's
 * packet event away from NetworkModel, queues each packet, and in Update sends one per frame to a
 * handler looked up by command. A successful login stores the session, chip, avatar and mark data,
 * then requests the lock flag and the desk list. The desk-list reply stores the list and calls
 * GoLobby, which gives the event back to NetworkModel and loads the Lobby scene. A Facebook login
 * reply instead sends an ordinary login request with the returned credentials.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using com.ixtaro.unity.network;
using EvroZa.Anet;
using LitJson;
using com.ixtaro.unity.utils;
using EvroZa;
using System.Text;

using com.ixtaro.sicbo.scripts;
using SimpleJSON;
public class LoginNetworkHandle : MonoBehaviour {
	public static LoginNetworkHandle Instance;

	public UILabel lblCopyRight;
	public GameObject btnHelp;


	/// <summary>
	/// Maps a packet's Command string to its handler. CreateMap fills it, and Process ignores any
	/// command that has no entry.
	/// </summary>
	public Dictionary<string, ProcessPacket> processPackets = new Dictionary<string, ProcessPacket>();
	
	/// <summary>
	/// Filled by the network event and drained by Update, so handlers run from Update rather than
	/// inside the event.
	/// </summary>
	Queue<EvroZa.Anet.GPacket> queue = new Queue<EvroZa.Anet.GPacket>();

	float yChatOfset = -30;

	#region Init
	
	void Awake()
	{
		Instance = this;
		// NetworkModel's own handler is removed, so it gets no packets until GoLobby reverses
		// these two lines.
		NetworkModel.Instance.gnet.OnRecievedPacket += OnReceivedPacket;
		NetworkModel.Instance.gnet.OnRecievedPacket -= NetworkModel.Instance.OnReceivedPacket;
		
		CreateMap ();
		lblCopyRight.text = Settings.configVersion.copyright;
	}
	
	#endregion

	void Update () 
	{
		// Only one packet is dequeued per frame. With three queued packets, the last is processed
		// two frames after the first.
		if (queue.Count > 0) 
		{
			EvroZa.Anet.GPacket packet = queue.Dequeue();
			Process(packet);
		}
		
	}
	
	public void CreateMap()
	{
		
		// Clearing first lets CreateMap run again without Add throwing on keys that already exist.
		processPackets.Clear ();
		processPackets.Add ("LGI0", Receive_Login);
		processPackets.Add ("LGI6", Receive_Login_FB);
		processPackets.Add ("LGI2", Receive_Register);
		processPackets.Add ("FENSANOR1", Receive_ListDesk);
		
		processPackets.Add ("SVE3", GetCheckLockNaptien);
	}

	public void GetCheckLockNaptien(EvroZa.Anet.GPacket pcg )
	{
		object data = Json.Convert(pcg.Content);
		// Only a JsonData result is handled. Its first element, as a string, becomes the lock
		// flag: "1" hides the help button and any other value shows it.
		if(data is JsonData)
		{
			JsonData d = (JsonData)data;

			Settings.IsLockNaptien = d[0].ToString();
			if(Settings.IsLockNaptien == "1")
			{
				btnHelp.SetActive(false);
			}
			else
			{
				btnHelp.SetActive(true);
			}
		}
	}
	
	public void Process(GPacket pcg)
	{
		string cmd = pcg.Command;
		if(processPackets.ContainsKey(cmd))
		{
			processPackets[cmd](pcg);
		}
	}  

	public void OnReceivedPacket(GNet gnet, GPacket packet, object context) 
	{
		queue.Enqueue(packet);
	}
	
	private void Receive_Login(GPacket pcg)
	{
		string temp = pcg.ToString ();
		
		LoginScript.Instance.ShowLoading (false);
		
		object data = Json.Convert(pcg.Content);
		if (data is JsonData)
		{
			JsonData jdt = (JsonData)data;
			
			// An empty array changes nothing. Otherwise elements 0 to 3 are read as session id,
			// chip amount, avatar URL and mark id, and long.Parse throws if element 1 is not an
			// integer string.
			if (jdt.Count > 0)
			{	// Dang nhap thanh cong

				UserInfo.isGuest = false;
				SaveDataInfo.IsGuest = 0;	// User login
				
				SaveDataInfo.SessionId = StringClass.ConvertNullableObject(jdt[0]);
				UserInfo.chipsAmount = long.Parse(StringClass.ConvertNullableObject(jdt[1]));
				UserInfo.avatarUrl = (StringClass.ConvertNullableObject(jdt[2]));
				UserInfo.markId = StringClass.ConvertNullableObject(jdt[3]);

				// The SVE3 and FENSANOR1 replies are handled by this same map, and only the
				// desk-list reply moves the game to the lobby.
				SVEPackageSender.GetLockNaptien();
				FENSANORPackageSender.GetListDesk();
			}
		}
		else if (data is EvroZa.ErrorObject)
		{
			EvroZa.ErrorObject er = (EvroZa.ErrorObject)data;		
			// The error text is the second property. With fewer than two properties, no dialog is
			// shown and only the loading indicator is hidden.
			if (er.Property.Count > 1){
				LoginScript.Instance.oKDialog.ShowDialog(er.Property[1].Value.ToString(), null, null, "ĐÓNG");
			}
		}
	}
	private void Receive_Login_FB(GPacket pcg)
	{
		string temp = pcg.ToString ();
		LoginScript.Instance.ShowLoading (false);
		
		JSONNode resp = JSON.Parse(pcg.Content);
		// Success requires a code field equal to 0. data.userid and data.password are then saved
		// and used for a normal login, and loading is shown again until that reply arrives.
		if (resp["code"] != null && resp["code"].AsInt == 0) {
			JSONClass respObj = resp["data"].AsObject;

			string username = respObj["userid"].Value;
			string pass = respObj["password"].Value;

			// Login thann cong, hien thi thongbao thanh cong
			LoginScript.Instance.OnShowInfo_OkClick();
			
			{ // Set thong tin de dang nhap vao tro choi
				UserInfo.userId = username;
				UserInfo.password = pass;
				SaveDataInfo.IsGuest = 0;
				
				LoginScript.Instance.ShowLoading (true);
				
				SaveDataInfo.UserName = UserInfo.userId;
				SaveDataInfo.Password = UserInfo.password;
				
				LGIPackageSender.Login(SaveDataInfo.UserName, SaveDataInfo.Password);
			}
		}
		else {
			// Show error
			if (resp["msg"] != null) {
				// On failure the server's msg is shown when present, and a fixed message
				// otherwise.
				LoginScript.Instance.oKDialog.ShowDialog(resp["msg"].Value, null, null, "ĐÓNG");
			}
			else {
				LoginScript.Instance.oKDialog.ShowDialog("Đăng nhập Facebook gặp lỗi.", null, null, "ĐÓNG");
			}

			if (LoginScript.Instance != null) {
				LoginScript.Instance.ShowLoading(false);
			}
		}
	}
	
	private void Receive_Register(GPacket pcg)
	{
		string temp = pcg.ToString ();
		
		LoginScript.Instance.ShowLoading (false);
		
		object data = Json.Convert(pcg.Content);
		
		if (data is JsonData)
		{
			JsonData dt = (JsonData)data;
			// The second element is shown, with LoginAfterRegister as the dialog callback. A reply
			// with fewer than two elements shows nothing.
			if (dt.Count > 1)
			{
				LoginScript.Instance.oKDialog.ShowDialog(dt[1].ToString(), LoginScript.Instance.LoginAfterRegister, null, "ĐÓNG");
			}
		}
		else if (data is EvroZa.ErrorObject)
		{
			EvroZa.ErrorObject er = (EvroZa.ErrorObject)data;
			
			// Unlike a login error, the register error text is read from the first property.
			if (er.Property.Count > 0){
				LoginScript.Instance.oKDialog.ShowDialog(er.Property[0].Value.ToString(), null, null, "ĐÓNG");
			}
		}
	}
	
	
	private void Receive_ListDesk(GPacket pcg)
	{
		object data = Json.Convert(pcg.Content);
		if (data is JsonData)
		{
			JsonData dt = (JsonData)data;
			// Only a JsonData reply is stored in Settings and leads to the lobby; any other result
			// leaves the scene unchanged.
			Settings.JsonListDesk = dt;
			GoLobby();
		}
	}
	
	public void GoLobby()
	{
		// Reverses the swap made in Awake before the Lobby scene starts loading asynchronously.
		NetworkModel.Instance.gnet.OnRecievedPacket += NetworkModel.Instance.OnReceivedPacket;
		NetworkModel.Instance.gnet.OnRecievedPacket -= OnReceivedPacket;
		
		Application.LoadLevelAsync("Lobby");
	}
	
	
	/// <summary>
	/// Signature of the handlers stored in processPackets.
	/// </summary>
	public delegate void ProcessPacket(GPacket packet);
}
