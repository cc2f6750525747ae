/*
 * Sends its own GameObject back to the pool 1.7 seconds after each enable, so a pooled web lasts
 * 1.7 seconds per use.
 */
using UnityEngine;

public class DestroyWebSpider : MonoBehaviour
{

    void OnEnable()
    {
        Helper.StartActionNotUseCorutines(delegate () {
            GameController.Instance.poolController.DestroyWebSpider(this.gameObject);
        }, 1.7f);
    }
}
