/*
 * Setting isShot fires b1 at once and b2 after time seconds, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class TestShotBulletCallback : MonoBehaviour
{
    #region Variable

    public UbhBaseShot b1;
    public UbhBaseShot b2;

    public bool isShot;
    public float time = 0.5f;

    #endregion

    public void Update()
    {
        
        if(isShot)
        {
            // Cleared before starting, so each set of the flag starts exactly one coroutine.
            isShot = false;

            StartCoroutine(Shot());
        }
    }
    
    IEnumerator Shot()
    {
        b1.Shot();
        yield return new WaitForSeconds(time);
        b2.Shot();
        
    }
}
