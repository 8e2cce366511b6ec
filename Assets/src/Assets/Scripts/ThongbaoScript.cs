/*
 * Switches between two announcement tabs. Each click marks its tab selected and the other
 * unselected, requests that tab's list through PRXPackageSender, and shows the current scene's
 * loading indicator. Awake shows the list panel instead of the detail panel and selects the first
 * tab's sprite, but sends no request.
 */
using UnityEngine;
using com.ixtaro.sicbo.scripts;
using SimpleJSON;


public class ThongbaoScript : MonoBehaviour {

	public GameObject panelThongbao;
	public GameObject panelHopthu;
	public static ThongbaoScript Instance;
	
	public GameObject prfMessThongBao;
	public GameObject panelThongbaoContent;
	public GameObject panelThongbaoContentDetail;
	public UIPanel scrollThongbao;

	public UILabel title;
	public UILabel content;
	public GameObject lbthongbao;
	/// <summary>
	/// Both field initializers run when the instance is created, so they capture UserInfo.userId at
	/// that moment. They differ only in cate_id, 1 for the first tab and 0 for the second, and ask
	/// for 11 entries starting at 0.
	/// </summary>
	private string thongbao = "http://portal.example/services/announcement/index.php?function=get_list_announce&username="+ UserInfo.userId +"&start=0&number=11&cate_id=1";
	private string hopthu = "http://portal.example/services/announcement/index.php?function=get_list_announce&username="+ UserInfo.userId +"&start=0&number=11&cate_id=0";
	
	void Awake()
	{
		Instance = this;


		panelThongbaoContent.SetActive(true);
		panelThongbaoContentDetail.SetActive(false);

		panelThongbao.GetComponent<UIButton>().normalSprite="bg_tabnapxu";
		panelHopthu.GetComponent<UIButton>().normalSprite = "bg_hide_hide";
	}

	public void TabThongbao_Click()
	{
		panelThongbao.GetComponent<UIButton>().normalSprite="bg_tabnapxu";
		panelHopthu.GetComponent<UIButton>().normalSprite = "bg_hide_hide";
		
		PRXPackageSender.SendPackage_GetThongbao(thongbao);
		
		switch(Application.loadedLevelName)
		{
		case "XOC":
			XOC_NetworkHandler.Instance.ShowLoading(true);
			break;
		case "Lobby":
			LobbyView.Instance.ShowLoading(true);
			break;
		
		}
	}
	public void TabHopthu_Click()
	{
		panelHopthu.GetComponent<UIButton>().normalSprite = "bg_tabnapxu";
		panelThongbao.GetComponent<UIButton>().normalSprite = "bg_hide_hide";
		
		PRXPackageSender.SendPackage_GetThongbao(hopthu);
		
		switch(Application.loadedLevelName)
		{
		case "XOC":
			XOC_NetworkHandler.Instance.ShowLoading(true);
			break;
		case "Lobby":
			LobbyView.Instance.ShowLoading(true);
			break;
		}
	}
}
