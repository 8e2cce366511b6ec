/*
 * UI references for one leaderboard row. Awake leaves the last instance to wake in the static
 * Instance.
 */
using UnityEngine;
using com.ixtaro.sicbo.scripts;
public class TopItem : MonoBehaviour {

	public UITexture avta;
	public UILabel username;
	public UILabel ncoin;
	public UILabel money;
	public UISprite bg;

	public static TopItem Instance;
	void Awake()
	{
		Instance = this;
	}
}
