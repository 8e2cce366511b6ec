/*
 * Opens this event entry's url when clicked.
 */
using UnityEngine;

public class EventScript : MonoBehaviour
{
	public UITexture item;
	public UILabel lbEvent;
	[HideInInspector]
	public string url;
	public void EventClick ()
	{
		Application.OpenURL (url);
	}
}
