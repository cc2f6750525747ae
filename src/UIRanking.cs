/*
 * Controls the ranking menu entries. Start shows or hides the coin and diamond leaderboard entries
 * from remote-config booleans. Each ranking click except PvP pushes Close onto the game's close
 * stack, then shows the requested tab on one shared War_Ranking panel. The first such click
 * creates that panel asynchronously, showing the waiting canvas first, and caches it in
 * panelRanking; later clicks reuse it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIRanking : Singleton<UIRanking>{
    public GameObject gCoinRanking;
    public GameObject gDiamondRanking;
    private void Start() {
        var isShowCoinLeaderboard = RocketRemoteConfig.GetConfig("show_leaderboard_coin").BooleanValue;
        var isShowDiamondLeaderboard = RocketRemoteConfig.GetConfig("show_leaderboard_diamond").BooleanValue;
        gCoinRanking.SetActive(isShowCoinLeaderboard);
        gDiamondRanking.SetActive(isShowDiamondLeaderboard);
    }
    /// <summary>
    /// The cached shared ranking panel; it stays null until the first CreateLayer callback sets it.
    /// </summary>
    public War_Ranking panelRanking { get; set; }
    #region Event

   
    #region WarZone

    /// <summary>
    /// The PvP ranking opens through its own panel and leaves the close stack untouched.
    /// </summary>
    public void OnClickRankingPvP(){
        PVP_RankingReward.Instance.ShowRanking();
    }
    public void OnClickRankingWarZone() {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(new Action(Close));
        // Without a cached panel, the layer is created and the tab is shown in its callback. The
        // return skips the direct call below, which would reach a null panel.
        if (panelRanking == null) {
            WaitingCanvas.Instance.Show(string.Empty);
            Singleton<UIMainMenuController>.Instance.CreateLayer("War/Ranking/War_Ranking", delegate (GameObject obj) {
                panelRanking = obj.GetComponent<War_Ranking>();
                panelRanking.ShowRankingWarZone();
            });
            return;
        }
        panelRanking.ShowRankingWarZone();
    }
    #endregion

    #region Endless

    public void OnClickRankingEndless() {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(new Action(Close));
        if (panelRanking == null) {
            WaitingCanvas.Instance.Show(string.Empty);
            Singleton<UIMainMenuController>.Instance.CreateLayer("War/Ranking/War_Ranking", delegate (GameObject obj) {
                panelRanking = obj.GetComponent<War_Ranking>();
                panelRanking.ShowRankingEndless();
            });
            return;
        }
        panelRanking.ShowRankingEndless();
    }

    #endregion

    #region Diamonds

    public void OnClickRankingDiamonds() {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(new Action(Close));
        if (panelRanking == null) {
            WaitingCanvas.Instance.Show(string.Empty);
            Singleton<UIMainMenuController>.Instance.CreateLayer("War/Ranking/War_Ranking", delegate (GameObject obj) {
                panelRanking = obj.GetComponent<War_Ranking>();
                panelRanking.ShowRankingDiamond();
            });
            return;
        }
        panelRanking.ShowRankingDiamond();
    }

    #endregion

    #region Score

    public void OnClickRankingCoins() {
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(new Action(Close));
        if (panelRanking == null) {
            WaitingCanvas.Instance.Show(string.Empty);
            Singleton<UIMainMenuController>.Instance.CreateLayer("War/Ranking/War_Ranking", delegate (GameObject obj) {
                panelRanking = obj.GetComponent<War_Ranking>();
                panelRanking.ShowRankingCoin();
            });
            return;
        }
        panelRanking.ShowRankingCoin();
    }

    #endregion
    #endregion
    #region Method

    /// <summary>
    /// Called from the close stack; it closes the shared panel, so panelRanking must already be
    /// set.
    /// </summary>
    public void Close() {
        panelRanking.Close();
    }
    #endregion
}
