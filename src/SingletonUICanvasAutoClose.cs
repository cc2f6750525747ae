/*
 * Adds back-button closing to a singleton canvas. Each enable pushes a close action onto the
 * GameManager close stack 0.01 s later, and each disable pops the stack if it has entries.
 */
using System;
using UniRx;
using UnityEngine;

public class SingletonUICanvasAutoClose<T> : SingletonUICanvas<T> where T : UICanvas
{
    [HideInInspector]
    public Action OnBackAndroid;
    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();

        Observable.Timer(System.TimeSpan.FromSeconds(0.01f)).Subscribe((i) =>
        {
            GameManager.Instance.m_objectCloseStack.Push(() =>
            {
                // OnBackAndroid overrides the default close, which hides the canvas without
                // animation.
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

        if (GameManager.Instance.m_objectCloseStack.Count > 0)
        {
            GameManager.Instance.PopStack();
        }
    }
}
