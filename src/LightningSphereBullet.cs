/*
 * A lightning sphere that falls along its local down axis at a fixed speed. On contact it deals
 * damage equal to a percentage of the player's max HP. On any trigger it deactivates and moves to
 * the origin. For every collider except DestroyArena, it first spawns an explosion effect at its
 * position.
 */
using UnityEngine;

public class LightningSphereBullet : MonoBehaviour
{
    private float speedMove;
    /// <summary>
    /// This default is used only until Init replaces it with the percentage-based value.
    /// </summary>
    private float atk = 10;

    protected Vector3 posExploision = Vector3.zero;
    public void Init(float speedMove,float damage )
    {
        this.speedMove = speedMove;
        // Example: damage 10 with maxHp 300 gives atk 30.
        this.atk = (damage * Singleton<GameController>.Instance.shipController.maxHp)/100;
    }
    private void Update()
    {
        transform.Translate(Vector3.down * speedMove * Time.deltaTime);
    }

    /// <summary>
    /// A player or support hit applies damage and spawns the explosion effect once; any other
    /// collider goes to the DestroyArena check.
    /// </summary>
    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Singleton<GameController>.Instance.shipController.HP(atk, false);
            // ShowExploision reads the current position, so it must run before the position is
            // reset to zero.
            ShowExploision();
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }else if (other.CompareTag("PlayerSupport"))
        {
            Singleton<GameController>.Instance.playerSupport.HP(atk, false);
            ShowExploision();
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
        else if (!other.CompareTag("DestroyArena"))
        {
            //active boom
            ShowExploision();
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
        else
        {
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
    }

    public void DeActiveObject()
    {
        gameObject.SetActive(false);
    }

    public virtual void ShowExploision()
    {
        posExploision.x = transform.position.x;
        posExploision.y = transform.position.y;
        posExploision.z = transform.position.z;
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, SkyForce.TypeEffectExploision.Effect_Exploision_Bullet);
    }
}
