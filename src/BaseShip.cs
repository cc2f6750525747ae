/*
 * ParameterShip holds per-run flags and shield counters that Init resets to their defaults.
 * BaseShip is the abstract base that gives each ship or attachment its damage and level, plus the
 * Move, Shoot, fire-effect and sound hooks it must implement.
 */
using SkyForce;
using UnityEngine;

public class ParameterShip
{
    public bool isPow;
    public bool isLevelPlus;
    public int numShieldCollect;
    public int numShield;
    public int numShieldLostByObject;
    public bool isMaxLvl;

    public ParameterShip()
    {
    }

    public void Init()
    {
        isPow = false;
        isLevelPlus = false;
        numShieldCollect = 0;
        numShield = 0;
        numShieldLostByObject = 0;
        isMaxLvl = false;
    }
}

public abstract class BaseShip : UbhMonoBehaviour
{
    public float Damage { get; set; }
    
    public float DamageBonus { get; set; }

    public int CurrentLevel { get; set; }

    /// <summary>
    /// Does nothing by default; the shown overrides call it first.
    /// </summary>
    public virtual void InitInfor()
    {
        
    }

    public abstract void Move(Vector3 direction);

    public abstract void Shoot();

    public abstract void ActiveFxShoot(bool isActive);

    public abstract void SoundShoot();
}
