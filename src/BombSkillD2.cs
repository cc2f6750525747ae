/*
 * Turns a bomb into a one-shot area blast. Touching a collider tagged Player, PlayerSupport or
 * DestroyArena calls Exloision with 5 damage. Exloision hurts the ship and the support plane if
 * they are within radiusDamage, then hides the bomb and shakes the camera.
 */
using UnityEngine;

public class BombSkillD2 : MonoBehaviour
{
    public bool isExprosion;

    public float radiusDamage = 1.5f;
    /// <summary>
    /// One event object is made per bomb and raised again on every blast.
    /// </summary>
    EventShakingCamera shakingCamera = new EventShakingCamera();
    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Exloision(5);
        }
        else if (other.CompareTag("PlayerSupport"))
        {
            Exloision(5);
        }
        else if (other.CompareTag("DestroyArena"))
        {
            Exloision(5);
        }
    }
    /// <summary>
    /// Only the main ship takes atk; the support plane takes the configured dmgSupportPlayer
    /// instead. With radiusDamage 1.5, a ship 1.2 units away takes 5 and one 1.6 away takes
    /// nothing.
    /// </summary>
    public void Exloision(float atk)
    {
        isExprosion = true;
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(this.transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
        float diatancePlayer = Vector2.Distance(this.transform.position, Singleton<GameController>.Instance.shipController.gameObject.transform.position);
        if (diatancePlayer <= radiusDamage)
            Singleton<GameController>.Instance.shipController.HP(atk, false);
        if (Singleton<GameController>.Instance.playerSupport != null)
        {
            float diatancePlayer1 = Vector2.Distance(this.transform.position, Singleton<GameController>.Instance.playerSupport.gameObject.transform.position);
            if (diatancePlayer1 <= radiusDamage)
                Singleton<GameController>.Instance.playerSupport.HP(Singleton<GameManager>.Instance.enemyConfig.dmgSupportPlayer, false);
        }
        // Once the object is inactive it gets no more trigger callbacks, so the same bomb cannot
        // blast twice while hidden.
        this.gameObject.SetActive(false);
        EventManager.Instance.Raise(shakingCamera);
    }
}
