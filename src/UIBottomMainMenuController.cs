/*
 * Turns the bottom menu on or off in one call: SetOrderLayerCanvas enables or disables its canvas,
 * raycaster and scaler together and toggles gEvent to match.
 */
using DG.Tweening;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using SkyForce;
using Sirenix.OdinInspector;
using UnityEngine.Events;

public class UIBottomMainMenuController : MonoBehaviour {
    public Canvas canvasMain;
    public CanvasScaler canvasScaler;
    public GraphicRaycaster raycaster;
    public GameObject gEvent;

    public void SetOrderLayerCanvas(bool isActive)
    {
        canvasMain.enabled = isActive;
        raycaster.enabled = isActive;
        canvasScaler.enabled = isActive;
        gEvent.SetActive(isActive);
    }
}
