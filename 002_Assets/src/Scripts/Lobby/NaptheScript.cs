using UnityEngine;

// The top-up screen (Lobby and XOC): card type tabs, denominations, the card form and the history.
public class NaptheScript : MonoBehaviour
{
	public static NaptheScript Instance;

	public UILabel lblTitNapthe;
	public GameObject panelMucthe;
	public GameObject panelFormNapthe;
	public GameObject panelLichsuNapthe;
	public UIInput iMathe;
	public UIInput iSeri;

	[HideInInspector]
	public string idThecao = string.Empty;

	void Awake()
	{
		Instance = this;
	}
}
