/*
 * Applies the base pickup, then gives the ship a 20 s shield.
 */
using UnityEngine;

public class ShieldItem : BaseItem
{
    public override void ActiveItem(ShipController ship)
    {
        base.ActiveItem(ship);
        Singleton<GameController>.Instance.itemController.ActiveShieldItem(ship);
    }
}
