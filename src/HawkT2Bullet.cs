/*
 * A player bullet with three timed phases driven from UpdateMove. It flies out for 0.5 seconds,
 * then pauses for 0.3 seconds with its bullet object on layer 21 and tagged PlayerBulletDPS. It
 * then turns around and returns on layer 8 with the PlayerBullet tag. In the lobby the return is
 * 0.5 seconds of straight flight; in game it homes on the player ship and is released to the pool
 * once within 0.3 units. Spawn must be called on each launch to reset the timer, phase, layer and
 * lobby flag.
 */
using UnityEngine;
using DG.Tweening;

public class HawkT2Bullet : ShipBullet
{
	[SerializeField] private Animation animScale;
	[SerializeField] private Animation animRotate;

    protected Quaternion newRotation;

    private float time_Move_Up = .5f;
    private float time_Wait_Down = .3f;

    private enum StateMove
    {
        MOVE_UP,
        WAIT_DOWN,
        MOVE_DOWN
    }
    float tmpTime;
    bool isMove;
    bool angleBack;

    [SerializeField]
    GameObject gBullet;

    bool isLobby;

    StateMove stateMove;

	public void Spawn(bool _isLobby)
	{
		tmpTime = 0;
        isMove = true;
        stateMove = StateMove.MOVE_UP;
        animScale.Play("ScaleOn");
        // The outward flight starts on layer 8; the layer only changes when the pause begins.
        gBullet.layer = 8;
        isLobby = _isLobby;
    }

	private void OnCompleted()
	{

	}

    public override void UpdateMove()
    {

        if (isMove)
        {
            tmpTime += Time.deltaTime;
            switch (stateMove)
            {
                case StateMove.MOVE_UP:
                    if (tmpTime >= time_Move_Up)
                    {
                        stateMove = StateMove.WAIT_DOWN;
                        gBullet.layer = 21;
                        gBullet.tag = "PlayerBulletDPS";
                        tmpTime = 0;
                    } else
                    {
                        // During the outward phase the bullet moves with the base movement until
                        // 0.5 seconds have passed.
                        base.UpdateMove();
                    }
                    break;
                case StateMove.WAIT_DOWN:
                    if (tmpTime >= time_Wait_Down)
                    {
                        tmpTime = 0;
                        animScale.Play("ScaleOff");
                        // Adding 180 reverses the bullet's direction, so an angle of 90 becomes
                        // 270.
                        m_angle = 180 + m_angle;
                        transform.SetEulerAnglesZ(m_angle);
                        stateMove = StateMove.MOVE_DOWN;
                        gBullet.layer = 8;
                        gBullet.tag = "PlayerBullet";
                    }
                    break;
                case StateMove.MOVE_DOWN:
                        if (isLobby)
                        {
                            // The lobby return reuses the 0.5-second outward duration.
                            if (tmpTime >= time_Move_Up)
                            {
                                isMove = false;
                                tmpTime = 0;
                                UbhObjectPool.instance.ReleaseBullet(this, false);
                            }
                            else
                            {
                                base.UpdateMove();
                            }

                        }else
                        {
                            // In game, rotation is set directly every frame rather than slerped,
                            // so the bullet always points straight at the ship.
                            newRotation = Quaternion.LookRotation(transform.position - Singleton<GameController>.Instance.shipController.shipData.transformShip.position, Vector3.forward);
                            newRotation.x = 0.0f;
                            newRotation.y = 0.0f;
                            transform.rotation = newRotation;
                            // Movement uses UbhTimer's deltaTime, while the phase timer uses
                            // Time.deltaTime.
                            transform.position += transform.up.normalized * m_speed * UbhTimer.instance.deltaTime;

                            if (Vector2.Distance(transform.position, Singleton<GameController>.Instance.shipController.shipData.transformShip.position) < 0.3f)
                            {
                                isMove = false;
                                tmpTime = 0;
                                UbhObjectPool.instance.ReleaseBullet(this, false);
                            }
                        }
                    break;
            }
        }
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        // A hit on anything other than the arena bounds only shows an explosion at the bullet's
        // position; this handler neither deals damage nor releases the bullet.
        if (!other.CompareTag("DestroyArena"))
        {
            posExploision.x = transformBullet.position.x;
            posExploision.y = transformBullet.position.y;
            posExploision.z = transformBullet.position.z;

            ShowExploision();
        }
    }
}
