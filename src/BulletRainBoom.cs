/*
 * A pooled bullet that climbs along a given direction until it reaches a hold height, waits there
 * for a set time, and then falls straight down until it hits something or drops below the screen.
 * Init must be called before it moves, because the TypeMove it sets drives the switch in Update.
 * MoveUp schedules the change to MoveDown through Invoke. On any trigger other than the arena
 * bounds, it damages the player or support ship when tagged so, shows an explosion and
 * deactivates.
 */
using UnityEngine;
using SkyForce;

public class BulletRainBoom : BulletNotUbh
{
    public enum TypeMove
    {
        MoveUp,
        MoveDown,
        Stay
    }
    private TypeMove       typeMove;
    private float speedMoveUp;
    private float speedMoveDown;
    protected Vector3 posStay;
    protected float timeStay;
    protected Vector3 directionMoveUp;
    private float posYDestroy;
    public float percentDamageOfPlayer = 10f;


    void Start()
    {
        // The removal line is 4 units below the world y of the screen's bottom-left corner,
        // computed once in Start.
        posYDestroy = Camera.main.ScreenToWorldPoint(new Vector2(0,0)).y - 4;
    }

    public void Init(float damage, TypeMove typeMove, Vector3 directionMoveUp, float speedMoveUp, float speedMoveDown, Vector3 posStay, float timeStay)
    {
        // Damage is a percentage of the player's max HP, so damage 10 with max HP 500 gives atk
        // 50.
        atk = damage*Singleton<GameController>.Instance.shipController.maxHp/100f;
        this.typeMove       = typeMove;
        this.directionMoveUp = directionMoveUp;
        this.speedMoveUp    = speedMoveUp;
        this.speedMoveDown  = speedMoveDown;
        this.posStay        = posStay;
        this.timeStay       = timeStay;
    }

    protected virtual void MoveUp()
    {
        transform.Translate(directionMoveUp * speedMoveUp * Time.deltaTime);
        // Only the y of posStay is compared, so the climb ends at that height whatever the x.
        if (transform.position.y >= posStay.y)
        {
            typeMove = TypeMove.Stay;
            // Switching to Stay keeps MoveUp from running again, so ChangeMoveDown is scheduled
            // once and the fall starts timeStay seconds later.
            Invoke("ChangeMoveDown", timeStay);
        }
    }

    protected void ChangeMoveDown()
    {
        typeMove = TypeMove.MoveDown;
    }

    protected virtual void MoveDown()
    {
        transform.Translate(Vector2.down * speedMoveDown * Time.deltaTime);
    }

    protected virtual void Update()
    {

        switch (typeMove)
        {
            case TypeMove.MoveUp:
                MoveUp();
                break;
            case TypeMove.MoveDown:
               MoveDown();
                break;
            case TypeMove.Stay:
                break;
        }


        if(transform.position.y <posYDestroy)
        {
            // Leaving the screen only deactivates the bullet and moves it to the origin; no
            // explosion is shown on this path.
            gameObject.SetActive(false);
            transform.position = Vector3.zero;
        }
    }

    public override void OnTriggerEnter2D (Collider2D other)
    {
        if (other.CompareTag ("DestroyArena"))
        {
            return;
        }

        if (other.CompareTag ("Player"))
        {
            Singleton<GameController>.Instance.shipController.HP (atk, false);
            
        }
        else if (other.CompareTag ("PlayerSupport"))
        {
            Singleton<GameController>.Instance.playerSupport.HP (atk, false);

        }
        // Any collider other than the arena bounds reaches this point, including ones that are
        // neither Player nor PlayerSupport, so those also make the bullet explode and vanish.
        posExploision.x = transform.position.x;
        posExploision.y = transform.position.y;
        posExploision.z = transform.position.z;

        ShowExploision ();
        gameObject.SetActive (false);
        transform.position = Vector3.zero;
    }
    public override void ShowExploision()
    {
        // A zero position is treated as no explosion position, so nothing is spawned there.
        if (posExploision != Vector3.zero)
            Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, TypeEffectExploision.Effect_Exploision_Bullet);
    }
}
