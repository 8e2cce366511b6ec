using UnityEngine;

public class KetquaScripts : MonoBehaviour {

	public UILabel lbcuoc1;
	public UILabel lbcuoc2;
	public UILabel lbcuoc3;
	public UILabel lbcuoc4;
	public UILabel lbcuoc5;
	public UILabel lbcuoc6;
	public UISprite ve;
	public UISprite veTop;
	public UILabel totalMoney;
	public UILabel time;
	public UIPanel panelKetqua;
	public UISprite check;
	public UILabel lblKetqua;

	public static KetquaScripts Instance;

	void Awake(){
		Instance = this;
		// Awake forces the setting off and hides the check, so both start matching.
		Settings.IsAnketqua = false;
		check.gameObject.SetActive (Settings.IsAnketqua);
	}

	#region Function button and events
	/// <summary>
	/// ngăn chặn sự kiên của các button xóc phía sau
	/// </summary>
	public void OpenPopupKq(){
		XOC_Events.Instance.CloseLS_Click ();
		// Showing and hiding by alpha keeps the panel object active throughout.
		panelKetqua.alpha = 1f;
	}
	/// <summary>
	/// Tắt panel kết quả 
	/// </summary>
	public void ClosePopupKq()
	{			

		panelKetqua.alpha = 0f;
	}
	
	/// <summary>
	/// Switches the anketqua.
	/// </summary>
	public void CheckInvi () {
		// The check sprite's active state, not Settings.IsAnketqua, decides the toggle; both are
		// always set together.
		if (!check.gameObject.activeSelf) {
			Settings.IsAnketqua = true;
				check.gameObject.SetActive(true);
		} else {
			Settings.IsAnketqua = false;
				check.gameObject.SetActive(false);
		}
	}
	#endregion	
}
