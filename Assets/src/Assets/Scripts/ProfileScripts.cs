/*
 * Fills the profile panel from data given to it. SetAssetUser rebuilds the gift grid from scratch
 * on each call. SetAchievementUser writes the level and achievement labels and shows zeros
 * wherever data is missing. Gift images whose url is http or https are downloaded by a coroutine
 * on this component. Any other url gets the bundled "gif" texture instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The profile panel (Lobby and XOC): a player's name, chips, avatar, gifts (assets) and Xóc Đĩa achievements.
public class ProfileScripts : MonoBehaviour
{
	/// <summary>
	/// Awake sets this, so it refers to the panel that woke most recently.
	/// </summary>
	public static ProfileScripts Instance;

	public UITexture avata;
	public UILabel username;
	public UILabel chip;

	// Gifts: one giftPrf per asset under parentGif.
	public GameObject parentGif;
	public GameObject giftPrf;
	public UILabel lblNoGift;

	// Achievements (PRX /apis/profile/game, XOCDIA).
	public GameObject parentLevel;
	public UILabel lblLevel;
	public UILabel lblExp;
	public UILabel lblWinHands;
	public UILabel lblTotalHands;
	public UILabel lblWinLoseMoney;
	public UILabel lblMaxWin;

	// The player the panel shows (gifts are bought for them), and the seated players a gift for all goes to.
	[HideInInspector]
	public string user;
	[HideInInspector]
	public List<string> lstUser = new List<string>();

	/// <summary>
	/// Gift grid spacing in local units: 110 to the right per column and 110 down per row.
	/// </summary>
	private float xOffGif = 110f;
	private float yOffGif = -110f;

	void Awake()
	{
		Instance = this;
	}

	public void SetAssetUser(PRXGameAssetContent assets)
	{
		// The old cells are cleared first, so calling this again replaces the grid instead of
		// adding to it.
		UnityUtils.DestroyAllChildren(parentGif);
		int count = 0;
		if (assets != null && assets.content != null)
		{
			for (int i = 0; i < assets.content.Count; i++)
			{
				PRXGameAsset asset = assets.content[i];
				GameObject go = (GameObject)Instantiate(giftPrf, Vector3.zero, Quaternion.identity);
				go.transform.parent = parentGif.transform;
				go.transform.localScale = Vector3.one;
				// Cells fill rows of five. For example, i = 7 gives column 2 and row 1, which is
				// position (220, -110).
				go.transform.localPosition = new Vector3((i % 5) * xOffGif, (i / 5) * yOffGif, 0f);
				go.SetActive(true);
				go.GetComponentInChildren<UILabel>().text = asset.item_name;
				UpdateImage(asset.item_url, go.GetComponentInChildren<UITexture>());
				count++;
			}
		}
		// The count only rises for created cells, so null or empty assets show the no-gift text,
		// and any gift clears it.
		lblNoGift.text = count == 0 ? "Chưa có quà tặng" : string.Empty;
	}

	public void SetAchievementUser(PRXGameDetail detail)
	{
		// A null detail, level or achievement falls back to zeros instead of throwing, giving for
		// example "Cấp 0" and "0/0".
		GameLevel level = detail != null ? detail.level : null;
		GameArchievement achievement = detail != null ? detail.achievement : null;
		lblLevel.text = "Cấp " + (level != null ? level.level : 0);
		lblExp.text = (level != null ? level.exp : 0) + "/" + (level != null ? level.max_exp : 0);
		lblWinHands.text = (achievement != null ? achievement.win_hands : 0).ToString();
		lblTotalHands.text = (achievement != null ? achievement.total_hands : 0).ToString();
		lblWinLoseMoney.text = Settings.FormatMoney(achievement != null ? achievement.win_lose_money : 0) + " Xu";
		lblMaxWin.text = Settings.FormatMoney(achievement != null ? achievement.max_win_hand_money : 0) + " Xu";
	}

	void UpdateImage(string url, UITexture texture)
	{
		if (!string.IsNullOrEmpty(url) && (url.Contains("http://") || url.Contains("https://")))
		{
			StartCoroutine(Download(url, texture));
		}
		else
		{
			texture.mainTexture = Resources.Load("gif") as Texture2D;
		}
	}

	IEnumerator Download(string url, UITexture texture)
	{
		WWW www = new WWW(url);
		yield return www;
		// The cell may be destroyed during the download, so the texture is checked first. If the
		// download fails, the texture keeps its current image.
		if (www.error == null && texture != null)
		{
			texture.mainTexture = www.texture;
		}
		www.Dispose();
	}
}
