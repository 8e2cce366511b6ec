/*
 * Groups the user, money and slot labels for one displayed entry.
 */
using UnityEngine;

public class ItemOverDealer : MonoBehaviour {
	public UILabel user;
	public UILabel money;
	public UILabel slot;
}
