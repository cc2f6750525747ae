/*
 * Slides a notification panel up and down with a single reusable DOTween tween, toggled by an
 * arrow button. MoveNoti counts the active notices on the main menu's top panel and, while the
 * panel is closed, snaps it to a rest height that drops one slot per notice. OnClickArrow flips
 * isOut, targets either 0 or that rest height, flips the arrow icon vertically, and hands both
 * ends to Move. The fields pos, isOut and numNoti are shared by all three methods.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimMove : MonoBehaviour
{
    [SerializeField] private RectTransform recArrow;
    [SerializeField] private Button btnArrow;
    [SerializeField] private RectTransform rec;
    [SerializeField] private Transform icon;

    private Tweener tweenMove;

    private bool isOut = false;
    private float posYStart;
    private float posYEnd;
    private int numNoti;

    private float distance = 15;
    private float cell = 100;

    /// <summary>
    /// Reused for every position write; only y is ever changed, so anchoredPosition.x is set to 0
    /// each time.
    /// </summary>
    private Vector2 pos = Vector2.zero;
    /// <summary>
    /// The sign of y mirrors the arrow icon: 1 while closed, -1 while open.
    /// </summary>
    private Vector3 posScale = Vector3.one;

    void Start()
    {
        btnArrow.onClick.AddListener(OnClickArrow);
        if (recArrow == null)
        {
            recArrow = btnArrow.GetComponent<RectTransform>();
        }
        posYStart = 0;
        MoveNoti();
    }


    public void MoveNoti()
    {
        numNoti = 0;
        // The lucky wheel counts when it has a notice or when its rect is inactive.
        if (Singleton<UIMainMenuController>.Instance.topUIMenuPanel.isNoti_Luckwhell || !Singleton<UIMainMenuController>.Instance.topUIMenuPanel.recLuckyWhell.gameObject.activeSelf)
        {
            numNoti++;
        }
        if (Singleton<UIMainMenuController>.Instance.topUIMenuPanel.isNoti_Chest)
        {
            numNoti++;
        }
        if (Singleton<UIMainMenuController>.Instance.topUIMenuPanel.isNoti_OnlineRewward)
        {
            numNoti++;
        }

        // While open, only numNoti is refreshed; the next close in OnClickArrow uses the new
        // count.
        if (isOut)
            return;

        posYStart = rec.anchoredPosition.y;
        // With cell 100 and distance 15: no notices gives 560 - 107.5 = 452.5; two notices gives
        // 452.5 - 230 = 222.5.
        posYEnd = 560 - (cell + distance / 2) - (cell + distance) * numNoti;
        pos.y = posYEnd;
        rec.anchoredPosition = pos;
        if (recArrow == null)
        {
            recArrow = btnArrow.GetComponent<RectTransform>();
        }
        recArrow.SetAsLastSibling();
    }

    private void Move(float posStart, float posEnd)
    {
        // The first call builds the tween with auto-kill off so it survives completion. Every call
        // then retargets its start and end before playing it again.
        tweenMove ??= DOTween.To(() => posStart, x =>
        {
            pos.y = x;
            rec.anchoredPosition = pos;
        }, posEnd, 0.3f)
            .SetAutoKill(false);
        tweenMove.ChangeStartValue(posStart);
        tweenMove.ChangeEndValue(posEnd, false);
        tweenMove.Play();
    }

    private void OnClickArrow()
    {
        // Starts from wherever the panel sits now, so a click during a running tween continues
        // smoothly.
        posYStart = rec.anchoredPosition.y;
        if(isOut)
        {
            posYEnd = 560 - (cell + distance / 2) - (cell + distance) * numNoti;
            isOut = false;
            posScale.y = 1;
            icon.localScale = posScale;
        }
        else
        {
            isOut = true;
            posYEnd = 0;
            posScale.y = -1;
            icon.localScale = posScale;
        }
        Move(posYStart, posYEnd);
    }
}
