/*
 * A damage zone that repeats its hits by switching its collider. Each trigger hit damages the
 * player ship or the support and then disables the box. Update turns the box back on 0.1 seconds
 * later, so a target that stays inside is hit about every 0.1 seconds. SetStartDPS and SetStopDPS
 * turn the zone on and off, and both hide fx.
 */
using UnityEngine;

public class BulletBallMinibossBoxing : MonoBehaviour
{
    private float tmpTime = 0;
    private bool isAttacked;

    public float atk;
    public Collider2D box;
    public GameObject fx;

    public void OnTriggerEnter2D(Collider2D other)
    {
        isAttacked = true;
        if (other.CompareTag("Player"))
        {
            // For the ship, atk is a fraction of its max HP: 0.05 with a max HP of 1000 deals 50.
            // For the support, atk is applied as a flat value.
            Singleton<GameController>.Instance.shipController.HP(atk * Singleton<GameController>.Instance.shipController.maxHp,true);
        }
        else if (other.CompareTag("PlayerSupport"))
        {
            Singleton<GameController>.Instance.playerSupport.HP(atk,true);
        }
        // Once the box is enabled again after the delay, the trigger can report the same overlap
        // once more, which gives the next tick.
        box.enabled = false;
    }

    public void SetStopDPS()
    {
        isAttacked = false;
        box.enabled = false;
        tmpTime = 0;
        if (fx != null)
        {
            fx.SetActive(false);
        }
    }

    public void SetStartDPS()
    {
        isAttacked = false;
        box.enabled = true;
        if (fx != null)
        {
            fx.SetActive(false);
        }
        tmpTime = 0;
    }

    private void Update()
    {
        // isAttacked is set only by a hit, so the box stays off after SetStopDPS.
        if (isAttacked)
        {
            tmpTime += Time.deltaTime;
            if (tmpTime >= 0.1f)
            {
                isAttacked = false;
                tmpTime = 0;
                box.enabled = true;
            }
        }
    }
}
