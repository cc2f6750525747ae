/*
 * Deactivates its object after it has stayed enabled longer than timeDestroy seconds. Enabling it
 * again restarts the count from zero.
 */
using UnityEngine;

public class DestroyDialog : MonoBehaviour
{
    [SerializeField]
    private float timeDestroy = 1f;
    private float tempTime;

    private void OnEnable()
    {
        tempTime = 0f;
    }

    private void Update()
    {
        tempTime += Time.deltaTime;
        if (tempTime > timeDestroy)
        {
            tempTime = 0;
            this.gameObject.SetActive(false);
        }
    }
}
