/*
 * Runs the PVP mode of the main menu. It checks the level requirement and the network, logs into
 * PlayFab if needed, and prepares the Photon player before opening the lobby, ranking or matching
 * screens. `Start` wires the lobby and matching buttons to handlers. Play requests go through
 * `ClientRoom`, and quick-play requests are parked in two flags until `OnJoinedLobby` runs. The
 * `state` field is shared: `ShowLobbyFromMainMenu` sets it to INLOBBY, and `Back` resets it to
 * EXITED. Disconnect handling only reacts while it is not EXITED, and `Back` (via `checkInternet`
 * and disconnect popups) is the common exit path.
 */
using System;
using UnityEngine;
using PlayFab;
using SkyForce;
using DG.Tweening;
using PlayFab.ClientModels;
using Photon;
using UniRx;

[Singleton("Pvp/PVPController")]
public class PVPControler : Singleton<PVPControler>
{
    private static int SHOWLOBBY = 0;
    private static int SHOWRANKING = 1;
    /// <summary>
    /// Gates `OnDisconnectedFromPhoton`. Only `ShowLobbyFromMainMenu` moves it away from EXITED, so
    /// a drop while only the ranking screen is open shows no disconnect popup.
    /// </summary>
    public PVPState state = PVPState.EXITED;

    private int action;
    private Action showLobbyFromMainMenuCallback;

    private OnChangeName _onChangeName;
    /// <summary>
    /// Limits the change-name prompt to one showing for the lifetime of this controller, even if
    /// the lobby is opened again.
    /// </summary>
    private bool isShownChangeName;

    /// <summary>
    /// Set by `ShowQuickPlay1vs1` and `ShowQuickPlay1vs3` and read once in `OnJoinedLobby`, which
    /// clears the flag before joining so a later lobby join does not repeat the request.
    /// </summary>
    private bool _willShowQuickPlay1vs1 = false;
    private bool _willShowQuickPlay1vs3 = false;

    /// <summary>
    /// Registers handlers on static delegates of the lobby, matching screens and session manager,
    /// so those screens call back here without holding a reference to this controller.
    /// </summary>
    void Start()
    {
        Helper.SetTimeScale(1f);
        state = PVPState.EXITED;
        PVP_Lobby.backButtonClick = Back;
        PVP_Lobby.playButtonClick = OnPlayButtonClick_Lo_ck;
        PVP_Lobby.questionMarkButtonClick = () => SingletonUICanvas<PVP_RankingReward>.Instance.ShowRanking();
        PVP_Lobby.rankingButtonClick = () => SingletonUICanvas<PVP_RankingReward>.Instance.ShowRanking();
        PVP_Lobby.rewardButtonClick = () => SingletonUICanvas<PVP_RankingReward>.Instance.ShowReward();
        PVP_Lobby.pvpButtonClick = OnPvpButtonClick;
        // Both branches hide the waiting canvas and the matching screen. The screen ends up closed
        // whether or not a room was joined; with a room, the close waits until `LeaveRoom` reports
        // completion.
        PVP_Matching1vs1.onExitButtonClick = () =>
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.leaving_room, null);
            if (ClientRoom.getCurrentRoom() != null)
            {
                ClientRoom.getCurrentRoom().LeaveRoom(() =>
                {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    SingletonUICanvas<PVP_Matching1vs1>.Instance.Show(false, false);
                });
            }
            else
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<PVP_Matching1vs1>.Instance.Show(false, false);
            }
        };
        PVP_Matching1vs3.onExitButtonClick = () =>
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.leaving_room, null);
            if (ClientRoom.getCurrentRoom() != null)
            {
                ClientRoom.getCurrentRoom().LeaveRoom(() =>
                {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    SingletonUICanvas<PVP_Matching1vs3>.Instance.Show(false, false);
                });
            }
            else
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<PVP_Matching1vs3>.Instance.Show(false, false);
            }
        };

        // Hooks `OnNewSession` so each new session grants the first-time bonus if due and re-sends
        // profile data.
        SessionManager.NewSessionAction = OnNewSession;
    }

    private void OnPvpButtonClick()
    {
        UIMainMenuController.Instance.OpenPanelShopPvP();
        ShopPVPController.OnBack = () =>
        {
            // The `Instantiated` check runs first so that returning from the shop does not create
            // a lobby instance that was never opened; the lobby only refreshes if it already
            // exists.
            if (SingletonUIPopup<PVP_Lobby>.Instantiated && SingletonUIPopup<PVP_Lobby>.Instance != null)
            {
                SingletonUIPopup<PVP_Lobby>.Instance.updateDisplay();
            }
        };
    }

    /// <summary>
    /// The bonus runs before `pushData`, so the PvP point total sent to PlayFab already includes
    /// any first-time bonus points.
    /// </summary>
    private void OnNewSession()
    {
        BonusIfFirstTime();
        pushData();

        if (SingletonUIPopup<PVP_Lobby>.Instantiated)
        {
            SingletonUIPopup<PVP_Lobby>.Instance.updateDisplay();
        }
    }

    /// <summary>
    /// Runs at most once per profile while its bonus flag stays set: it resets the PvP session
    /// data, adds the configured first bonus, then sets the flag. The flag is set last, so the
    /// grant happens before the profile is marked.
    /// </summary>
    private void BonusIfFirstTime()
    {
        if (!GameManager.Instance.profileUser.IsBonusFirstTimePvp())
        {
            GameManager.Instance.profileUser.ResetForNewPvpSession();
            GameManager.Instance.profileUser.AddPvpPoint(ServerConfig.PvpConfig.firstBonusPoint);
            GameManager.Instance.profileUser.SetBonusFirstTimePvp(true);
        }
    }

    /// <summary>
    /// Handles the lobby's play button. The level check uses `&lt;=`, so the unlock level itself is
    /// still locked: with levelUnlock 5, a player at level 5 gets the dialog and one at level 6
    /// passes.
    /// </summary>
    private void OnPlayButtonClick_Lo_ck()
    {
        if (PlayerDataManager.Instance.GetLevelReached() <= ServerConfig.PvpConfig.levelUnlock)
        {
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.ConditionUnlockPVP,
                string.Format(Localization.Get(GameManager.Instance.txtCollection.dictContentPopup[TypeContentPopup.ConditionUnlockPVP]),
                ServerConfig.PvpConfig.levelUnlock));
            return;
        }

        if (!checkInternet())
        {
            return;
        }

        // Both modes always use coins with an amount of 0. These values are stored in
        // `PVPRoomInfo` so the quick-play joins in `OnJoinedLobby` reuse the same room properties.
        if (SingletonUIPopup<PVP_Lobby>.Instance.getPVPMode() == PVPMode.Mode1vs1)
        {
            TypeMoney typeMoney = TypeMoney.Coin;
            int n = 0;
            PVPRoomInfo.typeMoney = typeMoney;
            PVPRoomInfo.n = n;
            // The waiting canvas gets a 10-second timeout callback. If no room result arrives by
            // then, it shows a timeout popup and cleans up any partial room.
            SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.joining_room, () =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.timeout, LocalizePvp.cannot_join_room_try_again);
                ClientRoom.cleanClientRoomIfNeeded();
            }, 10f);
            // Asks for a 2-player room. On success `ShowMatching1vs1` hides the waiting canvas,
            // opens the matching screen and reopens the lobby when that screen hides.
            ClientRoom.joinRandomRoom_Bot(2, Helper.RoomProperties(typeMoney, n, true, Helper.GetCurrentLevelShip()), Helper.LobbyProperties, ShowMatching1vs1, () =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.cannot_join_room, LocalizePvp.cannot_join_room_try_again);
                ClientRoom.cleanClientRoomIfNeeded();
            });
        }
        else
        {
            TypeMoney typeMoney = TypeMoney.Coin;
            int n = 0;
            PVPRoomInfo.typeMoney = typeMoney;
            PVPRoomInfo.n = n;
            SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.joining_room, () =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.timeout, LocalizePvp.cannot_join_room_try_again);
                ClientRoom.cleanClientRoomIfNeeded();
            }, 10f);
            // Asks for a 4-player room. Success opens the 1vs3 matching screen directly without an
            // on-hide hook, and unlike the 1vs1 failure path this one does not call
            // `cleanClientRoomIfNeeded`.
            ClientRoom.joinRandomRoom_Bot(4, Helper.RoomProperties(typeMoney, n, true, Helper.GetCurrentLevelShip()), Helper.LobbyProperties, () =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<PVP_Matching1vs3>.Instance.Show(true, false);
            }, () =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.cannot_join_room, LocalizePvp.cannot_join_room_try_again);
            });
        }
    }

    /// <summary>
    /// Returns true only for Coin or Diamond when the profile holds at least `n` of that currency.
    /// For example, n = 100 with 50 coins shows the not-enough-coin panel and returns false. Any
    /// other money type returns false with no panel.
    /// </summary>
    private bool CheckEnoughMoney(int n, SkyForce.TypeMoney type)
    {
        if (type == SkyForce.TypeMoney.Coin)
        {
            if (GameManager.Instance.profileUser.GetCoin() < n)
            {
                UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Coin);
                return false;
            }
        }
        else if(type == SkyForce.TypeMoney.Diamond)
        {
            if (GameManager.Instance.profileUser.GetDiamond() < n)
            {
                UIMainMenuController.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
                return false;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Entry point from the main menu, using the same level and internet gates as the play button.
    /// </summary>
    public void ShowLobbyFromMainMenu()
    {
        if (PlayerDataManager.Instance.GetLevelReached() <= ServerConfig.PvpConfig.levelUnlock)
        {
            DialogAttentionController.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.ConditionUnlockPVP,
                string.Format(Localization.Get(GameManager.Instance.txtCollection.dictContentPopup[TypeContentPopup.ConditionUnlockPVP]),
                ServerConfig.PvpConfig.levelUnlock));
            return;
        }
        if (!checkInternet())
        {
            return;
        }

        // `state` is set before login starts, so a Photon disconnect during the login steps
        // already triggers the disconnect popup and `Back`.
        state = PVPState.INLOBBY;
        // PlayFab login is only attempted when the client is not logged in. Either way
        // `LoginPhoton` runs next, and the lobby opens only from its `done` callback.
        if (!PlayFabClientAPI.IsClientLoggedIn())
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.loading, null);
            PlayfabHelper.LoginPlayfab((LoginResult result) =>
            {
                LoginPhoton(() =>
                {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    SingletonUIPopup<PVP_Lobby>.Instance.Show(true, false);
                    // The change-name check is scheduled on a 0.01 s timer, so it runs after the
                    // lobby `Show` call has returned rather than inside it.
                    Observable.Timer(TimeSpan.FromSeconds(0.01f)).Subscribe(i =>
                    {
                        ShowPopupChangeNameIfNeed();
                    });
                });
            },
            (PlayFabError error) =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.cannot_connect, LocalizePvp.cannot_connect_try_again);
            });
        }
        else
        {
            LoginPhoton(() =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUIPopup<PVP_Lobby>.Instance.Show(true, false);
                Observable.Timer(TimeSpan.FromSeconds(0.01f)).Subscribe(i =>
                {
                    ShowPopupChangeNameIfNeed();
                });
            });
        }
    }

    /// <summary>
    /// Same login sequence as `ShowLobbyFromMainMenu`, but it ends on the ranking screen and leaves
    /// `state` unchanged.
    /// </summary>
    public void ShowRanking()
    {
        if (!checkInternet())
        {
            return;
        }

        if (!PlayFabClientAPI.IsClientLoggedIn())
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.connecting, null);
            PlayfabHelper.LoginPlayfab((LoginResult result) =>
            {
                LoginPhoton(() =>
                {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    SingletonUICanvas<PVP_RankingReward>.Instance.ShowRanking();
                });
            },
                (PlayFabError error) =>
                {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.cannot_connect, LocalizePvp.cannot_connect_try_again);
                });
        }
        else
        {
            LoginPhoton(() =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<PVP_RankingReward>.Instance.ShowRanking();
            });
        }
    }

    /// <summary>
    /// Prepares Photon and PlayFab data and then calls `done` synchronously in both branches.
    /// Callers rely on this to hide the waiting canvas and open their screen.
    /// </summary>
    private void LoginPhoton(Action done)
    {
        if (!PhotonNetwork.connected)
        {
            // When not connected, offline mode is switched on and the local player's nickname and
            // custom properties are filled from the profile before `done` runs.
            PhotonNetwork.offlineMode = true;
            SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.connecting, null);

            Helper.SyncPvpInfo();

            PhotonNetwork.player.NickName = GameManager.Instance.profileUser.username;
            PhotonNetwork.player.CustomProperties["avatar"] = GameManager.Instance.profileUser.idAvatar;
            // For avatarUrl, an id of -1 uses the profile's FB link and an id of 0 or more uses
            // "avatar" plus the id (id 3 gives "avatar3"). Any other negative id leaves avatarUrl
            // unchanged.
            if (GameManager.Instance.profileUser.idAvatar == -1)
            {
                PhotonNetwork.player.CustomProperties["avatarUrl"] = GameManager.Instance.profileUser.GetAvaFbLink();
            }
            else if(GameManager.Instance.profileUser.idAvatar >= 0)
            {
                PhotonNetwork.player.CustomProperties["avatarUrl"] = "avatar" + GameManager.Instance.profileUser.idAvatar;

            }
            PhotonNetwork.player.CustomProperties["rank"] = GameManager.Instance.profileUser.GetCurrentRank();
            PhotonNetwork.player.CustomProperties["winRate"] = GameManager.Instance.profileUser.GetWinRate();
            int currentType = GameManager.Instance.profileUser.GetCurrentPlayerSelect();
            // The selected ship index is narrowed to a byte before the cast to `TypeAircraft`.
            // `currentType` holds the same value as an int for the ship-level lookup.
            PhotonNetwork.player.CustomProperties["shipType"] = (TypeAircraft)(byte)GameManager.Instance.profileUser.GetCurrentPlayerSelect();
            PhotonNetwork.player.CustomProperties["shipLevel"] = PlayerDataManager.Instance.GetCurrentLevelShipUpgrade(currentType);
            PhotonNetwork.player.CustomProperties["countryCode"] = PlayfabHelper.CountryCode;

            pushData();
            done();
        }
        else
        {
            // Already connected: player properties are not rewritten, only pvp info is synced and
            // profile data pushed.
            Helper.SyncPvpInfo();
            pushData();
            done();
        }
    }

    /// <summary>
    /// Prompts for a name only when all hold: no free profile change is available, the username
    /// still starts with "id", this is the first PvP play, and the prompt has not been shown yet.
    /// </summary>
    private void ShowPopupChangeNameIfNeed()
    {
        if (!PlayerDataManager.Instance.GetFreeChangeProfile() &&
            GameManager.Instance.profileUser.username.StartsWith("id") &&
            GameManager.Instance.profileUser.IsFirstTimePlayPvp() &&
            !isShownChangeName)
        {
            isShownChangeName = true;
            UIMainMenuController.Instance.optionController.ChangeName();
            // The null check means the rename handler is subscribed once. Later prompts reuse it
            // instead of stacking duplicate handlers that would each update the nickname.
            if (_onChangeName == null)
            {
                _onChangeName = new OnChangeName((string s) =>
                {
                    PhotonNetwork.player.NickName = s;
                    SingletonUIPopup<PVP_Lobby>.Instance.updateDisplay();
                });
                UIMainMenuController.Instance.optionController.uiChangeName.OnChangeName += _onChangeName;
            }
        }
    }

    /// <summary>
    /// Does not join a room here. It sets the flag and opens the lobby behind a waiting canvas, and
    /// `OnJoinedLobby` performs the join using the values stored in `PVPRoomInfo`.
    /// </summary>
    public void ShowQuickPlay1vs1()
    {
        _willShowQuickPlay1vs1 = true;
        SingletonUIPopup<PVP_Lobby>.Instance.Show(true, false);
        SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.joining_other_room, null);
    }

    public void ShowQuickPlay1vs3()
    {
        _willShowQuickPlay1vs3 = true;
        SingletonUIPopup<PVP_Lobby>.Instance.Show(true, false);
        SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.joining_other_room, null);
    }

    /// <summary>
    /// Sends display name, avatar URL and PvP points to PlayFab. Unlike `LoginPhoton`, every
    /// negative avatar id here uses the FB link, not only -1.
    /// </summary>
    private void pushData()
    {
        Profile profile = GameManager.Instance.profileUser;
        PlayfabHelper.UpdateDisplayName(profile.username);
        if (profile.idAvatar >= 0)
        {
            PlayfabHelper.UpdateAvatarUrl("avatar" + profile.idAvatar);
        }
        else
        {
            PlayfabHelper.UpdateAvatarUrl(GameManager.Instance.profileUser.GetAvaFbLink());
        }
        PlayfabHelper.UpdatePvpPoint(profile.GetPvpPoint());
    }

    /// <summary>
    /// Shared exit path for the back button and the no-internet and disconnect popups. The main
    /// menu is only shown when exactly one entry is on the close stack.
    /// </summary>
    public void Back()
    {
        if (GameManager.Instance.m_objectCloseStack.Count == 1)
        {
            UIMainMenuController.Instance.ShowMain(true);
        }
        HideAll();
        // `state` becomes EXITED before `Disconnect`, so `OnDisconnectedFromPhoton` ignores the
        // disconnect this call causes instead of showing a popup that would call `Back` again.
        state = PVPState.EXITED;
        GameManager.Instance.profileUser.SetModeSelect(GameMode.Campain);
        PhotonNetwork.Disconnect();
    }
    
    /// <summary>
    /// Registered by `ShowMatching1vs1` so that closing the 1vs1 matching screen brings the lobby
    /// back.
    /// </summary>
    void OnMatchingScreenHide()
    {
        SingletonUIPopup<PVP_Lobby>.Instance.Show(true, false);
    }

    public void ShowMatching1vs1()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        SingletonUICanvas<PVP_Matching1vs1>.Instance.Show(true, false);
        SingletonUICanvas<PVP_Matching1vs1>.Instance.SetOnHide(OnMatchingScreenHide);
    }

    /// <summary>
    /// Its name matches Photon's joined-lobby callback. The checks run in order, so at most one
    /// action happens per call: a pending 1vs1 quick play, then a pending 1vs3, then the stored
    /// main-menu callback, which is run once and cleared.
    /// </summary>
    void OnJoinedLobby()
    {
        if (_willShowQuickPlay1vs1)
        {
            _willShowQuickPlay1vs1 = false;
            // Uses `joinRandomRoom`, not the `_Bot` variant used by the play button, with the same
            // player counts of 2 and 4.
            ClientRoom.joinRandomRoom(2, Helper.RoomProperties(PVPRoomInfo.typeMoney, PVPRoomInfo.n, true, Helper.GetCurrentLevelShip()), Helper.LobbyProperties, ShowMatching1vs1, () =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.cannot_join_room, LocalizePvp.cannot_join_room_try_again);
            });
        }
        else if (_willShowQuickPlay1vs3)
        {
            _willShowQuickPlay1vs3 = false;
            SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.joining_other_room, null);
            ClientRoom.joinRandomRoom(4, Helper.RoomProperties(PVPRoomInfo.typeMoney, PVPRoomInfo.n, true, Helper.GetCurrentLevelShip()), Helper.LobbyProperties, () =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<PVP_Matching1vs3>.Instance.Show(true, false);
            }, () =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.cannot_join_room, LocalizePvp.cannot_join_room_try_again);
            });
        }
        else if (showLobbyFromMainMenuCallback != null)
        {
            showLobbyFromMainMenuCallback();
            showLobbyFromMainMenuCallback = null;
        }
    }

    /// <summary>
    /// Only acts while in PvP. It hides transient popups and the waiting canvas, then shows a
    /// disconnect popup whose dismissal runs `Back`, which also resets `state`.
    /// </summary>
    void OnDisconnectedFromPhoton()
    {
        if (state != PVPState.EXITED)
        {
            HideAllPopup();
            SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.disconnected, LocalizePvp.check_internet_try_again);
            SingletonUICanvas<Popup>.Instance.SetOnHide(() =>
            {
                Back();
            });
        }
    }

    /// <summary>
    /// Only detects the device reporting no reachability at all. On false it has already shown a
    /// popup that leads to `Back` when dismissed, so callers just return.
    /// </summary>
    public bool checkInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            HideAllPopup();
            SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.no_internet, LocalizePvp.check_internet_try_again);
            SingletonUICanvas<Popup>.Instance.SetOnHide(() =>
            {
                Back();
            });
            return false;
        }
        return true;
    }

    /// <summary>
    /// Closes every PvP screen that exists and is showing. The `Instantiated` checks keep this from
    /// creating singleton instances just to hide them.
    /// </summary>
    void HideAll()
    {
        if (SingletonUIPopup<PVP_Lobby>.Instantiated && SingletonUIPopup<PVP_Lobby>.Instance.isShow)
        {
            SingletonUIPopup<PVP_Lobby>.Instance.Show(false, false);
        }

        if (SingletonUIPopup<PVP_ChooseLevel1vs1>.Instantiated && SingletonUIPopup<PVP_ChooseLevel1vs1>.Instance.isShow)
        {
            SingletonUIPopup<PVP_ChooseLevel1vs1>.Instance.Show(false, false);
        }

        if (SingletonUIPopup<PVP_ChooseLevel1vs3>.Instantiated && SingletonUIPopup<PVP_ChooseLevel1vs3>.Instance.isShow)
        {
            SingletonUIPopup<PVP_ChooseLevel1vs3>.Instance.Show(false, false);
        }

        if (SingletonUICanvas<PVP_CreateRoom>.Instantiated && SingletonUICanvas<PVP_CreateRoom>.Instance.isShow)
        {
            SingletonUICanvas<PVP_CreateRoom>.Instance.Show(false, false);
        }

        if (SingletonUICanvas<PVP_JoinRoom>.Instantiated && SingletonUICanvas<PVP_JoinRoom>.Instance.isShow)
        {
            SingletonUICanvas<PVP_JoinRoom>.Instance.Show(false, false);
        }

        if (SingletonUICanvas<PVP_Matching1vs1>.Instantiated && SingletonUICanvas<PVP_Matching1vs1>.Instance.isShow)
        {
            SingletonUICanvas<PVP_Matching1vs1>.Instance.Show(false, false);
        }

        if (SingletonUICanvas<PVP_Matching1vs3>.Instantiated && SingletonUICanvas<PVP_Matching1vs3>.Instance.isShow)
        {
            SingletonUICanvas<PVP_Matching1vs3>.Instance.Show(false, false);
        }

        if (SingletonUICanvas<PVP_RankingReward>.Instantiated && SingletonUICanvas<PVP_RankingReward>.Instance.isShow)
        {
            SingletonUICanvas<PVP_RankingReward>.Instance.Show(false, false);
        }
    }

    /// <summary>
    /// Lighter than `HideAll`: it hides the waiting canvas and level, create and join dialogs. The
    /// lobby, matching and ranking screens stay open, so the popup shown next appears over them.
    /// </summary>
    void HideAllPopup()
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        if (SingletonUIPopup<PVP_ChooseLevel1vs1>.Instantiated && SingletonUIPopup<PVP_ChooseLevel1vs1>.Instance.isShow)
        {
            SingletonUIPopup<PVP_ChooseLevel1vs1>.Instance.Show(false, false);
        }

        if (SingletonUIPopup<PVP_ChooseLevel1vs3>.Instantiated && SingletonUIPopup<PVP_ChooseLevel1vs3>.Instance.isShow)
        {
            SingletonUIPopup<PVP_ChooseLevel1vs3>.Instance.Show(false, false);
        }

        if (SingletonUICanvas<PVP_CreateRoom>.Instantiated && SingletonUICanvas<PVP_CreateRoom>.Instance.isShow)
        {
            SingletonUICanvas<PVP_CreateRoom>.Instance.Show(false, false);
        }

        if (SingletonUICanvas<PVP_JoinRoom>.Instantiated && SingletonUICanvas<PVP_JoinRoom>.Instance.isShow)
        {
            SingletonUICanvas<PVP_JoinRoom>.Instance.Show(false, false);
        }
    }

    /// <summary>
    /// On pause during 1vs1 matching, the countdown is always cancelled. The screen is closed and
    /// the room cleaned only when a room exists; otherwise the screen stays open without its
    /// countdown.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (SingletonUICanvas<PVP_Matching1vs1>.Instantiated &&
                SingletonUICanvas<PVP_Matching1vs1>.Instance.isShow)
            {
                SingletonUICanvas<PVP_Matching1vs1>.Instance.CancelCountDown();

                if (ClientRoom.getCurrentRoom() != null)
                {
                    SingletonUICanvas<PVP_Matching1vs1>.Instance.Show(false, false);
                    ClientRoom.cleanClientRoomIfNeeded();
                }
            }
        }
    }
}
