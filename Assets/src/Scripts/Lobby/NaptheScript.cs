using UnityEngine;

// The top-up screen (Lobby and XOC): card type tabs, denominations, the card form and the history.
public class NaptheScript : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the screen awakened last in the loaded scene is the one menhgiaObject and
	/// thecaoObject reach.
	/// </summary>
	public static NaptheScript Instance;

	public UILabel lblTitNapthe;
	public GameObject panelMucthe;
	public GameObject panelFormNapthe;
	public GameObject panelLichsuNapthe;
	public UIInput iMathe;
	public UIInput iSeri;

	/// <summary>
	/// Set by thecaoObject.Thecao_Click, and empty until a card type is picked.
	/// </summary>
	[HideInInspector]
	public string idThecao = string.Empty;

	void Awake()
	{
		Instance = this;
	}

	public void btnNapthe_Click()
	{
		// Each scene has its own dialog, so this takes the one of the loaded scene.
		GameDialog okDialog = Application.loadedLevelName == "XOC" ? XOC_NetworkHandler.Instance.okDialog : LobbyView.Instance.okDialog;
		if (iMathe.value == string.Empty)
			okDialog.ShowDialog(TextPopup.strMathe, okDialog.HideDialog, null, "ĐÓNG");
		else if (iSeri.value == string.Empty)
			okDialog.ShowDialog(TextPopup.strSeri, okDialog.HideDialog, null, "ĐÓNG");
		else
			ACCPackageSender.SendGuiNapThe(idThecao, iMathe.value, iSeri.value);
	}
}
