/*
 * Scales the object from zero to full size over 0.2 seconds on each enable, and resets it to zero
 * on disable.
 */
using DG.Tweening;
using UnityEngine;

public class RiceD2Scale : MonoBehaviour
{
    private void OnEnable() {
       transform.localScale = Vector3.zero;
       transform.DOScale(Vector3.one, 0.2f);
    }
    void OnDisable()
    {       
          transform.localScale = Vector3.zero;
    }
}
