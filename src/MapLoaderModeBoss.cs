/*
 * Boss-mode level map panel. Each time it is shown, it gives every level element its index,
 * scrolls to the level the boss controller reports as open, and starts a countdown to local
 * midnight. At zero, Update resets the boss controller and reruns that setup. Closing hides each
 * element's canvas and asks the main menu to hide the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapLoaderModeBoss : UICanvas
{
    [SerializeField] private List<ElementLevelBoss> listElementLevelBoss;
    [SerializeField] private Button btnClose;
    private bool isCoutdown = false;
    [SerializeField] private RectTransform recContent;
    [SerializeField] private Text txtReset;
    private System.TimeSpan timeSpan;
    private float totalTimeReset = 0;
    float _time = 0;
    private void Start()
    {
        btnClose.onClick.AddListener(OnClickClosePanel);
        for (int i = 0; i < listElementLevelBoss.Count; i++)
        {
            listElementLevelBoss[i].Init();
        }
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        base.Show(_isShown, isShowAnimation);
        if (isShow)
        {
            InitWhenShow();
        }
    }

    private void InitWhenShow()
    {
        // Init zeroes the countdown, so CheckTotalTimeReset must run after it to start a new one.
        Init();
        CheckLevel();
        CheckTotalTimeReset();
    }

    private void CheckTotalTimeReset()
    {
        // Gives the seconds left until the next local midnight; at 18:00, 64800 s have passed,
        // leaving 86400 - 64800 = 21600.
        var dtNow = System.DateTime.Now;
        System.DateTime dtMidNight = new System.DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 0, 0, 0);
        long lNow = dtNow.Ticks;
        long lMidNight = dtMidNight.Ticks;
        long lDiff = lNow - lMidNight;
        System.TimeSpan span = new System.TimeSpan(lDiff);
        double timeD = span.TotalSeconds;
        int secondInDay = 86400;
        totalTimeReset = secondInDay - (float)timeD;
        isCoutdown = true;
    }

    public void Init()
    {
        for (int i = 0; i < listElementLevelBoss.Count; i++)
        {
            listElementLevelBoss[i].Setup(i);
        }
        _time = 0;
        isCoutdown = false;
        totalTimeReset = 0;
    }

    protected override void Update()
    {
        // Ticking goes on while hidden as long as a countdown is running.
        if (!isShow && !isCoutdown) return;
        _time += Time.unscaledDeltaTime;
        // Counts whole seconds of unscaled time, so the countdown still advances when
        // Time.timeScale is zero.
        if (_time >= 1)
        {
            totalTimeReset--;
            if (totalTimeReset <= 0)
            {
                totalTimeReset = 0;
                Singleton<GameManager>.Instance.modeBossController.Reset();
                InitWhenShow();
            }
            timeSpan = System.TimeSpan.FromSeconds((double)totalTimeReset);
            txtReset.text = Helper.FormatTime(timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            _time = 0;
        }
    }

    public void OnClickClosePanel()
    {
        for (int i = 0; i < listElementLevelBoss.Count; i++)
        {
            listElementLevelBoss[i].ActiveCanvas(false);
        }
        Singleton<UIMainMenuController>.Instance.ShowMapLoaderModeBoss(false);
    }

    private void CheckLevel()
    {
        int level = Singleton<GameManager>.Instance.modeBossController.IndexLevelBossOpen();
        recContent.anchoredPosition = new Vector2(0, GetPosY(level));
    }

    private float GetPosY(int _level)
    {
        float posY = 0;
        // Scales the world-space gap between the first and target element by 100, adds the first
        // element's local y and negates the sum; positive results are clamped to 0 below.
        posY = -(listElementLevelBoss[0].transform.localPosition.y + (listElementLevelBoss[_level].transform.position.y - listElementLevelBoss[0].transform.position.y) * 100);
        if (posY > 0) return 0;
        return posY;
    }
}
