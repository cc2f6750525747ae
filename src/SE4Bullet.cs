/*
 * Init stores the ship's Damage as this bullet's attack value.
 */
using UnityEngine;

public class SE4Bullet : MonoBehaviour
{
    private float atk;
    private IHealth health;
    public void Init(BaseShip seController)
    {
        this.atk = seController.Damage;
    }
}
