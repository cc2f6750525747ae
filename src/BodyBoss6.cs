using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class BodyBoss6 : MonoBehaviour
{
    BigBoss6Controller boss;
    // Start is called before the first frame update
    void Start()
    {
        boss = transform.parent.gameObject.GetComponent<BigBoss6Controller>();
    }

    /// <summary>
    /// Invoked from outside, such as an animation event. The coroutine runs on this object, so
    /// disabling it stops the guns appearing.
    /// </summary>
    public void EventAppearGunNear(){
        StartCoroutine(boss.AppearGunsNear());
    }
}
