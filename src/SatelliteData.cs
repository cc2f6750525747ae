/*
 * Base ScriptableObject for satellite assets, with arrays for attack, countdown, hp bonus for the
 * ship and upgrade costs, plus a ratio for attack bonus. LaserIngotData derives from it.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class SatelliteData : ScriptableObject {
    public string nameSetallite;
    public int levelMax;

    public float[] atk;
    public float[] timeCountdown;
    public float[] hpBonusForShip;
    public float ratioAtkBonusForShip;
    public int[] coinsUpgrade;
    public int[] diamonsUpgrade;
    public int[] gearMaterialUpgrade;
}
