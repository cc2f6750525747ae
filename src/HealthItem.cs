/*
 * Restores 30% of the ship's maximum health, worked out on the first pickup and kept when this
 * item is reused; a maximum of 200 gives 60.
 */
using UnityEngine;

public class HealthItem : BaseItem
{
    private float bonusHp;
    public override void ActiveItem(ShipController ship)
    {
        base.ActiveItem(ship);
        if (bonusHp == 0)
            bonusHp = 0.3f * ship.maxHp;
        Singleton<GameController>.Instance.itemController.ActiveHealthItem(ship, bonusHp);
    }
}
