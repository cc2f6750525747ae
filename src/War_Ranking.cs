/*
 * A leaderboard screen for four statistics (coin, diamond, endless, war zone) shown in an
 * EnhancedScroller. Each ShowRanking method sets the title and loads the player's own row into
 * myRank. When the category changes, it points dataRank at a cached list or fetches the list from
 * PlayFab while WaitingCanvas is shown. The scroller delegate methods read only dataRank, so
 * nulling it and reloading empties the view until data arrives. Fetched lists stay cached for the
 * life of the object.
 */
using EnhancedUI.EnhancedScroller;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class War_Ranking : UICanvas, IEnhancedScrollerDelegate
{
    /// <summary>
    /// These arrays are read by War_Ranking_Item through UIRanking's panelRanking. sprPoint is
    /// indexed by TypeRank, sprTopRank and sprTopLightRank by positions 0–2, and sprBgRank by
    /// positions 0–2 plus 3 for every other row.
    /// </summary>
    public Sprite[] sprPoint;
    public Sprite[] sprTopRank;
    public Sprite[] sprTopLightRank;
    public Sprite[] sprBgRank;
    public Text txtTitle;
    public Button btnClose;

    public War_Ranking_Item myRank;
    [SerializeField]
    private EnhancedScroller scroller;
    [SerializeField]
    private EnhancedScrollerCellView cellViewPrefab;
    [SerializeField]
    private Text loadingTxt;



    /// <summary>
    /// This is the list the scroller currently shows; null means zero cells.
    /// </summary>
    private List<PlayerLeaderboardEntry> dataRank;

    private List<PlayerLeaderboardEntry> dataRankCoin;
    private List<PlayerLeaderboardEntry> dataRankDiamond;
    private List<PlayerLeaderboardEntry> dataRankWarZone;
    private List<PlayerLeaderboardEntry> dataRankEndless;
    /// <summary>
    /// Holds the player's own entry per category, indexed by (int)TypeRank. With 4 slots, the
    /// TypeRank values passed to LoadMe must fall in 0–3.
    /// </summary>
    private PlayerLeaderboardEntry[] dataRankMe = new PlayerLeaderboardEntry[4];

    /// <summary>
    /// Starting at NONE makes the first ShowRanking call always take the switching branch.
    /// </summary>
    private TypeRank typeRank = TypeRank.NONE;

    void Start()
    {
        scroller.Delegate = this;
        btnClose.onClick.AddListener(Close);
    }

    public void ShowRankingCoin()
    {
        txtTitle.text = Localization.Get("tit_coin");
        LoadMe("coin1", TypeRank.COINS);
        // Reopening the category already shown skips reloading the list; only the title and own
        // row are refreshed.
        if (typeRank != TypeRank.COINS) {

            typeRank = TypeRank.COINS;
            dataRank = null;

            if (dataRankCoin == null) {
                // The waiting canvas is opened only if hidden, so a message already on screen is
                // not replaced.
                if (!SingletonUICanvas<WaitingCanvas>.Instance.isShow)
                    SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty);

                // dataRank is null here, so this reload clears the rows of the previous category
                // before the request.
                scroller.ReloadData();
                PlayfabHelper.GetPointLeaderBoard("coin1", 0, 100,
                    result => {
                        this.loadingTxt.text = string.Empty;
                        // The result fills the category cache as well as dataRank, so a later
                        // switch back reuses it without a request.
                        this.dataRankCoin = result.Leaderboard;
                        this.dataRank = dataRankCoin;

                        scroller.ReloadData();
                        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    },
                    error => {
                        // On error the cache stays null, so the next switch to this category
                        // requests again.
                        loadingTxt.text = LocalizePvp.cannot_load_data_try_again;
                        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    });
            } else {
                dataRank = dataRankCoin;
                scroller.ReloadData();
            }
        }
        // The panel is shown at once, before any request completes.
        this.Show(true);
    }

    public void ShowRankingDiamond()
    {
        txtTitle.text = Localization.Get("tit_diamond");
        LoadMe("diamond1", TypeRank.DIAMONDS);
        if (typeRank != TypeRank.DIAMONDS) {

            typeRank = TypeRank.DIAMONDS;
            dataRank = null;

            // Follows the same cache-or-fetch steps as the coin ranking, on the "diamond1"
            // statistic.
            if (dataRankDiamond == null) {
                if (!SingletonUICanvas<WaitingCanvas>.Instance.isShow)
                    SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty);

                scroller.ReloadData();
                PlayfabHelper.GetPointLeaderBoard("diamond1", 0, 100,
                    result => {
                        this.loadingTxt.text = string.Empty;
                        this.dataRankDiamond = result.Leaderboard;
                        this.dataRank = dataRankDiamond;

                        scroller.ReloadData();
                        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    },
                    error => {
                        loadingTxt.text = LocalizePvp.cannot_load_data_try_again;
                        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    });
            } else {
                dataRank = dataRankDiamond;
                scroller.ReloadData();
            }
        }
        this.Show(true);
    }

    public void ShowRankingEndless()
    {
        txtTitle.text = Localization.Get("btn_endless");
        LoadMe("endless", TypeRank.ENDLESS);
        if (typeRank != TypeRank.ENDLESS) {

            typeRank = TypeRank.ENDLESS;
            dataRank = null;

            // Follows the same steps on "endless". This is the only category that jumps the
            // scroller to data index 1 after loading.
            if (dataRankEndless == null) {
                if (!SingletonUICanvas<WaitingCanvas>.Instance.isShow)
                    SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty);

                scroller.ReloadData();
                PlayfabHelper.GetPointLeaderBoard("endless", 0, 100,
                    result => {
                        this.loadingTxt.text = string.Empty;
                        this.dataRankEndless = result.Leaderboard;
                        this.dataRank = dataRankEndless;

                        scroller.ReloadData();
                        scroller.JumpToDataIndex(1);
                        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    },
                    error => {
                        loadingTxt.text = LocalizePvp.cannot_load_data_try_again;
                        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    });
            } else {
                dataRank = dataRankEndless;
                scroller.ReloadData();
            }
        }
        this.Show(true);
    }

    public void ShowRankingWarZone()
    {
        txtTitle.text = Localization.Get("tit_war_zone");
        LoadMe("warzone1", TypeRank.WAR_ZONE);
        if (typeRank != TypeRank.WAR_ZONE) {

            typeRank = TypeRank.WAR_ZONE;
            dataRank = null;

            // Follows the same cache-or-fetch steps on "warzone1".
            if (dataRankWarZone == null) {
                if (!SingletonUICanvas<WaitingCanvas>.Instance.isShow)
                    SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty);

                scroller.ReloadData();
                PlayfabHelper.GetPointLeaderBoard("warzone1", 0, 100,
                    result => {
                        this.loadingTxt.text = string.Empty;
                        this.dataRankWarZone = result.Leaderboard;
                        this.dataRank = dataRankWarZone;

                        scroller.ReloadData();
                        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    },
                    error => {
                        loadingTxt.text = LocalizePvp.cannot_load_data_try_again;
                        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    });
            } else {
                dataRank = dataRankWarZone;
                scroller.ReloadData();
            }
        }
        this.Show(true);
    }

    public void Close()
    {
        Show(false);
        // Hiding is paired with popping GameManager's stack.
        Singleton<GameManager>.Instance.PopStack();
    }

    /// <summary>
    /// The scroller calls this to size its list; a null dataRank yields zero rows.
    /// </summary>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return dataRank != null ? dataRank.Count : 0;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row has the same fixed height of 103.
        return 103f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Cells are recycled from the prefab pool. ResetFlag clears the old flag, because SetData
        // loads the new one only after a short delay.
        War_Ranking_Item cellView = scroller.GetCellView(cellViewPrefab) as War_Ranking_Item;

        cellView.ResetFlag();
        // The player's own row opens the profile popup with a locally initialised DataSyncClient.
        // Other rows first fetch that player's info from PlayFab behind a loading canvas.
        if (dataRank[dataIndex].PlayFabId == Singleton<GameManager>.Instance.profileUser.idPlayer) {
            cellView.SetData(dataRank[dataIndex], false);
            cellView.UpdateIconPoint(typeRank);
            cellView.onClick = () => {
                DataSyncClient dataClient = new DataSyncClient();
                dataClient.Init();
                SingletonUIPopup<PVP_ProfilePopup>.Instance.Show(dataRank[dataIndex], dataClient, this.typeRank);
            };
        } else {
            cellView.SetData(dataRank[dataIndex], false);
            cellView.UpdateIconPoint(typeRank);
            cellView.onClick = () => {
                SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.loading);
                // The closure reads dataRank[dataIndex] when clicked, so it uses whichever list is
                // current at that moment.
                PlayfabHelper.GetPlayerInfo(dataRank[dataIndex].PlayFabId, (dataClient) => {
                    SingletonUIPopup<PVP_ProfilePopup>.Instance.Show(dataRank[dataIndex], dataClient, this.typeRank);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                }, error => {
                    // On error the loading canvas is hidden and no popup opens.
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                });
            };
        }

        return cellView;
    }

    /// <summary>
    /// Fetches the player's own entry once per category and caches it in dataRankMe. Later calls
    /// rebind myRank from the cache without a request.
    /// </summary>
    private void LoadMe(string statisticName, TypeRank typeRank)
    {
        if (dataRankMe[(int)typeRank] == null) {
            PlayfabHelper.GetPointLeaderBoardAroundPlayer(statisticName, 1,
                result => {
                    // The first entry of the around-player result is taken as the player's own
                    // row.
                    myRank.SetData(result.Leaderboard[0], true);
                    dataRankMe[(int)typeRank] = result.Leaderboard[0];
                    myRank.UpdateIconPoint(typeRank);
                    myRank.onClick = () => {
                        DataSyncClient dataClient = new DataSyncClient();
                        dataClient.Init();
                        SingletonUIPopup<PVP_ProfilePopup>.Instance.Show(result.Leaderboard[0], dataClient, typeRank);
                    };
                },
                error => {
                    
                });
        } else {
            myRank.SetData(dataRankMe[(int)typeRank], true);
            myRank.UpdateIconPoint(typeRank);
            myRank.onClick = () => {
                DataSyncClient dataClient = new DataSyncClient();
                dataClient.Init();
                SingletonUIPopup<PVP_ProfilePopup>.Instance.Show(dataRankMe[(int)typeRank], dataClient, typeRank);
            };
        }
    }
}
