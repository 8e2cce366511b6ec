/*
 * Deactivates its object on each enable while Settings.IsLockNaptien equals "1".
 */
using UnityEngine;

public class HideIfNotShow : MonoBehaviour {

	void OnEnable () {
		if (Settings.IsLockNaptien == "1") {
			this.gameObject.SetActive (false);
		}
	}
}
