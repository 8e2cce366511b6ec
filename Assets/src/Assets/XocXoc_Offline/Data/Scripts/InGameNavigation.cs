/*
 * Handles the Escape key during the game: CurrentGameState selects a close handler from
 * Navigation, built from the menu, chat, event and help components. Unlike the lobby and login
 * versions, the dictionary is built and the state reset to GAMEPLAY in Start. All the referenced
 * Instance fields therefore only need to exist by then. Any CurrentGameState value set before this
 * Start is overwritten.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InGameNavigation : MonoBehaviour
{
    public static InGameNavigation Instance;

    public static GameState CurrentGameState;

    private void Awake()
    {
        Instance = this;
    }

    public Dictionary<GameState, Action> Navigation;

    void Start()
    {
        iTween.tweens.Clear();
        // Navigation stays null until Start runs. Unity runs Start before the first Update, so
        // Update does not read it earlier.
        Navigation = new Dictionary<GameState, Action>();
        CurrentGameState = GameState.GAMEPLAY;
        Navigation[GameState.GAMEPLAY] = XOC_MenuScript.Instance.BackgroundMenu_Click;
        Navigation[GameState.CHAT] = ChatView.Instance.CloseChatPanel;
        Navigation[GameState.MENU] = XOC_MenuScript.Instance.CloseMenu_Click;
        Navigation[GameState.NAPTIEN] = XOC_Events.Instance.btnBack_Click;
        Navigation[GameState.NAPTIEN1] = XOC_Events.Instance.btnBack_Click;
        Navigation[GameState.PROFILE] = XOC_Events.Instance.btnExitProfile_Click;
        Navigation[GameState.LISTOVER] = XOC_Events.Instance.CloseOverDealerPanel;
        Navigation[GameState.LISTVIEW] = XOC_Events.Instance.CloseListViewPanel;
        Navigation[GameState.LSNAPTIEN] = XOC_Events.Instance.btnBack_Click;
        Navigation[GameState.TANGQUA] = XOC_Events.Instance.btnBack_Click;
        Navigation[GameState.HELP] = HelpIngame.Instance.CloseHelp;
        Navigation[GameState.THONGBAO] = XOC_Events.Instance.btnBack_Click;
        Navigation[GameState.THONGBAODETAIL] = XOC_Events.Instance.btnBack_Click;
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While the loading panel is visible, the key does nothing.
            if (XOC_NetworkHandler.Instance.loading.activeSelf)
                return;
            if (iTween.Count() == 0)
            {
                if (Navigation.ContainsKey(CurrentGameState))
                    Navigation[CurrentGameState]();
                else
                    Debug.Log("Navigation Not Change");
            }
            else
            {
                // While tweens are running the key is ignored, and the error log records which
                // state was active.
                Debug.LogError("CurrentGameState  " + CurrentGameState);
            }
        }
    }
}
