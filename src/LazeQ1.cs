/*
 * Represents one laser beam. Shoot shows it, and LazeEnd plays the end animation and hides the
 * beam half a second later. A player ship or support that enters its trigger takes atk damage once
 * per entry.
 */
using System.Collections;
using UnityEngine;

public class LazeQ1 : MonoBehaviour {
    [SerializeField] Animator animatorLaze;

    private float ratio_atk;
    private float atk = 1f;

    public void Init(float r_atk) {
        ratio_atk = r_atk;
        // atk is a percentage of the ship's max HP, so an r_atk of 10 with a maxHp of 500 deals
        // 50.
        atk = ratio_atk * Singleton<GameController>.Instance.shipController.maxHp / 100;
    }

    public void Shoot() {
        gameObject.SetActive(true);
    }

    public void LazeEnd() {
        animatorLaze.SetTrigger("LaserEnd");
        StartCoroutine(DisableLaze());
    }

    private IEnumerator DisableLaze() {
        yield return new WaitForSeconds(.5f);
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            Singleton<GameController>.Instance.shipController.HP(atk);
        } else if (other.CompareTag("PlayerSupport")) {
            Singleton<GameController>.Instance.playerSupport.HP(atk);
        }
    }
}
