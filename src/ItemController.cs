/*
 * Keeps track of the falling pickups and applies what they do. Spawned items come from the pool,
 * are tracked in listItems with countItem as their count, moved each frame by UpdateItems and
 * handed back to the pool by DestroyItem. Collected effects change the ship's area and damage or
 * its health. Each timed effect runs a coroutine that refreshes a top-panel countdown and undoes
 * the effect when done. Pow, level-plus, health and magnet each keep one coroutine and restart it
 * on a new pickup, while every shield pickup starts its own. Init must run first.
 */
using System.Collections;
using System.Collections.Generic;
using SkyForce;
using UnityEngine;

public class ItemController : MonoBehaviour
{
    public List<TypeItem> listNoti;
    #region properties
    public List<BaseItem> listItems { get; set; }
    int countItem;
    /// <summary>
    /// Extra levels gained from level-plus pickups. They are added to the ship's CurrentLevel when
    /// stats are worked out and reset to zero when the effect ends.
    /// </summary>
    int tmpLevelShipBonus;
    bool isShowingTextItem;
    float tmpTimeShowTextItem;
    float timeShowTextItem = 0.6f;
    #endregion
    #region const
    #endregion
    #region MonoBehaviour
    #endregion
    public void Init()
    {
        listItems = new List<BaseItem>();
        countItem = 0;
        tmpLevelShipBonus = 0;
        SetBoxDevice(0);
        // The pow duration is fixed here from the player's VIP tier and is not recomputed later.
        timePow = GetTimePow();
    }
    public void UpdateItems()
    {
        // countItem matches listItems.Count, because SpawnItem and DestroyItem change both
        // together.
        if (countItem > 0)
            for (int i = 0; i < countItem; i++)
                listItems[i].Move();
    }

    public void SpawnItem(TypeItem type, Vector3 pos)
    {
        BaseItem objItem = Singleton<GameController>.Instance.poolController.SpawnItemInGame(pos, type);
        objItem.Init();
        listItems.Add(objItem);
        countItem++;
    }

    public void SpawnTextItem(TypeItem type)
    {
        if (type != TypeItem.Coin && type != TypeItem.Gold && type != TypeItem.Shield && type != TypeItem.Pumpkin)
        {
            if (Singleton<GameController>.Instance.isVictory)
                return;
            DestroyTextItem textItem = Singleton<GameController>.Instance.poolController.SpawnTextItemInGame(type);
            textItem.gameObject.SetActive(true);
        }
    }

    public DestroyTextItem SqawnBoxDevice(TypeItem type, Vector3 pos)
    {
        DestroyTextItem boxDevice = Singleton<GameController>.Instance.poolController.SpawnTextItemInGame(type);
        boxDevice.transform.parent = null;
        boxDevice.transform.position = pos;
        boxDevice.gameObject.SetActive(true);
        return boxDevice;
    }
    void ShowTextItem()
    {

    }
    public void DestroyTextItem(DestroyTextItem _textItem)
    {
        _textItem.gameObject.SetActive(false);
        _textItem.StoreTextItem();
    }
    public void DestroyItem(BaseItem item)
    {
        // Only tracked items change the count, so countItem stays equal to the list size. The item
        // is always deactivated and stored in the pool slot indexed by its type.
        if (listItems.Contains(item))
        {
            countItem--;
            listItems.Remove(item);
        }

        item.gameObject.SetActive(false);
        Singleton<GameController>.Instance.poolController.items[(byte)item.type].Store(item);
    }

    #region active item

    #region PowItem
    public void ActivePowItem(ShipController shipController)
    {
        Singleton<SoundManager>.Instance.PlayFxSoundItem("PowerUp");
        // Pow only raises stats here: area and damage both go up to their maxima for the duration.
        if (shipController.maxAoe > shipController.aoe)
            shipController.SetAoe(shipController.maxAoe);
        if (shipController.GetDamageMax() > shipController.Damage)
            shipController.Damage = shipController.GetDamageMax();

        // A new pickup stops the running timer and starts a fresh one, so the duration restarts
        // instead of stacking.
        if (IEDisablePowItem != null)
            StopCoroutine(IEDisablePowItem);
        IEDisablePowItem = DisablePowItem(shipController);
        StartCoroutine(IEDisablePowItem);
        shipController.parameterShip.isPow = true;
        Singleton<GameController>.Instance.uiController.topUIPanel.ActivePowItem(true);
        shipController.ActiveFxShoot(true);
        shipController.ActiveWing(true);
    }

    public void ActiveMaxLevel(ShipController shipController)
    {
        // Max level is one-way and has no timer. Once it is set, later pow and level-plus expiries
        // leave stats alone.
        if (shipController.parameterShip.isMaxLvl)
            return;
        shipController.parameterShip.isMaxLvl = true;
        if (shipController.maxAoe > shipController.aoe)
            shipController.SetAoe(shipController.maxAoe);
        shipController.SetMaxSkillPassiveModeTrial();
        if (shipController.GetDamageMax() > shipController.Damage)
            shipController.Damage = shipController.GetDamageMax();
    }
    System.Collections.IEnumerator IEDisablePowItem;
    IEnumerator DisablePowItem(ShipController shipController)
    {
        float timeRun = 0;
        while (timeRun < timePow)
        {
            timeRun += Time.deltaTime;
            Singleton<GameController>.Instance.uiController.topUIPanel.CountDownPowItem(1 - timeRun / timePow);
            yield return null;
        }

        if (shipController != null)
        {
            // When pow ends, stats fall back to the level-plus level if that effect is still
            // running, otherwise to the ship's own level. At max level they stay as they are.
            if (!shipController.parameterShip.isMaxLvl)        
                if (shipController.parameterShip.isLevelPlus)
                {
                    if (shipController.maxAoe > shipController.aoe)
                        shipController.SetAoe(shipController.GetAoe(tmpLevelShipBonus + shipController.CurrentLevel));
                    if (shipController.GetDamage(tmpLevelShipBonus + shipController.CurrentLevel) != shipController.Damage)
                        shipController.Damage = shipController.GetDamage(tmpLevelShipBonus + shipController.CurrentLevel);
                }
                else
                {
                    if (shipController.maxAoe > shipController.aoe)
                        shipController.SetAoe(shipController.aoe);
                    if (shipController.GetDamage(shipController.CurrentLevel) != shipController.Damage)
                        shipController.Damage = shipController.GetDamage(shipController.CurrentLevel);
                }
            shipController.parameterShip.isPow = false;
        }

        Singleton<GameController>.Instance.uiController.topUIPanel.ActivePowItem(false);
        shipController.ActiveFxShoot(true);
        shipController.ActiveWing(false);
    }
    float timePow;
    float GetTimePow()
    {
        // The base is 5 s plus VIP bonuses, which add up. A VIP_5 player gets both the VIP_1 and
        // the VIP_5 value, so bonuses of 2 and 3 give 10 s.
        float result = 5;
        if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_1)
            result += Singleton<GameManager>.Instance.dataVip.dictGiftVip[TypeVip.VIP_1].listConfigs[0];
        if (Singleton<GameManager>.Instance.profileUser.GetTypeVip() >= TypeVip.VIP_5)
            result += Singleton<GameManager>.Instance.dataVip.dictGiftVip[TypeVip.VIP_5].listConfigs[2];
        return result;
    }
    #endregion

    #region LevelPlusItem
    public void ActiveLevelPlusItem(ShipController shipController)
    {
        if (shipController.parameterShip.isMaxLvl)
            return;
        Singleton<SoundManager>.Instance.PlayFxSound("getitem");
        // Each pickup adds a level until CurrentLevel plus the bonus reaches maxShipLevel, and the
        // next pickup resets the bonus to 0. For a ship at level 3 of 5, pickups give a bonus of
        // 1, then 2, then 0.
        if (tmpLevelShipBonus + shipController.CurrentLevel < shipController.maxShipLevel)
        {
            tmpLevelShipBonus += 1;
            // While pow is on, the ship already has maximum stats, and the pow expiry applies the
            // level-plus level later.
            if (!shipController.parameterShip.isPow)
            {
                if (shipController.maxAoe > shipController.aoe)
                    shipController.SetAoe(shipController.GetAoe(tmpLevelShipBonus + shipController.CurrentLevel));
                if (shipController.GetDamage(tmpLevelShipBonus + shipController.CurrentLevel) != shipController.Damage)
                    shipController.Damage = shipController.GetDamage(tmpLevelShipBonus + shipController.CurrentLevel);
            }
        }
        else
            tmpLevelShipBonus = 0;

        if (IEDisableLevelPlusItem != null)
            StopCoroutine(IEDisableLevelPlusItem);
        IEDisableLevelPlusItem = DisableLevelPlus(shipController);
        StartCoroutine(IEDisableLevelPlusItem);
        shipController.parameterShip.isLevelPlus = true;
        Singleton<GameController>.Instance.uiController.topUIPanel.ActiveLevelPlusItem(true);
        shipController.ActiveFxShoot(true);
    }
    System.Collections.IEnumerator IEDisableLevelPlusItem;
    IEnumerator DisableLevelPlus(ShipController shipController)
    {
        float timeRun = 0;
        // The duration is a fixed 10 s, and the panel gets the remaining fraction from 1 down to
        // 0.
        while (timeRun < 10)
        {
            timeRun += Time.deltaTime;
            Singleton<GameController>.Instance.uiController.topUIPanel.CountDownLevelPlusItem(1 - timeRun / 10);
            yield return null;
        }

        if (shipController != null)
        {
            // Stats are left alone under pow, whose own expiry restores them. Because isLevelPlus
            // is false by then, that expiry restores the base level.
            if (!shipController.parameterShip.isMaxLvl
                && !shipController.parameterShip.isPow)
            {
                if (shipController.maxAoe > shipController.aoe)
                    shipController.SetAoe(shipController.aoe);
                if (shipController.GetDamage(shipController.CurrentLevel) != shipController.Damage)
                    shipController.Damage = shipController.GetDamage(shipController.CurrentLevel);
            }
            tmpLevelShipBonus = 0;
            shipController.parameterShip.isLevelPlus = false;
        }

        Singleton<GameController>.Instance.uiController.topUIPanel.ActiveLevelPlusItem(false);
        shipController.ActiveFxShoot(true);
    }
    #endregion

    #region HealthItem
    public void ActiveHealthItem(ShipController shipController, float bonusHp)
    {
        Singleton<SoundManager>.Instance.PlayFxSound("getitem");
        // Health is capped at the maximum: 80 plus 60 with a maximum of 120 gives 120.
        float hp = shipController.currentHp + bonusHp;
        shipController.currentHp = hp < shipController.maxHp ? hp : shipController.maxHp;
        shipController.UpdateUIHp();

        if (IEDisableHealth != null)
            StopCoroutine(IEDisableHealth);
        IEDisableHealth = DisableHeath(shipController);
        StartCoroutine(IEDisableHealth);
        Singleton<GameController>.Instance.uiController.topUIPanel.ActiveHealthItem(true);
    }
    System.Collections.IEnumerator IEDisableHealth;
    IEnumerator DisableHeath(ShipController shipController)
    {
        float timeRun = 0;
        // The health icon shows for only 2 s, while the health gain itself stays.
        while (timeRun < 2)
        {
            timeRun += Time.deltaTime;
            Singleton<GameController>.Instance.uiController.topUIPanel.CountDownHealthItem(1 - timeRun / 2);
            yield return null;
        }

        Singleton<GameController>.Instance.uiController.topUIPanel.ActiveHealthItem(false);
    }
    #endregion

    #region ShieldItem
    public void ActiveShieldItem(ShipController shipController)
    {
        Singleton<SoundManager>.Instance.PlayFxSound("getitem");
        Singleton<GameController>.Instance.uiController.topUIPanel.ActiveShield(true);
        // Each pickup adds one to the ship's timed-shield count and starts its own coroutine,
        // which takes that one back after 20 s. Unlike the other effects, these are not restarted.
        shipController.shipData.AddShieldTimeCoundDown(1);
        StartCoroutine(DisableShield(shipController));
        // Restarts the 20 s icon countdown that Update runs.
        timeRunCountDownShield = timeCountDownShield;
    }
    System.Collections.IEnumerator DisableShield(ShipController shipController)
    {
        float timeRun = 0;
        while (timeRun < timeCountDownShield)
        {
            timeRun += Time.deltaTime;
            // A count of zero means the shield is gone before its time, so the loop ends at once
            // and, in PvP, the room is told.
            if (shipController.shipData.numShieldTimeCountDown == 0)
            {
                timeRun = timeCountDownShield;
                if (Singleton<GameManager>.Instance.profileUser.IsPlayingPvp())
                    ClientRoom.getCurrentRoom().disableShield();
            }
            yield return null;
        }
        shipController.shipData.AddShieldTimeCoundDown(-1);
    }
    float timeRunCountDownShield;
    const float timeCountDownShield = 20; 
    #endregion

    #region MagnetItem
    public void ActiveMagnetItem(ShipController shipController)
    {
        Singleton<SoundManager>.Instance.PlayFxSound("getitem");
        // BaseItem.Move compares against distanceMax, so this widens the pull range and also
        // switches items to the faster homing speed.
        Singleton<GameController>.Instance.data.distanceMax = Singleton<GameManager>.Instance.dataPlayer.distanceMagnet;
        if (IEDisableMagnet != null)
            StopCoroutine(IEDisableMagnet);
        IEDisableMagnet = DisableMagenet(shipController);
        StartCoroutine(IEDisableMagnet);
        Singleton<GameController>.Instance.uiController.topUIPanel.ActiveMagnetItem(true);
    }
    System.Collections.IEnumerator IEDisableMagnet;
    IEnumerator DisableMagenet(ShipController shipController)
    {
        float timeRun = 0;
        while (timeRun < 10)
        {
            timeRun += Time.deltaTime;
            Singleton<GameController>.Instance.uiController.topUIPanel.CountDownMagnetItem(1 - timeRun / 10);
            yield return null;
        }
        // After 10 s the normal pull range returns.
        Singleton<GameController>.Instance.data.distanceMax = Singleton<GameManager>.Instance.dataPlayer.distanceNormal;
        Singleton<GameController>.Instance.uiController.topUIPanel.ActiveMagnetItem(false);
    }
    #endregion

    #endregion

    void Update()
    {
        // While the shield icon shows, it counts down from 20 s. It hides when the time runs out
        // or when the ship no longer has a timed shield.
        if (Singleton<GameController>.Instance.uiController.topUIPanel.gIconShield.activeSelf)
        {
            timeRunCountDownShield -= Time.deltaTime;
            if (timeRunCountDownShield < 0)
                Singleton<GameController>.Instance.uiController.topUIPanel.ActiveShield(false);
            else
                Singleton<GameController>.Instance.uiController.topUIPanel.CountDownShield(timeRunCountDownShield / timeCountDownShield);
            if (!Singleton<GameController>.Instance.shipController.shipData.isShieldTimeCoundDown)
                Singleton<GameController>.Instance.uiController.topUIPanel.ActiveShield(false);
        }
    }

    /// <summary>
    /// Adds count to the box-device total, so a negative count lowers it.
    /// </summary>
    public void SetBoxDevice(int count)
    {
        numberBoxDevice += count;
    }

    public int GetNumBoxDevice()
    {
        return numberBoxDevice;
    }
    int numberBoxDevice;
}
