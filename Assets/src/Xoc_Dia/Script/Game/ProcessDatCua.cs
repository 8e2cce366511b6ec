/*
 * Sends a bet on one outcome of the current desk when its button is clicked. Chip_Click sets the
 * amount from a chip button. betMoney and chipSprite are static, so the chip clicked last sets the
 * amount every bet button sends. A bet is sent only when isDatchip is set and either isBet is set
 * or the user has chips.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class ProcessDatCua : MonoBehaviour {

	public static long betMoney;
	public static string chipSprite =  string.Empty;

	/// <summary>
	/// Odds button click.
	/// </summary>
	public void ODD_Click(){
		if ((XOC_Events.Instance.isBet || UserInfo.chipsAmount > 0) && XOC_Events.Instance.isDatchip) {
			PackageSender.XOCPackageData.SendPackage_DatTien (Settings.currentDeskId, "ODD", betMoney);
		}
	}
	/// <summary>
	/// Even button click.
	/// </summary>
	public void EVEN_Click(){
		if ((XOC_Events.Instance.isBet || UserInfo.chipsAmount > 0) && XOC_Events.Instance.isDatchip) {
				PackageSender.XOCPackageData.SendPackage_DatTien (Settings.currentDeskId, "EVEN", betMoney);
		}
	}
	/// <summary>
	/// 4-Do button click.
	/// </summary>
	public void _4Do_Click(){
		if ((XOC_Events.Instance.isBet || UserInfo.chipsAmount > 0) && XOC_Events.Instance.isDatchip) {
				PackageSender.XOCPackageData.SendPackage_DatTien (Settings.currentDeskId, "4-0", betMoney);
			}
	}
	/// <summary>
	/// 4-Trang button click.
	/// </summary>
	public void _4Trang_Click(){
		if ((XOC_Events.Instance.isBet || UserInfo.chipsAmount > 0) && XOC_Events.Instance.isDatchip) {
				PackageSender.XOCPackageData.SendPackage_DatTien (Settings.currentDeskId, "0-4", betMoney);
			}
	}
	/// <summary>
	/// 3Trang-1Do button click.
	/// </summary>
	public void _1Trang3Do_Click(){
		if ((XOC_Events.Instance.isBet || UserInfo.chipsAmount > 0) && XOC_Events.Instance.isDatchip) {
				PackageSender.XOCPackageData.SendPackage_DatTien (Settings.currentDeskId, "3-1", betMoney);
			}
	}
	/// <summary>
	/// 1Do-3Trang button click.
	/// </summary>
	public void _1Do3Trang_Click(){
		if ((XOC_Events.Instance.isBet || UserInfo.chipsAmount > 0) && XOC_Events.Instance.isDatchip) {
				PackageSender.XOCPackageData.SendPackage_DatTien (Settings.currentDeskId, "1-3", betMoney);
			}
	}
	/// <summary>
	/// Chip button click.
	/// </summary>
	public void Chip_Click(){
		string money = gameObject.GetComponentInChildren<UILabel>().text;
		// "TY" must be replaced before "T", or "5TY" would become "5000000Y" and fail to parse; in
		// this order "5TY" gives "5000000000" and "100N" gives "100000". Any other non-digit text
		// makes Int64.Parse throw.
		money = Regex.Replace(money, "N", "000");
		money = Regex.Replace(money, "TY", "000000000");
		money = Regex.Replace(money, "T", "000000");
		betMoney = System.Int64.Parse(money);

		int i;
		// The object name must be "Chip" followed by digits, e.g. "Chip3" gives i = 3.
		string index = gameObject.name.Substring(4);
		i = int.Parse(index);
		// This rejects names such as "Chip03", which parse to 3 but do not rebuild to the same
		// name. For "Chip3", only lstAnimationCoin[2] stays active and chipSprite becomes "chip2".
		if(gameObject.name == "Chip"+i){
			for(int j=0; j<XOC_Events.Instance.lstAnimationCoin.Count; j++){
				if(j!=i-1){
					XOC_Events.Instance.lstAnimationCoin[j].SetActive(false);
				}else{
					XOC_Events.Instance.lstAnimationCoin[j].SetActive(true);
				}
			}
			chipSprite = "chip" + (i-1);
		}
	}
}
