/*
 * Handles the Escape key on the login screens in the same way as the lobby: currentLoginState,
 * starting at LOGIN, selects a handler from Navigation. In the LOGIN state the handler shows the
 * quit-game dialog. LoginScript.Instance must be set before this Awake, and the HELP entry is
 * added in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LoginNavigation : MonoBehaviour
{
    public static LoginNavigation Instance;

    public static LoginState currentLoginState;

    private void Awake()
    {
        // Clears leftover tween entries, since a nonzero iTween.Count() makes Update ignore the
        // key.
        iTween.tweens.Clear();
        Instance = this;
        Navigation = new Dictionary<LoginState, Action>();
        currentLoginState = LoginState.LOGIN;
        Navigation[LoginState.LOGIN] = LoginScript.Instance.ShowDialogThoatGame;
        Navigation[LoginState.VUACHIP] = LoginScript.Instance.btnBack_Click;
        Navigation[LoginState.DANGKY] = LoginScript.Instance.btnBack_Click;
    }
    public Dictionary<LoginState, Action> Navigation;

    void Start()
    {
        Navigation[LoginState.HELP] = HelpScript.Instance.CloseHelp;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (LoginScript.Instance.loading.activeSelf)
            {
				return;
			}

            // While a tween is running the key is only logged as an error, and no handler runs.
            if (iTween.Count() == 0)
            {
                if (Navigation.ContainsKey(currentLoginState))
                    Navigation[currentLoginState]();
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
