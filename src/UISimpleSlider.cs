/*
 * Tracks whether the user is dragging this object by setting a flag in Unity's begin-drag and
 * end-drag callbacks, logging each, and exposes the flag through IsBeingDragged.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISimpleSlider : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    [SerializeField]
    Slider slider = null;
    bool isBeingDragged = false;

    public bool IsBeingDragged()
    {
        return isBeingDragged;
    }

    public void OnEndDrag(PointerEventData data)
    {
        Debug.Log("drag end");
        isBeingDragged = false;
        
    }

    public void OnBeginDrag(PointerEventData data)
    {
        Debug.Log("drag start");
        isBeingDragged = true;
    }

}
