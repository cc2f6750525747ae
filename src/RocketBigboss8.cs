/*
 * Boss rocket that first shows a warning, then falls straight down until it hits the player or a
 * support or drops 2 units below the arena. At that point it returns to the pool and leaves the
 * boss's list. The owner must call UpdateRocket each frame.
 */
using UnityEngine;

public class RocketBigboss8 : MonoBehaviour {
    private BigBoss8Controller _bigBoss;
    private bool isWarning;
    public Animator animator;
    public GameObject objectWarning;
    public GameObject warningObj;
    public GameObject rocketObj;
    public GameObject shadowRocketObj;
    public float timeWarning = 2f;
    private float speed;
    private float atk;
    private float totaltimeAnimEndWarning = 0.5f;

    public void Init(BigBoss8Controller bigBoss) {
        _bigBoss = bigBoss;
        isWarning = true;
        objectWarning.SetActive(true);
        warningObj.SetActive(true);
        rocketObj.SetActive(false);
        shadowRocketObj.SetActive(false);
        speed = bigBoss.speedRocket;
        // Damage is a percentage of the player's max HP: a ratio of 20 with max HP 500 gives 100.
        atk = bigBoss.ratioDmgRocket * GameController.Instance.shipController.maxHp / 100f;
        // The warning's exit animation takes totaltimeAnimEndWarning, so with timeWarning 2
        // EndWarning runs at 1.5 s and the rocket appears at 2 s.
        Invoke("EndWarning", timeWarning - totaltimeAnimEndWarning);
    }

    private void EndWarning() {
        animator.SetTrigger("Out");
        objectWarning.SetActive(false);
        Invoke("SpawnRocket", totaltimeAnimEndWarning);
    }

    private void SpawnRocket() {
        isWarning = false;
        rocketObj.SetActive(true);
        shadowRocketObj.SetActive(true);
    }

    public void UpdateRocket() {
        Move();
        if (transform.position.y < GameManager.Instance.tranSideBottom.position.y - 2f) {
            GameController.Instance.poolController.DestroyRocketBigBoss8(this);
            _bigBoss.RemoveRocket(this);
        }
    }

    private void Move() {
        // Stays in place until SpawnRocket clears the warning flag.
        if (isWarning) {
            return;
        }
        transform.Translate(Vector3.down * speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            GameController.Instance.shipController.HP(atk);
            GameController.Instance.poolController.DestroyRocketBigBoss8(this);
            _bigBoss.RemoveRocket(this);
        }
        else if (other.CompareTag("PlayerSupport")) {
            GameController.Instance.playerSupport.HP(atk);
            GameController.Instance.poolController.DestroyRocketBigBoss8(this);
            _bigBoss.RemoveRocket(this);
        }
    }
}
