/*
 * Switches between two leaderboard tabs. Awake marks the first tab selected without requesting
 * anything. Each click swaps the two tab sprites, sends the matching leaderboard request through
 * PRXPackageSender, and shows the lobby's loading indicator.
 */
using UnityEngine;


using com.ixtaro.sicbo.scripts;

public class TopScript : MonoBehaviour {
	public GameObject panelTopdoithuong;
	public GameObject panelTopwin;
	public static TopScript Instance;
	void Awake()
	{
		Instance = this;

		panelTopdoithuong.GetComponent<UIButton>().normalSprite="bg_tabnapxu";
		panelTopwin.GetComponent<UIButton>().normalSprite = "bg_hide_hide";
	}

	public void TopDoithuong_Click()
	{
		panelTopdoithuong.GetComponent<UIButton>().normalSprite="bg_tabnapxu";
		panelTopwin.GetComponent<UIButton>().normalSprite = "bg_hide_hide";
		
		PRXPackageSender.SendPackage_GetTopDoithuong();
		LobbyView.Instance.ShowLoading(true);
	}
	public void TopBigWin_Click()//biggest winner
	{
		panelTopwin.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
		panelTopdoithuong.GetComponent<UIButton>().normalSprite = "bg_hide_hide";
		
		PRXPackageSender.SendPackage_GetTopThanglon();
		LobbyView.Instance.ShowLoading(true);
	}
}
