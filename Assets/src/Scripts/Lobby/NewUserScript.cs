using UnityEngine;

// A newly registered user in the Lobby's new users row (NSU0).
public class NewUserScript : MonoBehaviour
{
	public UITexture avata;

	/// <summary>
	/// These are set by code, not in the Inspector; chip is kept as text.
	/// </summary>
	[HideInInspector]
	public string username;
	[HideInInspector]
	public string linkAvata;
	[HideInInspector]
	public string chip;
}
