/*
 * Fills an EnhancedScroller with PlayFab PVP-point leaderboard entries, switching by toggle
 * between the top 100 and the twenty entries around the player, and shows the player's own row in
 * a fixed item. Start makes this object the scroller's delegate, loads the player's row through
 * LoadMe, then loads whichever list the toggle selects. Each list load hides the table behind
 * loading text, stores the result in data, reloads the scroller and refreshes the player's row
 * again. Rows whose PlayFab id matches the player's open the profile popup with locally built
 * data; other rows fetch that player's info from the server first.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using PlayFab;
using PlayFab.ClientModels;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PVP_Ranking : MonoBehaviour, IEnhancedScrollerDelegate {
    [SerializeField]
    private EnhancedScroller scroller;

    [SerializeField]
    private EnhancedScrollerCellView cellViewPrefab;

    /// <summary>
    /// Points at whichever cached leaderboard was loaded last; while it is null the scroller gets
    /// zero cells.
    /// </summary>
    [HideInInspector]
    public List<PlayerLeaderboardEntry> data;

    [SerializeField]
    private Text loadingTxt;

    private List<PlayerLeaderboardEntry> totalRankLeaderBoard;

    private List<PlayerLeaderboardEntry> rankAroundMeLeaderBoard;

    [SerializeField]
    private Toggle totalRankToggle;

    [SerializeField]
    private Toggle myRankToggle;

    [SerializeField]
    private PVPRankingItem myRank;

    [SerializeField]
    private GameObject rankingTable;

    /// <summary>
    /// Null until LoadMe succeeds, so until then no scroller row is treated as the player's own.
    /// </summary>
    private string myPlayfabId;

    private void Start() {
        this.scroller.Delegate = this;
        this.totalRankToggle.isOn = true;
        this.totalRankToggle.onValueChanged.AddListener(delegate(bool isOn) {
            Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
            if (isOn)
                this.setTotalRank();
            else
                this.setRankAroundMe();
        });
        // LoadMe calls doneCallback on both success and error, so the list still loads when the
        // player's own row cannot be fetched.
        this.LoadMe(delegate {
            if (this.totalRankToggle.isOn)
                this.setTotalRank();
            else
                this.setRankAroundMe();
        });
    }

    private void LoadMe(System.Action doneCallback) {
        // Requesting one entry around the player returns the player's own entry at index 0.
        PlayfabHelper.GetPvpPointLeaderBoardAroundPlayer(1, delegate(GetLeaderboardAroundPlayerResult result) {
            this.myPlayfabId = result.Leaderboard[0].PlayFabId;
            this.myRank.SetData(result.Leaderboard[0], true);
            this.myRank.onClick = delegate {
                DataSyncClient _myRankTemp2 = new DataSyncClient();
                _myRankTemp2.Init();
                // The player's own profile uses a freshly initialised DataSyncClient instead of a
                // server request.
                SingletonUIPopup<PVP_ProfilePopup>.Instance.Show(result.Leaderboard[0], _myRankTemp2, TypeRank.PVP);
            };
            if (doneCallback != null)
                doneCallback();

        }, delegate(PlayFabError error) {
            if (doneCallback != null)
                doneCallback();
        });
    }

    private void setRankAroundMe() {
        // Load content
        this.loadingTxt.text = LocalizePvp.loading;
        this.rankingTable.SetActive(false);
        PlayfabHelper.GetPvpPointLeaderBoardAroundPlayer(20, delegate(GetLeaderboardAroundPlayerResult result) {
            this.rankingTable.SetActive(true);
            this.loadingTxt.text = string.Empty;
            this.rankAroundMeLeaderBoard = result.Leaderboard;
            this.data = this.rankAroundMeLeaderBoard;
            this.scroller.ReloadData();
            // Scrolls straight to data index 1 with no tween.
            this.scroller.JumpToDataIndex(1, 0f, -1f, true, EnhancedScroller.TweenType.immediate, 0f, null);
        }, delegate(PlayFabError error) {
            this.loadingTxt.text = LocalizePvp.cannot_load_data_try_again;
        });

        // Refreshes the player's fixed row separately from the list request, with no callback.
        this.LoadMe(null);
    }

    private void setTotalRank() {
        // Load content
        this.rankingTable.SetActive(false);
        this.loadingTxt.text = LocalizePvp.loading;
        // Asks for 100 entries starting at position 0, i.e. the top of the board.
        PlayfabHelper.GetPvpPointLeaderBoard(0, 100, delegate(GetLeaderboardResult result) {
            this.rankingTable.SetActive(true);
            this.loadingTxt.text = string.Empty;
            this.totalRankLeaderBoard = result.Leaderboard;
            this.data = this.totalRankLeaderBoard;
            this.scroller.ReloadData();
            this.scroller.JumpToDataIndex(1, 0f, -1f, true, EnhancedScroller.TweenType.immediate, 0f, null);
        }, delegate(PlayFabError error) {
            this.loadingTxt.text = LocalizePvp.cannot_load_data_try_again;
        });

        this.LoadMe(null);
    }

    #region EnhancedScroller Handlers

    // This returns the number of cells that should have.
    public int GetNumberOfCells(EnhancedScroller scroller) {
        if (this.data != null) {
            return this.data.Count;
        } else {
            return 0;
        }
    }

    // This returns the height of the cell view.
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
        return 103;
    }

    // This updates the provided cell view with the correct data and returns the cell view.
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
        // get a reference to a cell. 
        var cellView = scroller.GetCellView(this.cellViewPrefab) as PVPRankingItem;
        cellView.ResetFlag();
        // Cell views come from the scroller's pool, so SetData and onClick are reassigned on every
        // call.
        if (this.data[dataIndex].PlayFabId == this.myPlayfabId) {
            cellView.SetData(this.data[dataIndex], true);
            cellView.onClick = delegate {
                DataSyncClient _cellViewTemp1 = new DataSyncClient();
                _cellViewTemp1.Init();
                SingletonUIPopup<PVP_ProfilePopup>.Instance.Show(this.data[dataIndex], _cellViewTemp1, TypeRank.PVP);
            };
        } else {
            cellView.SetData(this.data[dataIndex]);
            cellView.onClick = delegate {
                // The waiting canvas gets a 10f argument and is hidden in both the success and
                // error callbacks.
                SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.loading, null, 10f);
                PlayfabHelper.GetPlayerInfo(data[dataIndex].PlayFabId, delegate(DataSyncClient dataClient) {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    SingletonUIPopup<PVP_ProfilePopup>.Instance.Show(this.data[dataIndex], dataClient, TypeRank.PVP);
                }, delegate(PlayFabError error) {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                });
            };
        }
        return cellView;
    }

    #endregion

    private void OnEnable() {
        // Clears the loading text 0.01 s after each enable.
        Observable.Timer(TimeSpan.FromSeconds(0.01)).Subscribe(delegate(long i) {
            this.loadingTxt.text = string.Empty;
        });
    }
}
