/*
 * Turns a loading spinner in 36-degree steps every 0.1 s instead of rotating it smoothly, giving
 * about one full turn per second.
 */
using UnityEngine;

public class RotationLoading : MonoBehaviour
{
    float tmpTime = 0;
    float angleCurrent = 0;
    float timeRoation = 0.1f;
    float angel = 360 / 10;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        tmpTime += Time.deltaTime;

        if (tmpTime >= timeRoation)
        {
            angleCurrent -= angel;
            this.transform.SetEulerAnglesZ(angleCurrent);
            // Steps of 36 are exact in float, so the tenth step lands exactly on -360 and wraps
            // back to 0.
            if (angleCurrent == -360)
            {
                angleCurrent = 0;
            }
            tmpTime = 0f;
        }
    }
}
