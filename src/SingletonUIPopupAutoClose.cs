/*
 * Adds back-button closing to a singleton popup. Enabling pushes a close action onto the
 * GameManager close stack after 0.01 s. Hiding through Show(false) pops it, whereas the canvas
 * variant pops on disable.
 */
using System;
using UniRx;
using UnityEngine;

public class SingletonUIPopupAutoClose<T> : SingletonUIPopup<T> where T : UIPopup
{
    public Action OnBackAndroid;
    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();

        Observable.Timer(System.TimeSpan.FromSeconds(0.01f)).Subscribe((i) =>
        {
            GameManager.Instance.m_objectCloseStack.Push(() =>
            {
                // A set OnBackAndroid replaces the default close, Show(false, false).
                if (OnBackAndroid != null)
                {
                    OnBackAndroid();
                }
                else
                {
                    Show(false, false);
                }
            });
        });
    }

    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (!_isShown && GameManager.Instance.m_objectCloseStack.Count > 0)
        {
            GameManager.Instance.PopStack();
        }
    }
}
