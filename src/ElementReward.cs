/*
 * Shows one reward slot on the level-complete screen and credits it to the player as soon as
 * SetInfo runs. typeGift picks the branch. Currencies are computed, granted and shown at once.
 * Rare, Epic and BoxDevice slots roll a random gift, save it and show x1 until
 * ShowAnimationOpenChest plays the chest and SetInfoOpenChest reveals the stored gift. The gift
 * field carries that roll from SetInfo to the reveal. Coin rewards fly coin sprites from the icon
 * to the victory panel's coin counter.
 */
using System;
using System.Collections;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementReward : MonoBehaviour {
    public TypeGift typeGift;
    [SerializeField] protected Text txtInfo;
    [SerializeField] protected Image imgIcon;
    [SerializeField] protected Animator animator;
    /// <summary>
    /// Gift rolled by the Rare, Epic or BoxDevice branch and read later by SetInfoOpenChest.
    /// </summary>
    protected Gift gift;

    public void SetInfo(int numberPass, int idZone, int level, int mode) {
        // numberPass is capped at 2, so every value of 2 or more behaves the same; for example, 5
        // becomes 2.
        numberPass = numberPass > 2 ? 2 : numberPass;
        switch (typeGift) {
            case TypeGift.Diamond:
                // Diamond and Coin use opposite conditions, so for any numberPass and mode exactly
                // one of them appears. numberPass 1 with mode 2 shows diamonds, while numberPass
                // 2, or any mode other than 2, shows coins.
                bool isRewardDiamond = (numberPass < 2) && (mode == 2) ? true : false;
                gameObject.SetActive(isRewardDiamond);
                if (isRewardDiamond) {
                    SetRewardDiamond(numberPass, level, mode);
                }
                break;
            case TypeGift.Coin:
                bool isRewardCoin = (numberPass < 2) && (mode == 2) ? false : true;
                gameObject.SetActive(isRewardCoin);
                if (isRewardCoin) {
                    SetRewardCoin(numberPass, level, mode);

                }
                break;
            case TypeGift.Gas:
                SetRewardGas(numberPass, idZone, mode);
                break;
            case TypeGift.Nut:
                SetRewardNut(numberPass, idZone, mode);
                break;
            case TypeGift.MaterialGear:
                SetRewardGear(numberPass, idZone, mode);
                break;
            case TypeGift.Rare:
                // Rare shows for numberPass below 2 in modes 0 and 1, and Epic for numberPass
                // below 2 in mode 2. The rolled gift is saved at once, and coin gifts are also
                // added to the GameController data coin count. The label reads x1 until the chest
                // opens.
                bool isRewardRareOne = (numberPass < 2) && (mode == 0 || mode == 1) ? true : false;
                gameObject.SetActive(isRewardRareOne);
                if (isRewardRareOne) {
                    gift = Helper.RandomGiftRareOne();
                    if (gift.typeGift == TypeGift.Coin) {
                        Singleton<GameController>.Instance.data.coin += gift.quantity;
                    }
                    Helper.SaveGift(gift.typeGift, gift.quantity, "treasure");
                }
                txtInfo.text = string.Format("x{0}", 1);

                break;
            case TypeGift.Epic:
                bool isRewardEpicOne = (numberPass < 2) && (mode == 2) ? true : false;
                gameObject.SetActive(isRewardEpicOne);
                if (isRewardEpicOne) {
                    gift = Helper.RandomGiftEpicOne();
                    if (gift.typeGift == TypeGift.Coin) {
                        Singleton<GameController>.Instance.data.coin += gift.quantity;
                    }
                    Helper.SaveGift(gift.typeGift, gift.quantity, "treasure");
                }
                txtInfo.text = string.Format("x{0}", 1);

                break;
            case TypeGift.BoxDevice:
                // Granted only when the item controller reports at least one device box; otherwise
                // the slot is hidden.
                if (Singleton<GameController>.Instance.itemController.GetNumBoxDevice() > 0) {
                    gift = Helper.RandomBoxDevice(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect());
                    if (gift.typeGift == TypeGift.Coin) {
                        Singleton<GameController>.Instance.data.coin += gift.quantity;
                    }
                    Helper.SaveGift(gift.typeGift, gift.quantity, "treasure");
                    txtInfo.text = string.Format("x{0}", 1);
                }
                else {
                    gameObject.SetActive(false);
                }
                break;
            case TypeGift.Frag_Linnet:
                // This branch handles all three ship fragments. If this level and mode already
                // gave a fragment, the slot is hidden. Otherwise the level lists are checked in
                // the order Linnet, Lark, Eagle, and the first match grants one fragment, records
                // it for this level and mode, and returns.
                if (Singleton<PlayerDataManager>.Instance.GetNumberReceiveFragShip(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect()) > 0) {
                    gameObject.SetActive(false);
                }
                else {
                    for (int i = 0; i < Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLinnet.Count; i++) {
                        if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLinnet[i]) {
                            txtInfo.text = "x1";
                            imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[(int)TypeGift.Frag_Linnet];
                            Helper.SaveGift(TypeGift.Frag_Linnet, 1, "treasure");
                            GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Linnet;
                            Singleton<PlayerDataManager>.Instance.SetNumberReceiveFragShip(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 1);

                            return;
                        }
                    }
                    for (int i = 0; i < Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLack.Count; i++) {
                        if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragLack[i]) {
                            txtInfo.text = "x1";
                            imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[(int)TypeGift.Frag_Lark];
                            Helper.SaveGift(TypeGift.Frag_Lark, 1, "treasure");
                            GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Lark;
                            Singleton<PlayerDataManager>.Instance.SetNumberReceiveFragShip(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 1);

                            return;
                        }
                    }
                    for (int i = 0; i < Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragEagle.Count; i++) {
                        if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect() == Singleton<GameManager>.Instance.rewardCompletelevel.listLvlFragEagle[i]) {
                            txtInfo.text = "x1";
                            imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[(int)TypeGift.Frag_Eagle];
                            Helper.SaveGift(TypeGift.Frag_Eagle, 1, "treasure");
                            GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Eagle;
                            Singleton<PlayerDataManager>.Instance.SetNumberReceiveFragShip(Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect(), Singleton<GameManager>.Instance.profileUser.GetCurrentModeSelect(), 1);

                            return;
                        }
                    }
                    // No fragment list contains the current level, so the slot is hidden.
                    gameObject.SetActive(false);
                }
                break;
        }
    }
    public void ShowAnimationOpenChest() {
        // Needs an animator and an active slot. The animation plays only when the animator is
        // active in the hierarchy, but the reveal coroutine starts either way.
        if (animator == null || !gameObject.activeSelf) return;
        if (animator.gameObject.activeInHierarchy) {
            animator.Play("OpenChest");
        }
        StartCoroutine(SetInfoOpenChest());
    }
    /// <summary>
    /// After 1.5 seconds, hides the chest animator and shows the stored gift's icon and quantity.
    /// gift must already have been set by SetInfo, which happens only in the Rare, Epic and
    /// BoxDevice slots.
    /// </summary>
    public virtual IEnumerator SetInfoOpenChest() {
        yield return new WaitForSeconds(1.5f);
        animator.gameObject.SetActive(false);
        imgIcon.sprite = Singleton<GameManager>.Instance.objectPooler.listSpriteGift[(int)gift.typeGift];
        txtInfo.text = string.Format("x{0}", gift.quantity);
        // Points the info button at the revealed item; types not listed keep their previous info
        // type. Coin gifts also start the coin fly-out at once.
        switch (gift.typeGift) {
            case TypeGift.Bomb:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.BOMB;
                break;
            case TypeGift.Coin:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.COIN;
                MoveCollectCoinOpenChest();
                break;
            case TypeGift.Diamond:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DIAMOND;
                break;
            case TypeGift.Gas:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.GAS;
                break;
            case TypeGift.MaterialGear:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.GEAR;
                break;
            case TypeGift.Nut:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.NUT;
                break;
            case TypeGift.Shield:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.SHIELD;
                break;
            case TypeGift.Device_Armor_0:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_ARMOR_0;
                break;
            case TypeGift.Device_Armor_1:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_ARMOR_1;
                break;
            case TypeGift.Device_Armor_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_ARMOR_2;
                break;
            case TypeGift.Device_Gun_0:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_GUN_0;
                break;
            case TypeGift.Device_Gun_1:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_GUN_1;
                break;
            case TypeGift.Device_Gun_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_GUN_2;
                break;
            case TypeGift.Device_Wing_0:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_WING_0;
                break;
            case TypeGift.Device_Wing_1:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_WING_1;
                break;
            case TypeGift.Device_Wing_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_WING_2;
                break;
            case TypeGift.HackT2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.HACK_T2;
                break;
            case TypeGift.Device_Armor_3:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_ARMOR_3;
                break;
            case TypeGift.Device_Gun_3:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_GUN_3;
                break;
            case TypeGift.Device_Wing_3:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.DEVICE_WING_3;
                break;
            case TypeGift.Frag_Iron_Gun_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Iron_Gun_2;
                break;
            case TypeGift.Frag_Platium_Gun_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Platium_Gun_2;
                break;
            case TypeGift.Frag_Steel_Gun_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Steel_Gun_2;
                break;
            case TypeGift.Frag_Blue_Iron_Wing_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Blue_Iron_Wing_2;
                break;
            case TypeGift.Frag_Blue_Platium_Wing_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Blue_Platium_Wing_2;
                break;
            case TypeGift.Frag_Blue_Steel_Wing_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Blue_Steel_Wing_2;
                break;
            case TypeGift.Frag_Blue_Iron_Armor_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Blue_Iron_Armor_2;
                break;
            case TypeGift.Frag_Blue_Platium_Armor_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Blue_Platium_Armor_2;
                break;
            case TypeGift.Frag_Blue_Steel_Armor_2:
                GetComponent<ElementPopupInfo>().typeItem = TypeTitleInfo.Frag_Blue_Steel_Armor_2;
                break;

        }
    }
    private void SetRewardCoin(int numberPass, int level, int idMode) {
        int coin = 0; 
        int totalCoinWithSkin = 0;
        coin = Helper.GetCoinReward(numberPass, level, idMode);
        totalCoinWithSkin = coin;
        // Only the shown amount includes the 10% skin bonus; the player and the data coin count
        // receive the base coin. Example: a base of 250 with a skin shows x275 but credits 250.
        // The cast truncates, so a base of 15 shows x16.
        if (Singleton<GameController>.Instance.shipController.idSkin > 0) {
            totalCoinWithSkin += (int)(coin * 0.1f);
        }
        txtInfo.text = string.Format("x{0}", totalCoinWithSkin);
        Singleton<GameManager>.Instance.profileUser.AddCoin(coin, Analytics.WIN, true);
        Singleton<GameController>.Instance.data.coin += coin;
        // The coin fly-out starts 2.4 seconds later.
        StartCoroutine(MoveCollectCoin());
    }
    private void SetRewardDiamond(int numberPass, int level, int idMode) {
        int diamond = 0;

        // The amount comes from the server config value d1 and ignores numberPass and level.
        diamond = ServerConfigManager.Instance.Config.genaralConfig.d1;
        txtInfo.text = string.Format("x{0}", diamond);
        Singleton<GameManager>.Instance.profileUser.AddDiamond(diamond, Analytics.WIN, true);
    }
    private void SetRewardGas(int numberPass, int idZone, int idMode) {
        var gas = Helper.GetGasReward(numberPass, idZone, idMode);
        txtInfo.text = string.Format("x{0}", gas);

        Singleton<GameManager>.Instance.profileUser.AddGas(gas);
    }
    private void SetRewardNut(int numberPass, int idZone, int idMode) {
        var nut = Helper.GetNutReward(numberPass, idZone, idMode);

        txtInfo.text = string.Format("x{0}", nut);

        Singleton<GameManager>.Instance.profileUser.AddNut(nut);
    }
    private void SetRewardGear(int numberPass, int idZone, int idMode) {
       var gear = Helper.GetGearReward(numberPass, idZone, idMode);
        // Unlike coins, the gear skin bonus is credited as well: 45 becomes 45 + 4 = 49.
        if (Singleton<GameController>.Instance.shipController.idSkin > 0) {
            gear += (int) (gear * 0.1f);
        }

        txtInfo.text = string.Format("x{0}", gear);

        Singleton<GameManager>.Instance.profileUser.AddMaterialGear(gear);
    }

    private IEnumerator MoveCollectCoin() {
        yield return new WaitForSeconds(2.4f);
        StartCoroutine(InstanceItemMove());
    }
    private void MoveCollectCoinOpenChest() {
        StartCoroutine(InstanceItemMove());
    }

    IEnumerator InstanceItemMove() {
        Vector3 target = Vector3.zero;
        // Spawns numberItemMove coin movers 0.1 seconds apart, so 10 coins take about a second.
        // Each starts at the icon and heads to a point offsetY above it, with x chosen at random
        // within offsetX either side. From there it goes on to the victory panel's coin counter.
        for (int i = 0; i < Singleton<GameManager>.Instance.dataPlayer.numberItemMove; i++) {
            IMove moveItem = new MoveLine();
            target.x = UnityEngine.Random.Range(imgIcon.transform.position.x - Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove, imgIcon.transform.position.x + Singleton<GameManager>.Instance.dataPlayer.offsetXInstanceItemMove);
            target.y = imgIcon.transform.position.y + Singleton<GameManager>.Instance.dataPlayer.offsetYInstanceItemMove;
            moveItem.Move(TypeMoveItem.Coin, imgIcon.transform.position, target, Singleton<GameController>.Instance.uiController.victoryPanel.transCoin.position);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
