using UnityEngine;

// A row of the top-up history.
public class LichSuNapthe : MonoBehaviour
{
	/// <summary>
	/// Assigned in the Inspector, with each label showing one column of the row.
	/// </summary>
	public UILabel stt;
	public UILabel time;
	public UILabel loaithe;
	public UILabel mathe;
	public UILabel menhgia;
	public UILabel soxu;
}
