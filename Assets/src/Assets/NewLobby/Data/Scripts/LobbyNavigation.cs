/*
 * Handles the Escape key, the Android back button, in the lobby. Navigation maps each LobbyState
 * to the handler that closes that screen, and Update runs the handler for the static
 * CurrentGameState, which starts at LOBBY. Awake reads LobbyView.Instance, so that instance must
 * already be set when this component wakes. The HELP entries are added in Start, after every Awake
 * in the scene has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LobbyNavigation : MonoBehaviour
{
    public static LobbyNavigation Instance;

    public static LobbyState CurrentGameState;

    private void Awake()
    {
        // Update acts only when iTween.Count() is zero. Clearing the list here stops tween entries
        // still listed at wake-up from blocking the Escape key.
        iTween.tweens.Clear();
        Instance = this;

        Navigation = new Dictionary<LobbyState, Action>();

        CurrentGameState = LobbyState.LOBBY;
        Navigation[LobbyState.LOBBY] = LobbyView.Instance.btnThoat_Click;
        Navigation[LobbyState.NAPTIEN] = LobbyView.Instance.btnBack_Click;
        Navigation[LobbyState.NAPTIEN1] = LobbyView.Instance.btnBack_Click;
        Navigation[LobbyState.LSNAPTIEN] = LobbyView.Instance.btnBack_Click;
        Navigation[LobbyState.THONGBAO] = LobbyView.Instance.btnBack_Click;
        Navigation[LobbyState.THONGBAODETAIL] = LobbyView.Instance.btnBack_Click;
        Navigation[LobbyState.PROFILE] = LobbyView.Instance.btnExitProfile_Click;
        Navigation[LobbyState.PROFILE_CHANGE_AVATAR] = LobbyView.Instance.btnExitProfileChangeAvatar_Click;
        Navigation[LobbyState.SETTING] = LobbyView.Instance.btnBack_Click;
        Navigation[LobbyState.SETTING1] = LobbyView.Instance.btnBack_Click;
        Navigation[LobbyState.DOIQUA] = LobbyView.Instance.btnBack_Click;
        Navigation[LobbyState.LSDOIQUA] = LobbyView.Instance.btnBack_Click;
        Navigation[LobbyState.OPTIONDOIQUA] = LobbyView.Instance.Close_OptionDoiQua;
        Navigation[LobbyState.TOP] = LobbyView.Instance.btnBack_Click;
        Navigation[LobbyState.TANGQUA] = LobbyView.Instance.btnBack_Click;
        Navigation[LobbyState.POPUPGIFT] = LobbyView.Instance.ClosePopup_Click;
        Navigation[LobbyState.EVENT] = LobbyView.Instance.CloseEvent;
    }
    public Dictionary<LobbyState, Action> Navigation;

    void Start()
    {
        // Assigned in Start rather than Awake, so HelpScript.Instance can be set by its own Awake
        // first. Both help states share one close handler.
        Navigation[LobbyState.HELP] = HelpScript.Instance.CloseHelp;
        Navigation[LobbyState.HELPSETTING] = HelpScript.Instance.CloseHelp;
    }

    // Update is called once per frame
    void Update()
    {
        // Checks run in order. A visible loading panel swallows the key, an open phone-number
        // popup is closed in place of any navigation, and only then is the state handler used.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (LobbyView.Instance.loading.activeSelf)
            {
				return;
			}

			if (LobbyViewModel.Instance.PopUpNhapSDT.activeSelf)
            {
                LobbyViewModel.Instance.PopUpNhapSDT.SetActive(false);
                return;
            }

            // While any tween is running the key is ignored, and only an error is logged.
            if (iTween.Count() == 0)
            {
                // A state with no entry, for example HELP before Start has run, only logs a
                // message.
                if (Navigation.ContainsKey(CurrentGameState))
                    Navigation[CurrentGameState]();
                else
                    Debug.Log("Navigation Not Change");
            }
            else
            {
                Debug.LogError("Lỗi gì đó");
            }
        }
    }
}
