/*
 * Base for bullets outside the Ubh system: it holds damage and the explosion position, and on a
 * trigger damages the player ship or player support and spawns an effect. After any trigger it
 * calls the Resets hook, deactivates and parks at the origin.
 */
using UnityEngine;

public class BulletNotUbh : MonoBehaviour {
    protected float atk;
    protected Vector3 posExploision;
    public bool isBulletEnemy = true;
    public virtual void OnTriggerEnter2D(Collider2D other) {
        if(other.CompareTag("Player"))
        {
            Singleton<GameController>.Instance.shipController.HP(atk);
            posExploision = transform.position;
            ShowExploision();
            Resets();
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        } else if (other.CompareTag("PlayerSupport")) 
        {
            Singleton<GameController>.Instance.playerSupport.HP(atk);
            posExploision = transform.position;
            ShowExploision();
            Resets();
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
        // This check is not chained to the tag checks above, so it also runs after a player or
        // support hit.
        if (!other.CompareTag("DestroyArena"))
        {
            posExploision.x = transform.position.x;
            posExploision.y = transform.position.y;
            posExploision.z = transform.position.z;
            Resets();
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }else{
            Resets();
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
    }

    public virtual void ShowExploision()
    {
        // The origin counts as no position, because deactivated bullets are parked there.
        if (posExploision != Vector3.zero)
        {
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, SkyForce.TypeEffectExploision.Effect_Exploision_Bullet);
        }
    }

    /// <summary>
    /// Empty hook that subclasses override to clear their own state before deactivation.
    /// </summary>
    protected virtual void Resets () {

    }
}
