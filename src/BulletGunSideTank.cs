/*
 * UbhBullet subclass with no behaviour of its own.
 */
using UnityEngine;

public class BulletGunSideTank : UbhBullet {
}
