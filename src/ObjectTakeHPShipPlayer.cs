/*
 * Damages the player ship or the support ship by tag on every trigger entry.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class ObjectTakeHPShipPlayer : MonoBehaviour
{
    public float atk = 10;
    void OnTriggerEnter2D(Collider2D other)
    {
        // Other tags are ignored, and atk is applied each time a collider enters.
        if (other.CompareTag("Player"))
        {
            Singleton<GameController>.Instance.shipController.HP(atk);
        }
        else if (other.CompareTag("PlayerSupport"))
        {
            Singleton<GameController>.Instance.playerSupport.HP(atk);
        }
    }
}
