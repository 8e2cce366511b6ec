/*
 * Links a chip's Transform to a slot id and a user id.
 */
using UnityEngine;

public class ChipInfo : MonoBehaviour {

	public string slotId ;
	public string userId = "default";
	public Transform trfChip ;
}
