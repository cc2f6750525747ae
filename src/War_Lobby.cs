/*
 * Runs the war-mode lobby screen. It fetches the current session from the server, keeps a
 * countdown to the session's end, and shows each zone's rewards, remaining turns and assigned
 * ship. Selecting a zone decides whether play is free or costs diamonds. Play checks the ship and
 * diamonds, stores the choice in static fields and joins an offline two-player room. Room
 * callbacks then send the ready level; once all players are ready, the turn is spent, any diamond
 * price is charged and the game scene loads. A bar shows how many turn-based gift thresholds the
 * player has passed.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;
using SkyForce;
using Sirenix.OdinInspector;

[Singleton("War/War_Lobby")]
public class War_Lobby : SingletonUICanvasAutoClose<War_Lobby>
{
    [SerializeField]
    private Button backButton;

    [SerializeField]
    private Button playButton;

    [SerializeField]
    private Button playButtonDiamond;

    [SerializeField] private Button warShopButton;

    [SerializeField]
    private War_ZoneItem[] zoneItems;

    [SerializeField]
    private Text warMedalTxt;

    [SerializeField]
    private Text endInTxt;

    [SerializeField]
    private Text diamondPrice;

    [HideInInspector]
    public WarSessionInfo sessionInfo;

    [SerializeField]
    public List<ElementGiftWarZone> listGiftWarZone;

    private PopupReceiveGiftWarZone popupReceiveWarZone;

    /// <summary>
    /// Fill amounts for the gift progress bar, indexed by the number of reward thresholds reached,
    /// so it needs one more entry than there are rewards.
    /// </summary>
    public float[] listRatioReceiveGift;

    [SerializeField]
    private Image imgProcessReceiveGift;

    /// <summary>
    /// Static selection state. Play captures it and the room callbacks read it later: OnPlayerJoin
    /// uses the ship level and zone, and OnAllReady uses the price and zone. currentPrice is also
    /// rewritten by every OnZoneSelect.
    /// </summary>
    public static int currentLevelShip;

    public static int currentShipType;

    public static int currentZone;

    public static int currentPrice;

    /// <summary>
    /// The lobby's own subscription to the session tick, used only to refresh the end-time label;
    /// null while not bound.
    /// </summary>
    IDisposable tick;

    void Awake()
    {
        base.Awake();
        backButton.onClick.AddListener(Back);
        playButton.onClick.AddListener(Play);
        playButtonDiamond.onClick.AddListener(Play);
        warShopButton.onClick.AddListener(OpenWarShop);

        OnBackAndroid = Back;
        // Only the first zone starts selected; the loop below clears the others, so getZoneSelect
        // begins by returning the first zone.
        zoneItems[0].GetComponent<Toggle>().isOn = true;

        for(int i = 1; i < zoneItems.Length; i++)
        {
            zoneItems[i].GetComponent<Toggle>().isOn = false;
        }

        for (int i = 0; i < listGiftWarZone.Count; i++)
        {
            listGiftWarZone[i].Init(this, i);
        }

        for (int i=0; i < zoneItems.Length; i++)
        {
            zoneItems[i].OnSelect = OnZoneSelect;
        }

        // Redraws the lobby whenever the war shop's back action runs.
        ShopWarZoneController.OnBack = () =>
        {
            updateUI();
        };
        updateUI();
    }

    /// <summary>
    /// Decides whether the selected zone is free or paid. Play is free while the turns used are
    /// below the zone's maxTurn. After that, each extra turn costs 5 more diamonds than the one
    /// before: with maxTurn 3, turn 3 costs 5 and turn 4 costs 10. The play and diamond buttons are
    /// swapped to match.
    /// </summary>
    public void OnZoneSelect(War_ZoneItem item)
    {
        int maxTurn = Helper.WarConfig.zones[item.idZone].maxTurn;
        int playerTurn = Singleton<GameManager>.Instance.profileUser.GetWarTurn(item.idZone);
        if (playerTurn < maxTurn)
        {
            currentPrice = 0;
            playButton.gameObject.SetActive(true);
            playButtonDiamond.gameObject.SetActive(false);
        }
        else
        {
            currentPrice = (playerTurn  - maxTurn + 1) * 5;
            playButton.gameObject.SetActive(false);
            playButtonDiamond.gameObject.SetActive(true);
            diamondPrice.text = "" + currentPrice;
        }
    }

    /// <summary>
    /// Returns the first zone whose toggle is on, or null when none is.
    /// </summary>
    private War_ZoneItem getZoneSelect()
    {
        for (int i = 0; i < zoneItems.Length; i++)
        {
            if (zoneItems[i].GetComponent<Toggle>().isOn)
            {
                return zoneItems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Each time the lobby opens, it redraws, loads or reuses the session info, and updates the
    /// gift progress bar.
    /// </summary>
    public override void OnEnableCanvas()
    {
        base.OnEnableCanvas();
        updateUI();
        updateSessionInfo();

        SetLayoutProcessReceiveGift();
    }

    /// <summary>
    /// Clears the timeout handler and drops the tick subscription, so a hidden lobby neither
    /// refetches the session nor writes to its label.
    /// </summary>
    public override void OnDisableCanvas()
    {
        base.OnDisableCanvas();
        WarSessionManager.OnTimeOut = null;
        DisposeTick();
    }

    /// <summary>
    /// Subscribes to the shared tickObservable, so WarSessionManager.StartCount must have run
    /// first. The null check stops repeated calls from adding a second subscription.
    /// </summary>
    void BindTick()
    {
        if (tick == null)
        {
            tick = WarSessionManager.tickObservable.Subscribe((l) =>
            {
                updateRemainTime();

            });
        }
    }

    void DisposeTick()
    {
        if (tick != null)
        {
            tick.Dispose();
            tick = null;
        }
    }

    /// <summary>
    /// The redraw order matters. Zone configs are set before turns because SetTurn reads
    /// config.maxTurn, and turns are set before ships because SetShipType colours the turn text
    /// from isTurnEnable. The end-time label is blanked until the next tick refills it. The
    /// selected zone is re-evaluated so the price and play buttons match the new turn counts.
    /// </summary>
    public void updateUI()
    {
        updateZoneItems();
        updateWarMedal();
        updateTurns();
        if (sessionInfo != null)
        {
            updateShipList(sessionInfo.info);
        }
        endInTxt.text = string.Empty;
        for (int i = 0; i < listGiftWarZone.Count; i++)
        {
            listGiftWarZone[i].SetLayout();
        }
        War_ZoneItem selectedZone = getZoneSelect();
        if (selectedZone != null)
        {
            OnZoneSelect(selectedZone);
        }
    }

    void updateTurns()
    {
        for (int i = 0; i < zoneItems.Length; i++)
        {
            zoneItems[i].SetTurn(Singleton<GameManager>.Instance.profileUser.GetWarTurn(zoneItems[i].idZone));
        }
    }

    /// <summary>
    /// When session info is present, a server session number above the stored one means a new
    /// session: the profile's war data is reset and the new number saved. In both branches the
    /// countdown restarts from the server's remaining time, and the ships and timer label are
    /// redrawn. The info is then cleared, so the next call fetches fresh data.
    /// </summary>
    void updateSessionInfo()
    {
        if (sessionInfo != null)
        {
            if (Singleton<GameManager>.Instance.profileUser.GetWarSessionNumber() < sessionInfo.session)
            {
                OnNewSession();
                Singleton<GameManager>.Instance.profileUser.SetWarSessionNumber(sessionInfo.session);
                WarSessionManager.StartCount(sessionInfo.remainTime);
            }
            else
            {
                WarSessionManager.StartCount(sessionInfo.remainTime);
            }
            updateShipList(sessionInfo.info);
            BindTick();
            updateRemainTime();

            sessionInfo = null;
            // When the countdown times out, this method runs again; because sessionInfo is now
            // null, it takes the fetch branch.
            WarSessionManager.OnTimeOut = updateSessionInfo;
        }
        else
        {
            // With no info yet, the waiting canvas blocks input while the session is fetched. On
            // success the info is stored and the method re-enters to take the branch above. Any
            // error or exception shows a popup, and the lobby closes once that popup is hidden.
            SingletonUICanvas<WaitingCanvas>.Instance.Show(true);
            BrivaNixAPI.GetWarSessionInfo(new BrivaNix.GetWarSessionInfoRequest(),
                (BrivaNix.GetWarSessionInfoResponse response) =>
                {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    if (response.error == null)
                    {
                        sessionInfo = response.sessionInfo;
                        updateSessionInfo();
                    }
                    else
                    {
                        SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.cannot_connect, LocalizePvp.cannot_connect_try_again, true);
                        SingletonUICanvas<Popup>.Instance.SetOnHide(() =>
                        {
                            Show(false);
                        });
                    }
                }, (Exception exception) =>
                {
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.no_internet, LocalizePvp.check_internet_try_again, true);
                    SingletonUICanvas<Popup>.Instance.SetOnHide(() =>
                    {
                        Show(false);
                    });
                });
        }
    }

    /// <summary>
    /// Resets the profile's war session data before redrawing, so the zones show the new session's
    /// turns.
    /// </summary>
    void OnNewSession()
    {
        Singleton<GameManager>.Instance.profileUser.ResetForNewWarSession();
        updateUI();
    }

    /// <summary>
    /// The countdown runs down to -3 before timing out, so negative values are shown as zero. The
    /// seconds are split into days, hours, minutes and seconds for the localized format; for
    /// example, 3725 gives 0, 1, 2 and 5.
    /// </summary>
    void updateRemainTime()
    {
        var remainTime = WarSessionManager.RemainTime;
        if (remainTime < 0)
        {
            remainTime = 0;
        }
        TimeSpan t = TimeSpan.FromSeconds(remainTime);
        var text = string.Format(LocalizePvp.endin, t.Days, t.Hours, t.Minutes, t.Seconds);
        if (endInTxt != null) { 
            endInTxt.text = text;
        }
    }

    /// <summary>
    /// Zones are matched to items by index. Config zones beyond the item array are skipped, and
    /// extra items keep whatever config they had before.
    /// </summary>
    void updateZoneItems()
    {
        for (int i=0;i < Helper.WarConfig.zones.Length; i++)
        {
            if (i < zoneItems.Length)
            {
                zoneItems[i].SetConfig(i, Helper.WarConfig.zones[i]);
            }
        }
    }

    void updateWarMedal()
    {
        warMedalTxt.text = "" + Singleton<GameManager>.Instance.profileUser.GetWarMedal();
    }

    /// <summary>
    /// Assigns the session's ships to the zones by index. A zone with no entry in ships, or whose
    /// id is not below the ship data count, gets ship 0 shown as unavailable. Otherwise the ship
    /// counts as available only when its upgrade level is above zero. For example, with ships [2,
    /// 9], three zones and four ship entries, zone 0 gets ship 2, while zones 1 and 2 get ship 0
    /// disabled.
    /// </summary>
    void updateShipList(int[] ships)
    {
        for (int i = 0; i < zoneItems.Length; i++)
        {
            if (i > ships.Length - 1)
            {
                zoneItems[i].SetShipType(0, true);
            } else
            {
                int id = ships[i];

                if (id >= Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData.Count)
                {
                    zoneItems[i].SetShipType(0, true);
                } else
                {
                    int currentLeve = Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(id);
                    if (currentLeve > 0)
                    {
                        zoneItems[i].SetShipType(ships[i], true);
                    }
                    else
                    {
                        zoneItems[i].SetShipType(ships[i], false);
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Play has three outcomes. A ship the player lacks opens the ship popup. A paid zone without
    /// enough diamonds opens the resources panel. Otherwise the match starts. Diamonds are not
    /// taken here but in OnAllReady.
    /// </summary>
    void Play()
    {
        Debug.Log("Play");

        War_ZoneItem zone = getZoneSelect();
        if (!zone.IsShipEnable())
        {
            SingletonUIPopup<War_PopupShip>.Instance.Show(true);
            SingletonUIPopup<War_PopupShip>.Instance.SetShipType(zone.shipType);
        }
        else if(currentPrice > 0 && Singleton<GameManager>.Instance.profileUser.GetDiamond() < currentPrice)
        {
            Singleton<UIMainMenuController>.Instance.ShowNotEnoughResourcesPanel(true, TypeNotEnough.Diamond);
        }
        else
        {
            // These statics are set before joining because the room callbacks read them later.
            currentShipType = zone.getShipType();
            currentLevelShip = Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade(currentShipType);
            currentZone = zone.idZone;
            Singleton<GameManager>.Instance.profileUser.SetModeSelect(SkyForce.GameMode.PVP_War);
            // Joins in Photon offline mode. The room request asks for two players, with coin as
            // the currency and a value of 0.
            PhotonNetwork.offlineMode = true;
            Helper.SyncWarInfo();
            TypeMoney m = TypeMoney.Coin;
            int value = 0;
            // The waiting canvas gives up after 10 seconds, showing a timeout popup and cleaning
            // up the client room. A failed join does the same with a different message.
            SingletonUICanvas<WaitingCanvas>.Instance.Show(LocalizePvp.joining_room, () =>
            {
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.timeout, LocalizePvp.cannot_join_room_try_again, true);
                ClientRoom.cleanClientRoomIfNeeded();
            }, 10 /*joinRoom time out*/);
            ClientRoom.joinRandomRoom_Bot((byte)2, Helper.RoomProperties(m, value, true, Helper.GetCurrentLevelShip()),
                Helper.LobbyProperties,
               OnJoinSuccess,
               () =>
               {
                   SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                   SingletonUICanvas<Popup>.Instance.Show(LocalizePvp.cannot_join_room, LocalizePvp.cannot_join_room_try_again, true);
                   ClientRoom.cleanClientRoomIfNeeded();
               });
        }

        

    }

    /// <summary>
    /// The room's PvP callbacks are hooked before EnableFake1vs1 runs, so any join or ready event
    /// raised from then on reaches this lobby. The second callback passed to EnableFake1vs1 calls
    /// EnableBot1vs1.
    /// </summary>
    void OnJoinSuccess()
    {
        Debug.Log("Join Success");
        SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        ClientRoom currentRoom = ClientRoom.getCurrentRoom();
        currentRoom.PvpOnPlayerJoin = OnPlayerJoin;
        currentRoom.PvpOnPlayerExit = OnPlayerExit;
        currentRoom.PvpOnAllReady = OnAllReady;
        currentRoom.PvpOnCancelReady = OnCancelReady;

        currentRoom.EnableFake1vs1(() =>
        {
            Debug.Log("Okie");
        }, () => { currentRoom.EnableBot1vs1(); });

    }

    /// <summary>
    /// Acts only once the room holds two players. If slot 1 is a fake player, that player's own
    /// level info is sent as ready; otherwise the level and mode come from the stored ship level
    /// and zone.
    /// </summary>
    void OnPlayerJoin(int pos)
    {
        Debug.Log("Player Join: " + pos);
        if (ClientRoom.getCurrentRoom().PlayerManager.SIZE == 2)
        {
            if (ClientRoom.getCurrentRoom().PlayerManager.GetPhotonPlayer(1) is FakePhotonPlayer)
            {
                FakePhotonPlayer player = (FakePhotonPlayer)ClientRoom.getCurrentRoom().PlayerManager.GetPhotonPlayer(1);
                ClientRoom.getCurrentRoom().sendReady(player.levelInfo.level, player.levelInfo.mode);
            }
            else
            {
                var m = Helper.GetLevelMode_War(War_Lobby.currentLevelShip, War_Lobby.currentZone);
                ClientRoom.getCurrentRoom().sendReady(m.level, (byte)m.mode);
            }
        }
    }

    void OnPlayerExit(int pos)
    {

    }

    /// <summary>
    /// The match is confirmed here: any diamond price is charged and the zone's turn is counted.
    /// The tick and timeout handler are dropped so the lobby stops reacting to the session timer.
    /// The chosen level, mode and war game mode are saved to the profile before the game scene
    /// loads, and then the data is synced to the cloud.
    /// </summary>
    void OnAllReady(int level, int mode)
    {
        if (currentPrice > 0)
        {
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-currentPrice, "BuyTurnWar");
        }
        Singleton<GameManager>.Instance.profileUser.IncreaseWarTurn(currentZone);
        DisposeTick();
        WarSessionManager.OnTimeOut = null;

        Singleton<GameManager>.Instance.profileUser.SetCurrentLevelSelect(level);
        Singleton<GameManager>.Instance.profileUser.SetCurrentModeSelect(mode);
        Singleton<GameManager>.Instance.profileUser.SetModeSelect(SkyForce.GameMode.PVP_War);
        Singleton<LoadingManager>.Instance.LoadLevelAsync((int)GameScene.Game);

        PlayfabHelper.SyncDataToCloud();
    }

    void OnCancelReady()
    {

    }

    /// <summary>
    /// Leaving the lobby switches the game mode back to campaign, replacing the war mode that Play
    /// sets.
    /// </summary>
    void Back()
    {
        Show(false);
        Singleton<GameManager>.Instance.profileUser.SetModeSelect(SkyForce.GameMode.Campain);
    }

    void OpenWarShop()
    {
        Singleton<UIMainMenuController>.Instance.OpenPanelShopWar();
    }

    /// <summary>
    /// Shows a waiting canvas with a 10-second limit while the gift popup is prepared, and pushes
    /// CloseGift onto the close stack. The popup layer is created on first use and reused
    /// afterwards; in both paths the waiting canvas is hidden once ShowGift has run.
    /// </summary>
    public void ShowGift(int id, List<Gift> dataGift, bool isClaim)
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show("", null, 10f);
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(CloseGift);
        if (popupReceiveWarZone == null)
        {
            Singleton<UIMainMenuController>.Instance.CreateLayer("War/CanvasRewardWarZone", (GameObject obj) =>
            {
                popupReceiveWarZone = obj.GetComponent<PopupReceiveGiftWarZone>();
                popupReceiveWarZone.Init(this);
                popupReceiveWarZone.ShowGift(dataGift, isClaim, id);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            });
        }
        else
        {
            popupReceiveWarZone.ShowGift(dataGift, isClaim, id);
            SingletonUICanvas<WaitingCanvas>.Instance.Hide();
        }
    }

    void CloseGift()
    {
        if (popupReceiveWarZone != null)
        {
            popupReceiveWarZone.Close();
        }
    }

    /// <summary>
    /// Counts the reward thresholds that the player's all-zone turn count has reached, and uses
    /// that count as the bar's index. For example, with rewards at turns 5, 10 and 20 and a count
    /// of 12, the result is 2, so listRatioReceiveGift[2] is used.
    /// </summary>
    public void SetLayoutProcessReceiveGift()
    {
        int playerTurn = Singleton<GameManager>.Instance.profileUser.GetWarTurnAllZone();
        int numberGiftFinish = 0;
        for (int i = 0; i < Helper.WarConfig.rewards.Length; i++)
        {
            if (playerTurn >= Helper.WarConfig.rewards[i].turn)
            {
                numberGiftFinish++;
            }
        }
        imgProcessReceiveGift.fillAmount = listRatioReceiveGift[numberGiftFinish];
    }
}
