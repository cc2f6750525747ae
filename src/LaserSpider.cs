/*
 * Deals a laser leg's damage on trigger. Damage is a percentage of the ship's max HP, fixed when
 * Init runs. Example: ratio 10 with max HP 200 gives 20 per hit.
 */
using UnityEngine;

public class LaserSpider : MonoBehaviour
{
    public Collider2D col;
    private float atk = 1;
    private float ratio_atk;

    public void Init(float r_atk)
    {
        ratio_atk = r_atk;

        atk = ratio_atk * GameController.Instance.shipController.maxHp / 100;
    }

    /// <summary>
    /// GunLazeAction turns this off during the warning and on once the legs start swinging.
    /// </summary>
    public void ActiveBox(bool isActive)
    {
        col.enabled = isActive;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GameController.Instance.shipController.HP(atk);
        }
        else if (other.CompareTag("PlayerSupport"))
        {
            GameController.Instance.playerSupport.HP(atk);
        }
    }
}
