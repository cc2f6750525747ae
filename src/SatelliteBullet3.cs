/*
 * A satellite projectile whose trigger damages anything with an IHealth on the collider's parent.
 * It returns enemy UbhBullets to the pool.
 */
using UnityEngine;

public class SatelliteBullet3 : MonoBehaviour
{
    public GameObject g;
    public float atk;
    protected IHealth health;


    public void Hide()
    {
        g.SetActive(false);
    }
    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        // This reads other.transform.parent, so every collider it touches is expected to have a
        // parent transform.
        health = other.transform.parent.gameObject.GetComponent<IHealth>();
        if (health != null)
        {
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(other.transform.position,SkyForce.TypeEffectExploision.Effect_Exploision_Bullet);
            health.HP(atk, false);
        }
        else if (other.CompareTag("EnemyBullet"))
        {
            // An enemy bullet without an IHealth is looked up from its parent upward and released
            // back to UbhObjectPool.
            var b = other.transform.parent.GetComponentInParent<UbhBullet>();
            if (b != null)
            {
                UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(b);
            }
        }
    }
}
