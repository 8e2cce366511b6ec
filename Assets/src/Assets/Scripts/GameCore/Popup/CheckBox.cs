using UnityEngine;

// A check box of a dialog (GameDialog.cbxBox): a tap toggles it.
public class CheckBox : MonoBehaviour
{
	public GameObject checkMark;
	public bool isChecked;

	public void CheckBox_Click()
	{
		isChecked = !isChecked;
		// The mark follows isChecked only after a tap, so a value set before that is not shown
		// until then.
		checkMark.SetActive(isChecked);
	}
}
