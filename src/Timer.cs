/*
 * Coroutine helpers on a MonoBehaviour. setTimeout runs a callback once after a delay. setInterval
 * keeps running it until the returned Coroutine is stopped or the GameObject is deactivated or
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Timer : MonoBehaviour {

	public Coroutine setTimeout(System.Action callback, float time){
		return StartCoroutine (TimeoutRoutine (callback, time));
	}

	IEnumerator TimeoutRoutine(System.Action callback, float time){
		yield return new WaitForSeconds (time);
		if (callback != null) callback.Invoke ();
	}

	public Coroutine setInterval(System.Action callback, float intevalTime, float delayTime = 0){
		return StartCoroutine (IntervalRoutine (callback, intevalTime, delayTime));
	}

	IEnumerator IntervalRoutine(System.Action callback, float intervalTime, float delayTime){
		yield return new WaitForSeconds (delayTime);
		while (true) {
			// The first call comes right after delayTime, not after delayTime plus intervalTime.
			if (callback != null) callback.Invoke ();
			yield return new WaitForSeconds (intervalTime);
		}
	}

}
