/*
 * Pulses the object's scale between fractions of its starting scale, easing toward each bound and
 * switching once within 0.1 of it.
 */
using UnityEngine;

public class ScaleLoopObject : MonoBehaviour
{
    public float maxDetalScale = 1.5f;
    public float minDetalScale = .5f;
    public float speedScale = 50f;
    
    Vector3 maxScale;
    Vector3 minScale;
    bool scaleBig;
    
    void Start()
    {
        // Bounds come from the scale at Start; e.g. scale 2 gives 3 and 1.
        maxScale = transform.localScale * maxDetalScale;
        minScale = transform.localScale * minDetalScale;
    }

    void Update()
    {
        if (!scaleBig)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, minScale, speedScale * Time.deltaTime);
            // Vector2.Distance ignores z, so only x and y decide the switch.
            if (Vector2.Distance(transform.localScale, minScale) <= .1f)
            {
                scaleBig = true;
            }
        }
        else
        {
            transform.localScale = Vector3.Lerp(transform.localScale, maxScale, speedScale * Time.deltaTime);
            if (Vector2.Distance(transform.localScale, maxScale) <= .1f)
            {
                scaleBig = false;
            }
        }
    }
}
