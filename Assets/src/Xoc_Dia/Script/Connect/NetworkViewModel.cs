/*
 * Starts a loop that calls NetworkModel.Instance.Update every 10 seconds, skipped while
 * isStopServer is set. It also starts ConnectErrorHandler's timeout watcher, so
 * ConnectErrorHandler.Instance must already be set by its Awake. OnDisconnected shows a one-button
 * dialog for the XOC, Lobby or Login scene that loads "Loading" asynchronously. The connection is
 * closed on quit.
 */
using UnityEngine;
using System.Collections;
using System;

public class NetworkViewModel : MonoBehaviour
{
    #region Atribute
    public static NetworkViewModel Instance;
	private const float PingTime = 10f;
	public static bool isBack = false;
	public bool isStopServer = false;

	private bool appStarted;
	bool Pause;
    #endregion

    #region Unity Events
    void Awake()
    {
        Instance = this;
		isBack = true;
    }
	
    void Start()
    {
        appStarted = true;
		StartCoroutine (PingToServer());
		// Started by name, so the method must stay an IEnumerator called CheckOutTime; the same
		// name can be used to stop it.
		ConnectErrorHandler.Instance.StartCoroutine ("CheckOutTime");
    }

    /// <summary>
    /// Pings to server.
    /// </summary>
    private IEnumerator PingToServer(){
		while (true) {
			if(!isStopServer)
				NetworkModel.Instance.Update();
			// The first Update runs at once from Start, before the first 10-second wait.
			yield return new WaitForSeconds(PingTime);
		}
	}


    /// <summary>
    /// Raises the application quit event.
    /// </summary>
    void OnApplicationQuit()
    {
        try
        {
            NetworkModel.Instance.gnet.Close();
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

	void OnApplicationPause(bool pauseStatus){
		if (pauseStatus) {
			Pause = true;
		}
		
		if (!pauseStatus && Pause && !NetworkModel.Instance.gnet.Client.Connected && appStarted) {
			Pause = false;
		}
	}

	public void OnDisconnected(){
		if (isStopServer)
			return;
		Debug.Log ("Mất kết nối đến máy chủ rồi, chán éo chịu đc");
		string levelName = Application.loadedLevelName;
		GameDialog dialog = null;
		switch(levelName){
		case "XOC":
			dialog = XOC_NetworkHandler.Instance.okDialog;
			break;
		case "Lobby":
			dialog = LobbyView.Instance.okDialog;
			break;
		case "Login":
			dialog = LoginScript.Instance.oKDialog;
			break;
		}
		// In any other scene, including "Loading", no dialog is shown and nothing else happens.
		if (dialog != null) {
			dialog.ShowDialog("Mất kết nối đến máy chủ",new GameDialog.GameDialogEventHandler(GoToMainMenu),null,"ĐÓNG");
		}
	}

	void GoToMainMenu(){
		Application.LoadLevelAsync ("Loading");
	}
    #endregion
}
