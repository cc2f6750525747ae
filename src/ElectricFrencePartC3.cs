/*
 * A boss part that either jumps to a destination and then bobs its sprite up and down, or starts
 * bobbing at once; in both cases it posts ElectricPartC3_InPosition when it settles.
 * EnableElectric animates a LineRenderer beam between the sprite and a connection point. Enabling
 * grows the far end toward the point, and disabling pulls the near end toward it and then hides
 * the renderer. While the beam updates, three parallel raycasts along it damage the player once on
 * contact and again every timeDamPersecond seconds while contact lasts. Start needs a child named
 * "Trail", and Init must set fxHeadElectric before the beam is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class ElectricFrencePartC3 : MonoBehaviour
{

    public enum StateMove
    {
        None,
        MoveToDes,
        MoveIdle
    }
	
    public StateMove stateMove;

    protected float speedMove;
    protected Vector3 desinationPosCenter;
    protected float currentPos_Y;
    protected float limitSpaceY;
    public GameObject sprite;
    float atk = 10;

    protected Vector3 posExploision = Vector3.zero;
    LineRenderer electricRenderer;
    bool rendererIsBack;

    protected virtual void Start()
    {
        electricRenderer = transform.Find("Trail").GetComponent<LineRenderer> ();
        EnableElectric(false,15f);
    }
	
    private float time;
    Vector3 currentLenghtLaser;
    public virtual void EnableElectric(bool enable, float speed,Transform pointConnect = null)
    {
        // Without a connection point, both enabling and disabling leave the beam unchanged.
        if(pointConnect != null){
            if (enable)
            {
                electricRenderer.enabled = true;
                // rendererIsBack stays false while the beam grows; a later disable call sets it to
                // true, which makes the stop check of this loop return true.
                rendererIsBack = false;
                electricRenderer.SetPosition(0, sprite.transform.position);
                electricRenderer.SetPosition(1, sprite.transform.position);

                StartCoroutine(Helper.StartThread(() => {
                    electricRenderer.SetPosition(0, sprite.transform.position);
                    if (Vector2.Distance(electricRenderer.GetPosition(1), pointConnect.transform.position) > 0.05f)
                    {
                        // Each step closes the fraction speed * deltaTime of the remaining gap; at
                        // speed 15 and a deltaTime of 0.02, that is 30% per step. Within 0.05
                        // units the end snaps onto the point.
                        electricRenderer.SetPosition(1, Vector3.Lerp(electricRenderer.GetPosition(1), pointConnect.transform.position, speed * Time.deltaTime));
                    }
                    else
                    {
                        electricRenderer.SetPosition(1, pointConnect.transform.position);
                    }
					
                    currentLenghtLaser = electricRenderer.GetPosition(1);
                    // The head effect is kept on the beam's far end on every step.
                    fxHeadElectric.transform.position = currentLenghtLaser;
                    CheckColliderWithPlayer();
                }, () => {
                    bool isCheck = true;
                    return rendererIsBack == isCheck;
                }, null, 0.01f));
            }
            else
            {
                // isEnd is shared by both lambdas. It becomes true once the near end is within 0.5
                // units of the point, and at that moment the renderer is hidden.
                bool isEnd = false;
                rendererIsBack = true;
                electricRenderer.SetPosition(0, sprite.transform.position);
                electricRenderer.SetPosition(1, pointConnect.transform.position);

                StartCoroutine(Helper.StartThread(() => {
                
                    if (Vector2.Distance(electricRenderer.GetPosition(0), pointConnect.transform.position) > 0.5f)
                    {
                        electricRenderer.SetPosition(0, Vector3.Lerp(electricRenderer.GetPosition(0), pointConnect.transform.position, speed * Time.deltaTime));
                        // Damage checks continue while the beam retracts and are measured up to
                        // the far end.
                        currentLenghtLaser = electricRenderer.GetPosition(1);
                        CheckColliderWithPlayer();
					
                    }
                    else
                    {
                        isEnd = true;
                        electricRenderer.enabled = false;
                    }
				
                }, () => {
                    bool isCheck = true;
                    return isEnd == isCheck;
                }, null, 0.01f));
            }
        }
    }

    public virtual void Init(float speedMove, float damage, float limitSpaceY, Vector3 desinationPosCenter, StateMove stateMove,GameObject fxHeadElectric)
    {
        this.speedMove = speedMove;
        // Damage is a percentage of the player's max HP, so 10 with max HP 500 gives 50.
        this.atk = damage*Singleton<GameController>.Instance.shipController.maxHp/100f;
        this.limitSpaceY = limitSpaceY;
        this.desinationPosCenter = desinationPosCenter;
        desinationPosCenter.z = 0;
        this.stateMove = stateMove;
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        this.fxHeadElectric = fxHeadElectric;

        sprite.transform.localPosition = Vector3.zero;

        switch (stateMove)
        {
            case StateMove.MoveToDes:
                MoveToDes();
                break;
            case StateMove.MoveIdle:
                MoveIdle();
                // A part that starts idle is already in place, so it announces that immediately.
                this.PostEvent(EventID.ElectricPartC3_InPosition);
                break;
            default:
                break;
        }
    }

    protected virtual void MoveToDes()
    {
        // The jump duration is distance divided by speed; 12 units at speed 4 gives a 3-second
        // jump.
        float time = Vector2.Distance(transform.position, desinationPosCenter) / speedMove;
        transform.DOJump(desinationPosCenter, 1, 0, time).OnUpdate(() =>
        {
            // z is forced to 0 on every tween update.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        }).OnComplete(() =>
        {
            transform.DOKill();
            stateMove = StateMove.MoveIdle;
            MoveIdle();
            this.PostEvent(EventID.ElectricPartC3_InPosition);
        });
        // The state stays None while the jump runs and becomes MoveIdle in the completion
        // callback.
        stateMove = StateMove.None;
    }

    protected virtual void MoveIdle()
    {
        // The first bob goes to currentPos_Y as it stands. Each completion picks a new random
        // height within ±limitSpaceY and starts the next bob, so bobbing continues through
        // completion callbacks.
        sprite.transform.DOLocalMoveY(currentPos_Y, 1.5f).OnComplete(() =>
        {
            GetPositionRandom();
            MoveIdle();
        });
    }

    private void GetPositionRandom()
    {
        currentPos_Y = Random.Range(-limitSpaceY, limitSpaceY);  
    }

    private void CheckColliderWithPlayer()
    {
        // Rays start at the beam's near end and 0.5 units above and below it, each aimed at the
        // far end; a hit on any one of them counts as contact.
        anyRayHit = false;
        CastingRay((Vector2) electricRenderer.GetPosition(0) + 0.5f*Vector2.up);
        CastingRay((Vector2) electricRenderer.GetPosition(0));
        CastingRay((Vector2) electricRenderer.GetPosition(0) - 0.5f*Vector2.up);
        if (anyRayHit)
        {
            SetDamPersecond();
        }
        else
        {
            // When no ray hits, the timer resets and isHitPlayer is rearmed, so the next contact
            // deals damage immediately.
            time = 0f;
            isHitPlayer = true;
        }
    }
    bool anyRayHit;
    void CastingRay(Vector2 origin)
    {
        // Direction and length are both taken from the origin to the far end, so each ray covers
        // exactly that segment.
        RaycastHit2D hit = Physics2D.Raycast(origin, (Vector2) currentLenghtLaser - origin, Vector2.Distance(currentLenghtLaser, origin));

        // Layer 10 is taken to be the player ship; the timer resets only when all three rays
        // miss.
        if (hit.collider != null && hit.collider.gameObject.layer == 10)
        {
            anyRayHit = true;
        }
    }

    bool IsCheckCollisonLaze(int side)
    {

        // Only x positions are compared. For side 1, the ship must lie strictly between the sprite
        // and the beam end to its right; side -1 is the mirror case, and any other value returns
        // false.
        if(side == 1){
            if((Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x < currentLenghtLaser.x))
            {
                if(Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x > sprite.transform.position.x)
                {
                    return true;
                }
            }
        } else if(side == -1){
            if((Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x > currentLenghtLaser.x))
            {
                if(Singleton<GameController>.Instance.shipController.shipData.transformShip.position.x < sprite.transform.position.x)
                {
                    return true;
                }
            }
        }
        return false;
    }

    GameObject fxHeadElectric;
    private float S, CH;
    float distaceTowEnemy;
    Vector3 v3DistanceTowEnemy;
    bool isHitPlayer;
    private void SetDamPersecond()
    {

        // The first frame of contact deals damage at once; after that, damage repeats each time
        // the accumulated time passes timeDamPersecond.
        if (isHitPlayer)
        {
            Singleton<GameController>.Instance.shipController.HP(atk, false);
            isHitPlayer = false;
        }

        time += Time.deltaTime;
        if (time > Singleton<GameManager>.Instance.enemyConfig.timeDamPersecond)
        {
            time = 0f;
            Singleton<GameController>.Instance.shipController.HP(atk, false);
        }
    }
}
