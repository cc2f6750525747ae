/*
 * Applies the base pickup, then gives the ship maximum stats for a while.
 */
using UnityEngine;

public class PowItem : BaseItem
{
    public override void ActiveItem(ShipController ship)
    {
        base.ActiveItem(ship);
        Singleton<GameController>.Instance.itemController.ActivePowItem(ship);
    }
}
