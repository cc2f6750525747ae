/*
 * A bullet that climbs along y at speedMove while its x follows a sine of its height. Each frame
 * it turns its BulletSprite child to face the step it just took. Init sets atk as a percentage of
 * the player ship's max HP.
 */
using DG.Tweening;
using UnityEngine;

public class BulletMoveSin : BulletNotUbh
{     
    private float speedMove;
    private float amplitude = 0.5f;
    private GameObject rotationBullet;
    private Vector3 _startPosition;

    private bool isOriginOxy;
    private float timerState = 0f;    
    private Vector3 posStart;

    void Start()
    {        
        _startPosition = transform.position;
        // rotationBullet is the child named BulletSprite, and only that child is turned, not this
        // object.
        rotationBullet = gameObject.transform.Find("BulletSprite").gameObject;
    }

    public void Init(float speedMove, float amplitude, float damage, bool isOriginOxy = false)
    {
        this.speedMove = speedMove;
        this.amplitude = amplitude;        
        // damage is a percentage: 10 on a max HP of 500 gives atk 50.
        atk = (damage * Singleton<GameController>.Instance.shipController.maxHp)/100f;
        posStart = transform.position;
        this.isOriginOxy = isOriginOxy;
    }

    void Update()
    {
        Vector2 lastPos = transform.position;
        if (isOriginOxy)
        {
            float y = transform.position.y + speedMove * Time.deltaTime;
            float x = posStart.x + amplitude * Mathf.Sin(y - posStart.y);
            transform.position = new Vector3(x, y, 0);
        }
        else
        {
            float y = transform.position.y + speedMove * Time.deltaTime;
            // Here x is centered on world x = 0 and uses the current height before this frame's
            // step, so the spawn x has no effect.
            float x = amplitude * Mathf.Sin(transform.position.y);
            transform.position = new Vector3(x, y, 0);
        }
        // The facing comes from the difference between the old and new positions. If the bullet
        // has not moved, that difference is a zero vector.
        Helper.LookAtToDirection(((Vector2)transform.position - lastPos).normalized, rotationBullet,500);
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        base.OnTriggerEnter2D(other);
    }

    public override void ShowExploision()
    {
        posExploision.x = transform.position.x;
        posExploision.y = transform.position.y;
        posExploision.z = transform.position.z;
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(posExploision, SkyForce.TypeEffectExploision.Effect_Exploision_Bullet);
    }
}
