using UnityEngine;

// A card type tab of the top-up screen.
public class thecaoObject : MonoBehaviour
{
	public UILabel lblName;
	public GameObject gNew;

	[HideInInspector]
	public thecaoItem theItem;

	public void UpdateInfomation()
	{
		if (theItem != null)
		{
			lblName.text = theItem.typeName;
		}
	}
}
