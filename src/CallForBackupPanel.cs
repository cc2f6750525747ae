/*
 * Runs the mid-battle backup panel, where the player brings in another owned aircraft to carry on
 * the current battle. A backup costs energy and uses one of that aircraft's daily call-back
 * charges. Init wires the buttons once and then calls SetInfo, which refills charges on a new day,
 * works out the energy cost for the current game mode, fills the ship list and auto-selects the
 * first owned ship that still has charges. idShipSelected and energy are shared state: the
 * selection handlers write idShipSelected, and OnClickBtnBackup reads both to charge the player
 * and start the revive. A diamond reset refills every owned ship's charges.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class CallForBackupPanel : UICanvas {
    [SerializeField] private Button btnLeave;
    [SerializeField] private Button btnBackup;
    [SerializeField] private Button btnReset;

    [SerializeField] private Text txtPriceDiamond;
    [SerializeField] private Text txtPriceDiamondDisable;
    [SerializeField] private Text txtEnergy;
    [SerializeField] private Text txtEnergyDisable;
    [SerializeField] private Text txtTitle;

    private const string txtWhenOwnedShip = "Choose Aircraft to continue current battle:";
    private const string txtWhenNoOwnShip = "Get more plane to use free help in battle:";

    /// <summary>
    /// Shown when reset is blocked. CheckEnableBtnReset activates it unless some owned ship has
    /// zero charges left.
    /// </summary>
    [SerializeField] private GameObject objDisableReset;
    /// <summary>
    /// Shown over the backup button when backup can't be used: there is too little energy, or no
    /// owned ship has charges left.
    /// </summary>
    [SerializeField] private GameObject objBtnBackupDisable;

    /// <summary>
    /// Ship id of the current choice, or -1 for none. It is also used as an index into
    /// listElementShipCallback, so element positions must match ship ids.
    /// </summary>
    private int idShipSelected;
    /// <summary>
    /// The button at position i selects ship id i through SelectShipCallBack, so this list shares
    /// its ordering with listElementShipCallback.
    /// </summary>
    [SerializeField] private List<Button> listBtnShipSelecte;
    [SerializeField] private List<ElementShipCallBack> listElementShipCallback;
    private int zone;
    /// <summary>
    /// Energy cost of a backup in the current mode, set by SetInfo and charged by OnClickBtnBackup;
    /// it is 0 in Endless.
    /// </summary>
    private int energy;

    #region Init

    public void Init() {
        objBtnBackupDisable.SetActive(false);
        // -1 marks no selection; SetInfo below may replace it with an owned ship that still has
        // charges.
        idShipSelected = -1;
        btnLeave.onClick.AddListener(OnClickBtnLeave);
        btnReset.onClick.AddListener(OnClickBtnRest);
        btnBackup.onClick.AddListener(OnClickBtnBackup);
        for (int i = 0; i < listBtnShipSelecte.Count; i++) {
            // Copies the loop counter so each lambda captures its own index. A for-loop variable
            // is shared, so capturing i directly would make every button pass the final count.
            var index = i;
            listBtnShipSelecte[i].onClick.AddListener(() => SelectShipCallBack(index));
        }
        // SetInfo runs first so that a new-day refill happens before CheckEnableBtnReset reads the
        // remaining charges.
        SetInfo();
        CheckEnableBtnReset();
    }

    #endregion

    #region SetInfo        

    public override void OnEnableCanvas() {
        base.OnEnableCanvas();
    }
    private void SetInfo() {
        zone = Helper.currentZoneIgnoreStar();
        // Endless costs nothing, BossMode reads the boss table for the zone, and every other mode
        // reads the zone table.
        switch (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect()) {
            case GameMode.Campain:
                energy =Singleton<GameManager>.Instance.dataPlayer.GetEnegryZone(zone);
                break;
            case GameMode.Endless:
                energy = 0;
                break;
            case GameMode.TryShip:
                energy =Singleton<GameManager>.Instance.dataPlayer.GetEnegryZone(zone);
                break;
            case GameMode.BossMode:
                energy = Singleton<GameManager>.Instance.dataPlayer.GetEnegryModeBoss(zone);
                break;
            default:
                energy =Singleton<GameManager>.Instance.dataPlayer.GetEnegryZone(zone);
                break;
        }
        // Example: with 5 energy and a cost of 8 the disabled cover goes up. SetInfo only ever
        // turns it on; a diamond reset turns it off.
        if (Singleton<GameManager>.Instance.profileUser.GetEnergy() < energy) {
            objBtnBackupDisable.SetActive(true);
        }
        // The title depends only on whether any ship is owned.
        if (Singleton<GameController>.Instance.listIdShipOwned.Count > 0) {
            txtTitle.text = Localization.Get("tit_choose-air_backup");
        }
        else {
            txtTitle.text = Localization.Get("lb_get_more_ship_to_backup");
        }
        // The enabled and disabled versions of each label show the same number.
        txtPriceDiamond.text = string.Format("{0}", Singleton<GameManager>.Instance.dataUI.priceDiamondRest);
        txtPriceDiamondDisable.text = txtPriceDiamond.text;
        txtEnergy.text = string.Format("{0}", energy);
        txtEnergyDisable.text = txtEnergy.text;
        // Runs before the selection loop below, so charges refilled for a new day count when a
        // ship is picked.
        CheckRestCountCallback();
        for (int i = 0; i < listElementShipCallback.Count; i++) {
            // The element whose index equals the currently selected player ship is hidden. Every
            // element is then marked owned or not owned.
            if (i == Singleton<GameManager>.Instance.profileUser.GetCurrentPlayerSelect()) {
                listElementShipCallback[i].gameObject.SetActive(false);
            }
            else {
                listElementShipCallback[i].gameObject.SetActive(true);
            }
            if (Singleton<GameController>.Instance.listIdShipOwned.Contains((int)listElementShipCallback[i].type)) {
                listElementShipCallback[i].SetInfo(true);
            }
            else {
                listElementShipCallback[i].SetInfo(false);
            }
        }
        // Picks the first ship, in owned-list order, that has charges left, marks it selected and
        // returns. If none qualifies, the loop falls through, backup is disabled and
        // idShipSelected keeps its previous value.
        for (int i = 0; i < Singleton<GameController>.Instance.listIdShipOwned.Count; i++) {
            if (Singleton<PlayerDataManager>.Instance.GetRemainingCountCallBackShip(Singleton<GameController>.Instance.listIdShipOwned[i]) > 0) {
                idShipSelected = Singleton<GameController>.Instance.listIdShipOwned[i];
                listElementShipCallback[idShipSelected].SetSelected(true);
                return;
            }
        }
        objBtnBackupDisable.SetActive(true);
    }
    private void CheckRestCountCallback() {
        // The time of the last refill is kept under its own prefs key. On a new day the current
        // time is written and every owned ship is reset to numberMax charges.
        bool newDay = Helper.CheckNewDay(ObscuredPrefs.GetString("TimeResetCountShipCallback"));
        if (newDay) {
            ObscuredPrefs.SetString("TimeResetCountShipCallback", DateTime.Now.ToString());
            for (int i = 0; i < Singleton<GameController>.Instance.listIdShipOwned.Count; i++) {
                Singleton<PlayerDataManager>.Instance.SaveRemainingCountCallBackShip(Singleton<GameController>.Instance.listIdShipOwned[i], Singleton<GameManager>.Instance.dataUI.numberMax);
            }
        }
    }
    private void CheckEnableBtnReset() {
        for (int i = 0; i < Singleton<GameController>.Instance.listIdShipOwned.Count; i++) {
            // Reset becomes available as soon as one owned ship has exactly zero charges left;
            // otherwise the blocking object stays shown.
            if (Singleton<PlayerDataManager>.Instance.GetRemainingCountCallBackShip(Singleton<GameController>.Instance.listIdShipOwned[i]) == 0) {
                objDisableReset.SetActive(false);
                return;
            }
        }
        objDisableReset.SetActive(true);
    }
    #endregion

    #region Event

    public void OnClickBtnLeave() {
        // Hides the panel and ends the battle as a loss.
        Singleton<GameController>.Instance.uiController.ShowCallForBackupPanel(false);
        Singleton<GameController>.Instance.isVictory = false;
        Singleton<GameController>.Instance.GameOver();
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }
    private void OnClickBtnBackup() {
            // Endless has a cost of 0, so this check passes there for any energy balance.
            if (Singleton<GameManager>.Instance.profileUser.GetEnergy() >= energy) {
                // Success path order: clear bullets, charge energy, record the backup ship, hide
                // the panel, then switch to PrepareRevive. Endless also records the backup ship
                // separately. The selected ship's charge count is decremented last, for example
                // from 3 to 2.
                UbhSingletonMonoBehavior<UbhBulletManager>.instance.RemoveAllBulletAppear();
                Singleton<GameManager>.Instance.profileUser.AddEnergy(-energy, false);
                Singleton<GameManager>.Instance.profileUser.SavePlayerBackup(idShipSelected);
                Singleton<GameController>.Instance.uiController.ShowCallForBackupPanel(false);
                Singleton<GameController>.Instance.isCallback = true;
                if (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect() == GameMode.Endless) {
                    Singleton<PlayerDataManager>.Instance.SetBackupEndless(true);
                    Singleton<PlayerDataManager>.Instance.SetIdShipBackupEndless(idShipSelected);
                }
                Singleton<GameController>.Instance.fsmController.ChangeState(GameState.PrepareRevive);
                int newCountCallBack = Singleton<PlayerDataManager>.Instance.GetRemainingCountCallBackShip(idShipSelected)-1;
                Singleton<PlayerDataManager>.Instance.SaveRemainingCountCallBackShip(idShipSelected, newCountCallBack);
            }
            else {
                // Without enough energy the button is covered instead of acting.
                objBtnBackupDisable.SetActive(true);
            }
        
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }
    private void OnClickBtnRest() {
        // Costs priceDiamondRest diamonds. A shortfall opens the not-enough-diamonds panel and
        // changes nothing else.
        if (Singleton<GameManager>.Instance.profileUser.GetDiamond() >= Singleton<GameManager>.Instance.dataUI.priceDiamondRest) {
            Singleton<GameManager>.Instance.profileUser.AddDiamond(-Singleton<GameManager>.Instance.dataUI.priceDiamondRest, "reset_ship_spawn", false);
            // Every owned ship is refilled to numberMax, and its element is refreshed as owned.
            for (int i = 0; i < Singleton<GameController>.Instance.listIdShipOwned.Count; i++) {
                Singleton<PlayerDataManager>.Instance.SaveRemainingCountCallBackShip(Singleton<GameController>.Instance.listIdShipOwned[i], Singleton<GameManager>.Instance.dataUI.numberMax);
                listElementShipCallback[Singleton<GameController>.Instance.listIdShipOwned[i]].SetInfo(true);
            }
            // If nothing was selectable before, the first owned ship becomes the selection; this
            // needs at least one owned ship.
            if (idShipSelected == -1) {
                idShipSelected = Singleton<GameController>.Instance.listIdShipOwned[0];
                listElementShipCallback[idShipSelected].SetSelected(true);
            }
            // No ship is at zero any more, so reset is blocked again and backup is uncovered.
            // Energy is checked again when backup is pressed.
            objDisableReset.SetActive(true);
            objBtnBackupDisable.SetActive(false);
        }
        else {
            Singleton<GameController>.Instance.uiController.ShowNotEnoughDiamondsPanel(true);
        }
        Singleton<SoundManager>.Instance.PlayFxSound("button-click 1");
    }

    private void SelectShipCallBack(int id) {
        // Clicking the already selected ship does nothing. The new ship is highlighted before the
        // old one is cleared, and -1 means there is no old one.
        if (id == idShipSelected) {
            return;
        }
        listElementShipCallback[id].SetSelected(true);
        if (idShipSelected >= 0) {
            listElementShipCallback[idShipSelected].SetSelected(false);
        }
        idShipSelected = id;
    }
    #endregion
}
