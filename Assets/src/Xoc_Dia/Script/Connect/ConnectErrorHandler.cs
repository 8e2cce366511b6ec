/*
 * Collects incoming packets in a queue and handles them on the main thread, one per frame. Update
 * dequeues a packet and Process finds its handler by command in ProcessPackets; only "PNG0" is
 * mapped, and it counts pings. CheckOutTime wakes every 5 seconds. If no ping came in that window
 * while isDisconect is true, it calls OnDisconnect, which asks the current scene for a yes/no
 * dialog, offers reconnect or quit, or reloads "Loading" directly when no dialog is found.
 */
using UnityEngine;
using System.Collections;
using EvroZa.Anet;
using System.Collections.Generic;

public class ConnectErrorHandler : MonoBehaviour {
	public static ConnectErrorHandler Instance = null;
	public delegate void ProcessPacket(GPacket gp);
	private int PingCount = 0;
	public bool isDisconect = false;

	public Dictionary<string, ProcessPacket> ProcessPackets = new Dictionary<string, ProcessPacket>();
	
	public Queue<GPacket> queue = new Queue<GPacket>();
	
	
	#region Unity Events
	void Awake(){
		Instance = this;
	}

	void Start () {
		CreateMapping ();
	}
	
	// Update is called once per frame
	void Update () {
		// Only one packet is handled per frame, so a burst is drained over several frames.
		if(queue.Count > 0) {
			GPacket packet = queue.Dequeue();
			this.Process(packet);
		}
	}
	#endregion
	
	#region Mapping Command handler functions
	private void CreateMapping () {
		ProcessPackets.Add("PNG0",  ReceivePing);
	}
	
	#endregion
	
	#region internal events
	public void OnReceivedPacket(GNet gnet, GPacket packet, object context) {
		queue.Enqueue(packet);
	}
	
	public void Process(GPacket pcg) {
		string command = pcg.Command;
		// Commands with no registered handler are dropped without any action.
		if (ProcessPackets.ContainsKey(command)) {
			ProcessPackets[command](pcg);
		}
	}
	#endregion

	public void OnDisconnect(){
		GameDialog dialog;
		GetDialog (out dialog);
		if (dialog != null) {
			switch (Application.loadedLevelName) {
			case "Loading":
				dialog.ShowDialog ("Không thể kết nối đến server. Bạn có muốn thử lại không?",
				                              new GameDialog.GameDialogEventHandler (ConnectErrorProcess),
				                              new GameDialog.GameDialogEventHandler (QuitGame),
				                              "ĐÓNG");
				break;
			case "Login":
			case "XOC":
			case "Lobby":
				dialog.ShowDialog ("Mất kết nối, bạn muốn kết nối lại không?",
				                              new GameDialog.GameDialogEventHandler (ConnectErrorProcess),
				                              new GameDialog.GameDialogEventHandler (QuitGame),
				                              "ĐÓNG");
				break;
			}
		} else
			ConnectErrorProcess ();
	}

	public void ConnectErrorProcess(){
		// Clearing the flag keeps CheckOutTime from reporting again until something sets it back
		// to true.
		isDisconect = false;
		Application.LoadLevel ("Loading");
	}

	public void QuitGame(){
		Application.Quit();
	}

	public void ReceivePing(GPacket gp){
		PingCount++;
	}

	public IEnumerator CheckOutTime(){
		while (true) {
			yield return new WaitForSeconds(5f);
			if(PingCount<1 && isDisconect){
				OnDisconnect();
				// Stops this loop and any other coroutine on this component, so the dialog appears
				// once until CheckOutTime is started again.
				StopAllCoroutines();
			}
			// The count is per 5-second window: a ping at second 3 gives 1 at second 5, then the
			// next window starts again from 0.
			PingCount = 0;
		}
	}

	public void GetDialog(out GameDialog dialog){
		dialog = null;
		switch (Application.loadedLevelName) {
		case "Loading":
			dialog = LoadingViewModel.Instance.yNDialog;
			break;
		case "Login":
			dialog = LoginScript.Instance.yNDialog;
			break;
		case "XOC":
			XOC_NetworkHandler.Instance.OnShowInfo_OkClick();
			XOC_NetworkHandler.Instance.OnShowInfo_HuyClick();
			dialog = XOC_NetworkHandler.Instance.ynDialog;
			break;
		case "Lobby":
			LobbyView.Instance.OnShowInfo_OkClick();
			LobbyView.Instance.OnShowInfo_HuyClick();
			dialog = LobbyView.Instance.ynDialog;
			break;
		default:
			break;
		}
	}
}
