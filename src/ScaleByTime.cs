/*
 * Each time the object is enabled, restarts a DOTween scale from firstScale to scaleEnd over
 * timeScale seconds.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleByTime : MonoBehaviour
{
    public float firstScale = 1;
    public float scaleEnd = 1;
    public float timeScale = 1;
    
    public void OnEnable()
    {
        transform.DOKill();
        transform.localScale = Vector3.one * firstScale;
        transform.DOScale(scaleEnd, timeScale);
    }
    
    public void OnDisable()
    {
        transform.DOKill();
    }
}
