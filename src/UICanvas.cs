/*
 * Base class for show/hide panels such as the pause panel and the top info bar. Show toggles
 * visibility through Active and Deactive, which switch the Canvas, CanvasScaler and CanvasGroup
 * together and call the OnEnableCanvas and OnDisableCanvas hooks. When the Animator has an Open or
 * Close clip, Active plays Open and Deactive plays Close. Deactive then waits the Close clip's
 * length on a UniRx timer before it actually hides the panel.
 */
using Sirenix.OdinInspector;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(Canvas))]
public abstract class UICanvas : SerializedMonoBehaviour
{
    protected CanvasGroup canvasGroup;
    protected Canvas canvas;
    protected CanvasScaler canvasScaler;
    
    protected bool isEnable;

    public Image background;
    public Animator _animator;
    private AnimationClip openClip;
    private AnimationClip closeClip;
    private IDisposable closeTimer;

    public bool isInit { get; set; }
    public bool isShow { get; set; }

    protected virtual void Awake()
    {
        canvas = GetComponent<Canvas>();
        canvasScaler = GetComponent<CanvasScaler>();
        canvasGroup = GetComponent<CanvasGroup>();
        // isShow starts from the Canvas's enabled flag, so the early-return guard in the first
        // Show call matches the scene state.
        isShow = canvas.enabled;
        GetOpenCloseClip();
    }

    /// <summary>
    /// Clips are matched by the exact names Open and Close. Without a Close clip, Deactive hides at
    /// once.
    /// </summary>
    private void GetOpenCloseClip()
    {
        if (_animator == null) return;
        AnimationClip[] clips = _animator.runtimeAnimatorController.animationClips;
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == "Open") openClip = clips[i];
            if (clips[i].name == "Close") closeClip = clips[i];
        }
    }

    /// <summary>
    /// A request for the state already held returns early, so the hooks and animations run only on
    /// a real change.
    /// </summary>
    public virtual void Show(bool _isShown, bool isShowAnimation = false)
    {
        if (_isShown)
        {
            if (!isInit)
            {
                isInit = true;
            }
            if (isShow)
                return;
            Active();
        }
        else
        {
            if (!isShow)
                return;
            Deactive();
        }
        isShow = _isShown;
    }

    protected virtual void Update()
    {
    }

    public virtual void OnEnableCanvas()
    {

    }

    public virtual void OnDisableCanvas()
    {

    }

    public void Deactive()
    {
        isEnable = false;
        if (closeClip != null)
        {
            _animator.Rebind();
            _animator.Play("Close",0,0);
            
            // Any earlier timer is disposed, so only the latest close completes the hide.
            closeTimer?.Dispose();
            // Alpha 0 with interactable false hides the panel and stops it taking input. Null
            // checks cover components that may be absent, since CanvasScaler is not a required
            // component.
            closeTimer = Observable.Timer(TimeSpan.FromSeconds(closeClip.length)).Subscribe(l =>
            {
                if (canvas)
                {
                    canvas.enabled = false;
                }
                if (canvasScaler)
                {
                    canvasScaler.enabled = false;
                }
                if (canvasGroup)
                {
                    canvasGroup.interactable = false;
                    canvasGroup.alpha = 0;
                }
                OnDisableCanvas();
            });
        }
        else
        {
            if (canvas)
            {
                canvas.enabled = false;
            }
            if (canvasScaler)
            {
                canvasScaler.enabled = false;
            }
            if (canvasGroup)
            {
                canvasGroup.interactable = false;
                canvasGroup.alpha = 0;
            }
            OnDisableCanvas();
        }
    }

    public void Active()
    {
        // Cancelling a pending close timer stops a close started just before from hiding the panel
        // after it reopens.
        closeTimer?.Dispose();
        closeTimer = null;
        if (canvas)
        {
            canvas.enabled = true;
        }
        if (canvasScaler)
        {
            canvasScaler.enabled = true;
        }
        if (canvasGroup)
        {
            canvasGroup.interactable = true;
            canvasGroup.alpha = 1;
        }
        isEnable = true;
        OnEnableCanvas();
        if (_animator)
        {
            _animator.Rebind();
            _animator.Play("Open", 0, 0);
        }
    }

    private void OnUpdateCanvasAlpha(float alpha)
    {
        canvasGroup.alpha = alpha;
    }

    public virtual void UpdateUI()
    {
    }
}
