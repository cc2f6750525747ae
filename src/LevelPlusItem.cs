/*
 * Applies the base pickup, then one level-plus step to the ship.
 */
using UnityEngine;

public class LevelPlusItem : BaseItem
{
    public override void ActiveItem(ShipController ship)
    {
        base.ActiveItem(ship);
        Singleton<GameController>.Instance.itemController.ActiveLevelPlusItem(ship);
    }
}
