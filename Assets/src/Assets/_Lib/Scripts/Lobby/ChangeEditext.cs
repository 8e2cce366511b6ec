/*
 * Shows the clearText object while this object's UIInput holds text and hides it when empty.
 */
using UnityEngine;

public class ChangeEditext : MonoBehaviour 
{
	public GameObject clearText;

	public void OnchangEditext()
	{
		if (gameObject.GetComponent<UIInput>().value.Length > 0)
		{
			clearText.SetActive(true);
		}
		else
		{
			clearText.SetActive(false);
		}
	}

	public void ClearText()
	{
	}
}
