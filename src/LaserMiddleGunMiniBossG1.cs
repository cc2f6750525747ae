/*
 * A mini-boss laser body that moves along directionMove until it reaches a stop point at its
 * starting x and a random height in the lower half of the screen. There it stops, switches on its
 * idle effect and deactivates itself after timeLife seconds. Collisions have no effect in this
 * class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserMiddleGunMiniBossG1 : BulletNotUbh
{
    [HideInInspector]
    public Vector2 directionMove;

    public float speedMove = 0.5f;
    private Vector3 stopPosition;
    private bool isStopMove;
    public GameObject idleFX;
    public float percentDamageOfPlayer = 10;
    public float timeLife = 5;

    public void SetUpInfo(float damage, float timeLife)
    {
        atk = (damage * Singleton<GameController>.Instance.shipController.maxHp)/100;
        this.timeLife = timeLife;
    }
    public void Init(Vector2 directionMove)
    {
        this.directionMove = directionMove;
        idleFX.SetActive(false);
        stopPosition = RandomPositionStop();
        isStopMove = false;
    }

    private Vector2 RandomPositionStop()
    {
        // ScreenToWorldPoint of screen y 0 and Screen.height/2 limits the height to the bottom
        // half of the main camera's view.
        var posY = Random.Range(Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).y,
            Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height/2)).y);
        // x is read at Init, so the laser is meant to stop at the column it started from.
        return new Vector2(transform.position.x, posY);
    }

    private void Update()
    {
        if (isStopMove)
        {
            return;
        }
        transform.Translate(directionMove * speedMove * Time.deltaTime);
        // The check ignores z. If directionMove never brings the laser within 0.2 units of the
        // stop point, it keeps moving and never starts the countdown.
        if (Vector2.Distance(transform.position, stopPosition) < 0.2f)
        {
            isStopMove = true;
            idleFX.SetActive(true);
            StartCoroutine(Die());
        }
    }

    IEnumerator Die()
    {
        yield return new WaitForSeconds(timeLife);
        gameObject.SetActive(false);
    }

    public override  void OnTriggerEnter2D(Collider2D other)
    {
    }
}
