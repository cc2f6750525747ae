/*
 * Blinks the object by toggling its scale between zero and one every timeScale seconds.
 */
using UnityEngine;

public class ScaleAsOnOffObject : MonoBehaviour
{
    public float timeScale;
    float tmpTime;
    bool isOn;
    
    void Update()
    {
        tmpTime += Time.deltaTime;
        if (tmpTime >= timeScale)
        {
            // Resetting to zero drops any time past timeScale.
            tmpTime = 0;
            if (isOn)
            {
                transform.localScale = Vector3.zero;
            }
            else
            {
                transform.localScale = Vector3.one;
            }

            isOn = !isOn;
        }
    }
}
