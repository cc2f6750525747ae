/*
 * An enemy bullet driven by a three-state machine that Update runs. It flies along a given
 * direction until it is within 3 to 4 units of where the player ship stood at Init. It then holds
 * still for durationVibrate seconds while its sprite turns to follow the live player. Finally it
 * leaves in a straight line aimed at the player's position at that moment. SetUpInfo sets damage
 * as a percentage of the player's max HP and sets the hold time; Init restarts the state machine.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class BulletVibrate : BulletNotUbh
{
    public float speed;
    public float percentDamageOfPlayer = 10;

    private Vector3 directionMove;
    private float distanceForStopMove;
    private Vector3 posLockPlayer;
    private Vector3 posStop;
    public float speedVibrate;
    private float tmpTimeChangeamplitude;
    private float tmpTimeVibrate;
    public float durationVibrate;
    public float amplitudeVibrate;

    public void SetUpInfo(float damage, float durationVibrate)
    {
        this.atk = (damage * Singleton<GameController>.Instance.shipController.maxHp)/100;
        this.durationVibrate = durationVibrate;
    }

    private State state;

    public void Init(Vector3 directionMove)
    {
        this.directionMove = directionMove;
        state = State.MoveToPlayer;
        // The player position is captured once, so later player movement does not change where the
        // bullet stops.
        posLockPlayer = Singleton<GameController>.Instance
                .shipController.gameObject.transform.position;
        // The float overload of Random.Range is used, so the stop distance can be any value from 3
        // to 4.
        distanceForStopMove = UnityEngine.Random.Range(3, 4f);
        transform.GetChild(0).transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    public void MoveToPlayer()
    {
        transform.Translate(directionMove * speed * Time.deltaTime);
        SpirteLookAtDirection(directionMove);
        // Only the distance to the locked point is checked, not whether directionMove leads there.
        // A path that never comes within range keeps the bullet in this state.
        if (Vector2.Distance(transform.position, posLockPlayer)
             <= distanceForStopMove)
        {
            state = State.Vibrate;
            posStop = transform.position;
        }
    }

    public void Vibrate()
    {
        tmpTimeVibrate += Time.deltaTime;
        SpirteLookAt(Singleton<GameController>.Instance.shipController.gameObject.transform.position);
        if (tmpTimeVibrate >= durationVibrate)
        {
            // Reset here so that a later pass through Vibrate counts from zero again.
            tmpTimeVibrate = 0;
            // Aimed at the player's current position and normalised, so the exit speed is set by
            // speed alone.
            directionMove = Singleton<GameController>.Instance.shipController.gameObject.transform.position - transform.position;
            directionMove = directionMove.normalized;
            state = State.MoveOut;
        }
    }

    public void MoveOut()
    {
        transform.Translate(directionMove * speed * Time.deltaTime);
    }

    private void Update()
    {
        switch (state)
        {
            case State.MoveToPlayer:
                MoveToPlayer();
                break;
            case State.Vibrate:
                Vibrate();
                break;
            case State.MoveOut:
                MoveOut();
                break;
        }
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // posExploision is taken before the position is reset to zero, because ShowExploision
            // skips the effect when posExploision is zero.
            posExploision = transform.position;
            Singleton<GameController>.Instance.shipController.HP(atk, false);
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
            ShowExploision();
        }
        else if (other.CompareTag("PlayerSupport"))
        {
            posExploision = transform.position;
            Singleton<GameController>.Instance.playerSupport.HP(atk, false);
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
            ShowExploision();
        }
        // posExploision is also written here, after the damage branches; those branches record
        // it themselves before their explosions.
        if (!other.CompareTag("DestroyArena"))
        {
            // This branch records the position and hides the bullet but spawns no effect. A hit on
            // any collider that is not Player, PlayerSupport or DestroyArena therefore leaves no
            // explosion.
            posExploision.x = transform.position.x;
            posExploision.y = transform.position.y;
            posExploision.z = transform.position.z;
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
        else
        {
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
    }

    public override void ShowExploision()
    {
        // A bullet whose recorded position is exactly the origin shows no explosion.
        if (posExploision != Vector3.zero)
        {
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, SkyForce.TypeEffectExploision.Effect_Exploision_Bullet);
        }
    }

    public void SpirteLookAt(Vector3 target)
    {
        float dx = target.x - transform.position.x;
        float dy = target.y - transform.position.y;
        float angle = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg + 90;
        Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
        // With factor 20 and deltaTime 0.016, t is 0.32. During Vibrate the sprite therefore eases
        // toward the player over several frames instead of snapping.
        transform.GetChild(0).transform.rotation = Quaternion.Slerp(transform.GetChild(0).transform.rotation, q, Time.deltaTime * 20);
    }

    public void SpirteLookAtDirection(Vector3 diretion)
    {
        float dx = diretion.x;
        float dy = diretion.y;
        float angle = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg + 90;
        Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
        // Factor 500 exceeds 1 at normal frame times and Slerp clamps it, so the sprite snaps to
        // the travel direction.
        transform.GetChild(0).transform.rotation = Quaternion.Slerp(transform.GetChild(0).transform.rotation, q, Time.deltaTime * 500);
    }
    
    public enum State
    {
        MoveToPlayer,
        Vibrate,
        MoveOut
    }
}
