/*
 * A popup canvas that fades its CanvasGroup and scales PopupContainer between scaleVector and full
 * size over time seconds. Without a container, it falls back to the plain UICanvas show and hide.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPopup : UICanvas
{
	public GameObject PopupContainer;
	public Vector3 scaleVector = new Vector3(0.65f, 0.65f, 1);
	public float time = 0.25f;

	public override void Show (bool _isShown, bool isShowAnimation = false)
	{
		if (PopupContainer != null) {
			if (_isShown) {
				base.Show (true, false);
				canvasGroup.alpha = 0;
				canvasGroup.DOFade (1, time).SetEase (Ease.Linear);
				PopupContainer.transform.localScale = scaleVector;
				PopupContainer.transform.DOScale (Vector3.one, time).SetEase (Ease.OutBack);
			} else {
				canvasGroup.DOFade (0, time).SetEase (Ease.InQuart);
				// The canvas is hidden only once the shrink tween completes, so the closing
				// animation stays visible.
				PopupContainer.transform.DOScale (scaleVector, time).SetEase (Ease.InBack).OnComplete (() => {
					base.Show (false, false);
				});
			}
		} else
			base.Show (_isShown, false);
	}
		
	/// <summary>
	/// This calls the overridden Show, which already starts the fade and scale, and then starts
	/// both tweens again. Unlike Show, it needs PopupContainer to be set.
	/// </summary>
	public void ShowPopup(){
		Show (true);
		canvasGroup.alpha = 0;
		canvasGroup.DOFade (1, time).SetEase (Ease.Linear);
		PopupContainer.transform.localScale = scaleVector;
		PopupContainer.transform.DOScale (Vector3.one, time).SetEase (Ease.OutBack);
	}

	public void HidePopup() {
		canvasGroup.DOFade (0, time).SetEase (Ease.Linear);
		PopupContainer.transform.DOScale (scaleVector, time).SetEase (Ease.InBack).OnComplete (() => {
			Show (false);
		});
	}
}
