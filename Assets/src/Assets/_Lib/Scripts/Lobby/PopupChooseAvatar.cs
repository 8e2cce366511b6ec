using UnityEngine;
using SimpleJSON;

// The profile's change-avatar popup (LobbyState.PROFILE_CHANGE_AVATAR).
public class PopupChooseAvatar : MonoBehaviour
{
	// Where a new avatar image goes (THM4 answer).
	[HideInInspector]
	public string uploadUrl = string.Empty;

	public void Close()
	{
		gameObject.SetActive(false);
		LobbyNavigation.CurrentGameState = LobbyState.PROFILE;
	}

	// THM4 answer: ["<upload url>"] (or an object carrying "url").
	public void executeGetUploadUrlResult(JSONNode result)
	{
		if (result == null)
		{
			return;
		}
		JSONNode url = result["url"];
		// An array answer has no "url" key, so its first element is taken instead; with neither,
		// uploadUrl keeps its old value.
		if (url == null && result.AsArray != null)
		{
			url = result[0];
		}
		if (url != null)
		{
			uploadUrl = url.Value;
		}
	}
}
