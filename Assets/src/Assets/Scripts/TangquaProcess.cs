/*
 * Holds the gift chosen in the dialog, as filled in by TangquaItem, and sends it through
 * TSAPackagerSender either to ProfileScripts.user or to every id in ProfileScripts.lstUser.
 */
using UnityEngine;
using com.ixtaro.sicbo.scripts;
public class TangquaProcess : MonoBehaviour {

	public UILabel name;
	public UILabel chip;
	public UITexture item;
	public UILabel lbBuyme;
	public UILabel lbBuyOpp;


	public static TangquaProcess Instance;


	[HideInInspector]
	public int idSend;
	[HideInInspector]
	public string url;
	[HideInInspector]
	public string url_large;
	[HideInInspector]
	public long xuSend;
	[HideInInspector]
	public string msg;

	public GameObject btnAll;

	void Awake()
	{
		Instance = this;
	}
	
	public void BuyMe_Click()
	{
		TSAPackagerSender.SendTangqua(idSend,url,url_large,xuSend,ProfileScripts.Instance.user);
	}

	public void BuyOpp()
	{
		// Joined with a quote-comma-quote separator, so ids a and b become a","b, with no quotes
		// added at either end.
		string lstusr = string.Join("\",\"", ProfileScripts.Instance.lstUser.ToArray());

		TSAPackagerSender.SendTangqua(idSend,url,url_large,xuSend,lstusr);
	}
}
