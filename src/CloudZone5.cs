/*
 * Scales the background controller to the screen aspect, then slides this object down to local Y 0
 * and enables the controller when the slide finishes.
 */
using DG.Tweening;
using UnityEngine;

public class CloudZone5 : MonoBehaviour
{
    public UbhBackground controller;
    public Renderer renderer;
    private Vector3 posScale = Vector3.one;

    // Use this for initialization
    void Start()
    {
        // With a 9:16 portrait aspect of 0.5625, times 16/9 gives 1, so x stays 7.2. Wider screens
        // scale it up proportionally.
        posScale.x = 7.2f * (Camera.main.aspect * 16 / 9);
        posScale.y = 12.8f;
        posScale.z = 1f;

        controller.transform.localScale = posScale;
        Move_Start();
        renderer.sharedMaterial.SetTextureOffset("_MainTex", Vector3.zero);
    }

    public void Move_Start()
    {
        transform.DOLocalMoveY(0f, 19.7f).OnComplete(() => controller.enabled = true).SetEase(Ease.Linear);
    }
}
