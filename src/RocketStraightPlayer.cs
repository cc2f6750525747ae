/*
 * A player rocket launched in two phases. It first slides sideways at half speed, to the side
 * chosen in Init, until it is 1.5 to 2.5 units from its start. It then accelerates along its local
 * up axis and turns on its trail. Any trigger deactivates it and moves it to the origin, and every
 * collider other than DestroyArena also spawns an explosion effect.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class RocketStraightPlayer : MonoBehaviour
{
    private Vector3 directionMove;
    private float speedMove = 10f;

    private enum StateMove
    {
        MoveStart, MoveStraight
    }

    private StateMove stateMove;

    private Vector3 posExploision;
    private Vector3 dirSide;
    private float randomLunch;
    private Vector3 posStart;

    private GameObject sprite;
    public GameObject trail;
    private float timer;
    private void Awake()
    {
        sprite = transform.GetChild(0).gameObject;
        // The trail stays hidden through the sideways phase; Init hides it again for each new
        // launch.
        trail.SetActive(false);
    }

    public void Init(float speed, Vector3 directionMove, int side)
    {
        trail.SetActive(false);
        speedMove = speed;
        this.directionMove = directionMove;
        stateMove = StateMove.MoveStart;
        // side 1 goes right; any other value goes left.
        dirSide = side == 1 ? Vector3.right : Vector3.left;
        randomLunch = UnityEngine.Random.Range(1.5f, 2.5f);
        posStart = this.transform.position;
        sprite.transform.rotation = Quaternion.Euler(0, 0, 0);
        timer = 0;
    }

    private void Update()
    {
        switch (stateMove)
        {
            case StateMove.MoveStart:
                transform.Translate(dirSide * speedMove/2 * Time.deltaTime);
                if (Vector2.Distance(transform.position, posStart) >= randomLunch)
                {
                    stateMove = StateMove.MoveStraight;
                    // The trail is switched on through Helper with a 0.02 argument instead of at
                    // once.
                    Helper.StartActionNotUseCorutines(() =>
                    {
                        trail.SetActive(true);
                    }, 0.02f);
                }
                break;
            case StateMove.MoveStraight:
                var posPrevious = this.transform.position;
                timer += Time.deltaTime;
                // Speed grows by 5 units per second every second: with speed 10, after 2 seconds
                // the rocket moves at 20.
                var speedIncrease = speedMove + 5 * timer;
                transform.Translate(Vector2.up * speedIncrease * Time.deltaTime);
                Helper.LookAtToDirection(-Vector2.up, sprite, 500);

                break;
        }
        
        
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("DestroyArena"))
        {
            // The position is stored before it is reset, because ShowExploision skips the effect
            // when posExploision is zero.
            posExploision.x = this.transform.position.x;
            posExploision.y = this.transform.position.y;
            posExploision.z = this.transform.position.z;
            
            ShowExploision();
            this.transform.position = Vector3.zero;
            this.gameObject.SetActive(false);
        }
        else
        {
            this.transform.position = Vector3.zero;
            this.gameObject.SetActive(false);
        }
    }

    public void ShowExploision()
    {
        if (posExploision != Vector3.zero)
        {
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision,SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky2);
        }
    }
}
