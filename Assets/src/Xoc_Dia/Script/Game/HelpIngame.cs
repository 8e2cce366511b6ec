/*
 * Pages through four help textures loaded from Resources as "help1" to "help4", with idx holding
 * the 1-based page. Back is hidden on page 1 and next on page 4. ChangeDot highlights the dot for
 * the current page.
 */
using UnityEngine;

public class HelpIngame : MonoBehaviour {
	public UITexture help;
	public UIPanel helpPanel;
	public GameObject next;
	public GameObject back;
	public System.Collections.Generic.List<UISprite> lstDot;
	public static HelpIngame Instance;
	private int idx = 0;

	void Awake(){
		Instance = this;
	}

	/// <summary>
	/// Must run before NextClick or PrevClick, since it sets idx to 1 and resets both buttons.
	/// </summary>
	public void HelpClick(){
		InGameNavigation.CurrentGameState = GameState.HELP;
		helpPanel.alpha = 1;
		help.mainTexture = Resources.Load("help1") as Texture2D;
		back.SetActive(false);
		next.SetActive(true);
		idx = 1;
		ChangeDot ();
	}

	public void CloseHelp(){
		InGameNavigation.CurrentGameState = GameState.GAMEPLAY;
		helpPanel.alpha = 0;
		idx = 0;
	}

	public void NextClick(){
		idx++;
		if (idx>1) 
			back.SetActive (true);	
		if (idx==4) 
			next.SetActive (false);
		ChangeDot ();
		help.mainTexture = Resources.Load("help"+idx) as Texture2D;
	}

	public void PrevClick(){
		idx--;
		if (idx==1) 
			back.SetActive(false);
		ChangeDot ();
		if(idx<4)
			next.SetActive(true);
		help.mainTexture = Resources.Load("help"+idx) as Texture2D;
	}

	private void ChangeDot(){
		for (int i=0; i<lstDot.Count; i++) {
			// Page idx maps to dot idx-1, so lstDot needs a dot for each page reached and idx must
			// be at least 1.
			lstDot[idx-1].spriteName = "green_dot";
			if(i!=idx-1){
				lstDot[i].spriteName = "white_dot";
			}
		}
	}
	
}
