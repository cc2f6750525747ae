/*
 * Applies the base pickup, then widens the item pull range.
 */
using UnityEngine;

public class MagnetItem : BaseItem
{
    public override void ActiveItem(ShipController ship)
    {
        base.ActiveItem(ship);
        Singleton<GameController>.Instance.itemController.ActiveMagnetItem(ship);
    }
}
