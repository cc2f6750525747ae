/*
 * Component with one public method that hides its own GameObject by deactivating it.
 */
using UnityEngine;

public class EventAnimation : MonoBehaviour {

	public void DisableWarning () {
		gameObject.SetActive(false);
	}

}
