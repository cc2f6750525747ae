/*
 * A two-stage death explosion: Init hides both objects, and ActiveExplosion shows the first at
 * once and the finishing one a second later.
 */
using UnityEngine;

[System.Serializable]
public class DataExplosion 
{
	public GameObject objExploDie;
	public GameObject objExploDieFinish;

	public void Init()
    {
		objExploDie.SetActive(false);
		objExploDieFinish.SetActive(false);
    }

	public void ActiveExplosion()
    {
		objExploDie.SetActive(true);
		// The delay uses a helper rather than a coroutine, so this plain class needs no
		// MonoBehaviour.
		Helper.StartActionNotUseCorutines(()=> {
			objExploDieFinish.SetActive(true);
		}, 1f);
    }
}
