/*
 * Info popup for a ship fragment reward with a live countdown. Show loads the remaining reset
 * seconds from Helper. Update then ticks the value down once per accumulated real second and
 * formats it as hours, minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInfoFragShip : UIPopup
{
    [SerializeField] private Image imgFragShip;
    [SerializeField] private Text txtTip;
    [SerializeField] private Text txtLevel;
    [SerializeField] private Text txtTimeReset;
    [SerializeField] private Button btnClose;
    private bool isCoutdown;
    private float totalTimeReset;
    private float _time;
    private System.TimeSpan timeSpanCountDown;


    void Start()
    {
        btnClose.onClick.AddListener(OnClickBtnClose);
    }

    protected override void Update()
    {
        base.Update();
        if (!isShow || !isCoutdown) return;
        // Unscaled time keeps the countdown running while timeScale is paused.
        _time += Time.unscaledDeltaTime;
        if (_time >= 1)
        {
            // Each tick removes one whole second, and _time restarts at zero, dropping any
            // fraction over 1.
            totalTimeReset--;
            if (totalTimeReset <= 0)
            {
                totalTimeReset = 0;
                // At zero the value is clamped and Helper resets the fragment receive state.
                Helper.ResetReceiveFragShip();
            }

            // Example: 3725 seconds formats as 1 hour, 2 minutes and 5 seconds.
            timeSpanCountDown = System.TimeSpan.FromSeconds(totalTimeReset);
            txtTimeReset.text = Helper.FormatTime(timeSpanCountDown.Hours, timeSpanCountDown.Minutes, timeSpanCountDown.Seconds);
            _time = 0;
        }
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (isShow)
        {
            totalTimeReset = Helper.TotalTimeReset();
            isCoutdown = true;
        }
    }

    public void SetLayout(int level, int type)
    {
        string txt = Localization.Get("lb_des_tip_frag_ship");
        txtTip.text = string.Format(txt, level);
        txtLevel.text = string.Format("Level {0}", level);
        imgFragShip.sprite = GameManager.Instance.objectPooler.listSpriteGift[type];
    }

    private void OnClickBtnClose()
    {
        UIMainMenuController.Instance.ShowPopupInfoFragShip(false, 0, 0);
    }
}
