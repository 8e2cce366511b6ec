/*
 * Plays the raise, turn-start and win clips as one-shot sounds at the world origin and skips any
 * clip left unassigned; Instance holds whichever component ran Awake last.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {
	public AudioClip raiseChip,turnStart,winChip;
	
	public static PlaySound Instance;

	void Awake()
	{
		Instance = this;
	}

	public void RaiseChip(){
		if (raiseChip != null) {
			AudioSource.PlayClipAtPoint (raiseChip, Vector3.zero);
		}
	}
	
	public void PlaySoundTurnStart(){
		if (turnStart != null) {
			AudioSource.PlayClipAtPoint (turnStart, Vector3.zero);
		}
	}
	public void PlaySoundThuchip(){
		if(winChip != null){
			AudioSource.PlayClipAtPoint (winChip, Vector3.zero);
		}
	}
}
