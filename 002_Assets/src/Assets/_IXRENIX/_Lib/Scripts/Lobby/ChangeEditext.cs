using UnityEngine;

public class ChangeEditext : MonoBehaviour 
{
	public GameObject clearText;

	public void OnchangEditext()
	{
		if (gameObject.GetComponent<UIInput>().value.Length > 1)
		{
			clearText.SetActive(true);
		}
	}

	public void ClearText()
	{
	}
}
