/*
 * Canvas with a ranking tab and a reward tab, a back button, and a season label with a countdown
 * to the season's end. Awake prepares the canvas hidden and removes this object if another
 * instance already exists. The ranking toggle alone drives the tab switch: on shows the ranking,
 * off shows the reward and refreshes it. GetSessionTime makes sure PlayFab is logged in, then
 * SetupSessionManager subscribes to SessionManager's tick so the countdown updates each tick,
 * keeping the subscription in tick until destroy.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

[Singleton("Pvp/PVP_RankingReward")]
public class PVP_RankingReward : SingletonUICanvasAutoClose<PVP_RankingReward> {
    public Sprite[] spriteBGRank;

    [SerializeField]
    private Toggle rankingToggle;

    [SerializeField]
    private Toggle rewardToggle;

    [SerializeField]
    private PVP_Ranking ranking;

    [SerializeField]
    private PVP_Reward reward;

    [SerializeField]
    private Button backButton;

    [SerializeField]
    private Text RemainTime;

    [SerializeField]
    private Text SessionText;

    [SerializeField]
    private GameObject[] fx;

    /// <summary>
    /// Non-null once subscribed; the first branch of SetupSessionManager checks it to avoid a
    /// second subscription.
    /// </summary>
    private IDisposable tick;

    public override void Awake() {
        this.canvas = this.GetComponent<Canvas>();
        this.canvasScaler = this.GetComponent<CanvasScaler>();
        this.canvasGroup = this.GetComponent<CanvasGroup>();
        this.isShow = this.canvas.enabled;
        this.canvas.enabled = false;
        this.isShow = false;
        this.canvas.worldCamera = Camera.main;
        this.isDestroy = false;
        // More than one PVP_RankingReward in the scene means a copy already exists, so this one
        // flags isDestroy and destroys itself.
        var all = FindObjectsOfType<PVP_RankingReward>();
        if (all.Length > 1) {
            //destroy
            this.isDestroy = true;
            GameObject.Destroy(this.gameObject);
        }
    }

    private void Start() {
        // Only rankingToggle is listened to; when it turns off, the reward tab is shown, so
        // rewardToggle needs no listener.
        this.rankingToggle.onValueChanged.AddListener(this.onToggleChanged);
        Helper.AddListenerWithSound(this.backButton, delegate {
            this.Show(false);
        });
        this.ShowRanking();
    }

    private void onToggleChanged(bool a) {
        if (this.rankingToggle.isOn) {
            Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
            this.ShowRanking();
        } else {
            Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
            this.ShowReward();
        }
    }

    public void ShowRanking() {
        this.Show(true);
        this.rankingToggle.isOn = true;
        this.ranking.gameObject.SetActive(true);
        this.rewardToggle.isOn = false;
        this.reward.gameObject.SetActive(false);
    }

    public void ShowReward() {
        this.Show(true);
        this.rankingToggle.isOn = false;
        this.ranking.gameObject.SetActive(false);
        this.rewardToggle.isOn = true;
        this.reward.gameObject.SetActive(true);
        this.reward.UpdateDisplay();
    }

    public void GetSessionTime() {
        // Login is checked after a 0.01 s delay; a failed login is ignored and leaves the
        // countdown labels unchanged.
        Observable.Timer(TimeSpan.FromSeconds(0.01f)).Subscribe(delegate(long l) {
            if (PlayfabHelper.isLoggedIn()) {
                this.SetupSessionManager();
            } else {
                PlayfabHelper.LoginPlayfab(delegate(LoginResult result) {
                    this.SetupSessionManager();
                }, delegate(PlayFabError error) {

                });
            }
        });
    }

    private void SetupSessionManager() {
        // With a tick stream ready and no subscription yet, the labels update at once and follow
        // each tick; otherwise they are blanked until SessionManager.CheckReset calls back and the
        // subscription is made there.
        if (SessionManager.tickObservable != null && this.tick == null) {
            this.updateRemainTime();
            this.tick = SessionManager.tickObservable.Subscribe(delegate(long i) {
                this.updateRemainTime();
            });
        } else {
            this.SessionText.text = string.Empty;
            this.RemainTime.text = string.Empty;
            SessionManager.CheckReset(delegate {
                this.updateRemainTime();
                this.tick = SessionManager.tickObservable.Subscribe(delegate(long i) {
                    this.updateRemainTime();
                });
            });
        }
    }

    public override void OnEnableCanvas() {
        base.OnEnableCanvas();
        // The fx objects are switched on and off together with the canvas.
        if (this.fx != null)
            for (int i = 0; i < this.fx.Length; i++)
                this.fx[i].SetActive(true);
    }

    public override void OnDisableCanvas() {
        base.OnDisableCanvas();
        if (this.fx != null)
            for (int i = 0; i < this.fx.Length; i++)
                this.fx[i].SetActive(false);
    }

    private void updateRemainTime() {
        this.SessionText.text = string.Format(LocalizePvp.season, Singleton<GameManager>.Instance.profileUser.GetPvpSessionNumber());

        var remainMilisecond = SessionManager.RemainTime;
        // A negative remainder is clamped, so a finished season shows all zeros.
        if (remainMilisecond < 0) {
            remainMilisecond = 0;
        }
        // The value is read as seconds: 90061 gives 1 day, 1 hour, 1 minute and 1 second for the
        // endin format.
        var remainTimeStamp = TimeSpan.FromSeconds(remainMilisecond);
        var txt = string.Format(LocalizePvp.endin, remainTimeStamp.Days, remainTimeStamp.Hours, remainTimeStamp.Minutes, remainTimeStamp.Seconds);
        if (this.RemainTime != null) {
            this.RemainTime.text = txt;
        }
    }

    public override void OnDestroy() {
        base.OnDestroy();
        // Disposing stops the tick callbacks from touching this destroyed canvas.
        if (this.tick != null) {
            this.tick.Dispose();
            this.tick = null;
        }
    }
}
