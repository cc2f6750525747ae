/*
 * Marks the bullet as the player's and takes atk from the firing ship's Damage. character must be
 * a BaseShip.
 */
using UnityEngine;

public class ShipBullet : UbhBullet
{
    public override void Init(Object character)
    {
        base.Init(character);
        isEnemyBullet = false;
        shipController = (BaseShip) character;
        atk = shipController.Damage;
    }

    public BaseShip shipController { get; set; }
}
