/*
 * Draws the tutorial overlay. SetUpCanvas assigns the camera, SetPositionTutorial tweens the
 * background to the target and then reveals the rotated, scaled hand, and Show plays the looping
 * animation when the overlay is shown.
 */
using SkyForce;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialView : UICanvas
{
    [SerializeField]
    private Transform transImgBg;
    [SerializeField]
    private Transform transHand;
    [SerializeField]
    private Image imgHand;
    [SerializeField]
    private Animation ani;

    public void SetPositionTutorial(Vector3 pos, Vector3 rotationHand, Vector3 localScale)
    {
        // Each call resets the background to the world origin and hides the hand. The hand only
        // reappears through SetupHand after the 0.7-second move finishes.
        transImgBg.position = Vector3.zero;
        transHand.gameObject.SetActive(false);
        transImgBg.DOMove(pos, 0.7f).OnComplete(() =>
        {
            SetupHand(rotationHand, localScale);


        });
    }

    private void SetupHand(Vector3 rotationHand, Vector3 localScale)
    {
        // The alpha tween runs over 0.5 seconds while the transform is set at once.
        imgHand.DOFade(1f, 0.5f);
        transHand.localScale = localScale;
        transHand.eulerAngles = rotationHand;
        transHand.gameObject.SetActive(true);
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (_isShown == true)
        {
            ani.Play();
        }
    }

    public void SetUpCanvas(Camera mainCamera)
    {
        gameObject.GetComponent<Canvas>().worldCamera = mainCamera;
    }
}
