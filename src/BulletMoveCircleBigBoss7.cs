/*
 * Boss bullet that slides along the parabola y = a·x² + b·x + c given in hesoParapol, stops near
 * posStop.x, and waits until its controller sets it to Fall. Damage is a percentage of the
 * player's max HP.
 */
using UnityEngine;

public class BulletMoveCircleBigBoss7 : BulletNotUbh {
    public enum StateMove {
        None,
        Move,
        Fall
    }

    [HideInInspector]
    public StateMove state;

    float speedMove;
    float[] hesoParapol;

    [HideInInspector]
    public Vector3 posStop;

    int dirMoveX;

    public void Init (float speedMove, float damage,int dirMoveX, Vector3 posStop, float[] hesoParapol) {
        this.speedMove  = speedMove;
        atk = damage * Singleton<GameController>.Instance.shipController.maxHp / 100;
        this.hesoParapol = hesoParapol;
        this.dirMoveX = dirMoveX;
        this.posStop = posStop;
        state = StateMove.Move;
    }

    void Update () {
        switch (state)
        {
            case StateMove.Move:
                if (hesoParapol != null && hesoParapol.Length >= 3) {
                    int dirX = 0;
                    // A non-negative dirMoveX moves the bullet toward smaller X, and a negative
                    // one toward larger X.
                    if (dirMoveX >= 0) {
                        dirX = -1;
                    } else {
                        dirX = 1;
                    }
                    float x = transform.position.x + speedMove * dirX * Time.deltaTime;
                    // Y is recomputed from the new X, so the bullet stays on the curve:
                    // coefficients {1, 0, 0} at x = 2 give y = 4.
                    float y = hesoParapol[0] * x * x + hesoParapol[1] * x + hesoParapol[2];
                    transform.position = new Vector3(x, y, 0);
                    // Within 0.2 units of posStop.x the bullet goes to None and holds still until
                    // set to Fall.
                    if (Mathf.Abs(transform.position.x - posStop.x) <= 0.2f) { 
                        state = StateMove.None;
                    }
                }
                break;
            case StateMove.Fall:
                // Falls at speedMove along the object's local down axis.
                transform.Translate(Vector2.down * speedMove * Time.deltaTime);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Unlike the base class, the effect spawns even at the origin.
    /// </summary>
    public override void ShowExploision()
    {
        posExploision.x = transform.position.x;
        posExploision.y = transform.position.y;
        posExploision.z = transform.position.z;
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky3);
    }
}
