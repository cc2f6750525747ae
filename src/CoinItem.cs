/*
 * A coin pickup gives the base score, then adds one coin to the run's total and plays a sound.
 */
using UnityEngine;

public class CoinItem : BaseItem
{
    public override void ActiveItem(ShipController ship)
    {
        base.ActiveItem(ship);
        Singleton<GameController>.Instance.data.coin += 1;
        Singleton<SoundManager>.Instance.PlayFxSound("get-coin");
    }
}
