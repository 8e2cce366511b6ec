/*
 * Holds six bet labels, a sprite, and the index, total and time labels for one entry.
 */
using UnityEngine;

public class LichsuScript : MonoBehaviour {

	public UILabel lbcuoc1;
	public UILabel lbcuoc2;
	public UILabel lbcuoc3;
	public UILabel lbcuoc4;
	public UILabel lbcuoc5;
	public UILabel lbcuoc6;
	public UISprite ve;
	public UILabel stt;
	public UILabel totalMoney;
	public UILabel time;
}
