/*
 * Lobby row for one Desk. UpdateInfomation copies the desk's fields into labels. A click asks the
 * lobby to join that desk and records its id as the current desk.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class DeskGameObject : MonoBehaviour {

	public UILabel nhacai;
	public UILabel mucCuoc;
	public UILabel dangChoi;
	public UILabel minVaoban;
	public Desk GameDesk { get;set; }
    /// <summary>
    /// Static, so the last value set applies to every row the next time it updates.
    /// </summary>
    public static bool isBg;
    public UISprite bgDesk;
    
    public void UpdateInfomation(){
		dangChoi.text = GameDesk.NumberPlayer + "/" + GameDesk.MaxPlayer;
		if (GameDesk.NhaCai != null) {
			string strNhaCai = GameDesk.NhaCai;
			strNhaCai = Regex.Replace(strNhaCai,"cai_xocdia","Nhà cái Xóc Đĩa");
			nhacai.text = strNhaCai;
		} else {
			nhacai.text = GameDesk.DeskId;
		}
		minVaoban.text = GameDesk.Bet;
		mucCuoc.text = GameDesk.MinMoney;
        if (bgDesk != null) {
            if (isBg)
            {
                bgDesk.spriteName = "bg_lineGame";
            }
            else
            {
                bgDesk.spriteName = "bg_hide_hide";
            }
        }
    }
	
	public void Room_Click(){
		LobbyView.Instance.SendJoinToRoom (GameDesk);
		Settings.currentDeskId = GameDesk.DeskId;
	}
}
