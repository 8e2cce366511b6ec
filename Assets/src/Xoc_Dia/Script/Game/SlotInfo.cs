/*
 * Shows or hides two win-effect objects together. Instance points to the SlotInfo that woke last,
 * so with several slots only that one is reached through it.
 */
using UnityEngine;

public class SlotInfo : MonoBehaviour {
	public static SlotInfo Instance;

	public GameObject goHieuUngWin;
	public GameObject goWin;
	void Awake(){
		Instance = this;
	}
	
	public void StartHieuUng() {
		goHieuUngWin.SetActive (true);
		goWin.SetActive (true);
	}
	
	public void StopHieuUng() {
		goHieuUngWin.SetActive (false);
		goWin.SetActive (false);
	}
}
