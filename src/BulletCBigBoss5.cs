/*
 * Spawns a boss projectile whose sprite spins continuously while a DOTween tween grows it from
 * scaleFirst to scaleEnd over timeScale seconds, then fades it out over 0.5 s and deactivates it.
 * Init must run on each reuse: it sets damage as a percent of player max HP, resets scale, a
 * random spin angle and color, kills leftover tweens and clears scaleStarted so Update starts the
 * chain again.
 */
using DG.Tweening;
using UnityEngine;

public class BulletCBigBoss5 : BulletNotUbh {
    public float speedMove;
    public SpriteRenderer rotationBullet;

    public float scaleFirst = 1;
    public float scaleEnd = 1;
    public float timeScale = 10f;
    public float speedRotation = 20f;
    private bool scaleStarted;

    public void Init (float speedMove, float damage, float timeScale, float speedRotation = 20f) {
        this.speedMove = speedMove;
        atk = damage * Singleton<GameController>.Instance.shipController.maxHp / 100;
        this.timeScale = timeScale;
        this.speedRotation = speedRotation;
        rotationBullet.transform.localScale = Vector3.one * scaleFirst;
        rotationBullet.transform.rotation = Quaternion.Euler(0,0, Random.Range(0, 360));
        rotationBullet.color = new Color(255, 255, 255, 1);
        // A bullet put away mid-tween starts its grow and fade again.
        rotationBullet.transform.DOKill();
        rotationBullet.DOKill();
        scaleStarted = false;
    }  
    void Rotate () {
        rotationBullet.transform.Rotate(new Vector3(0,0,1) * speedRotation * Time.deltaTime );
    }

    void Scale () {
            // The fade runs only after the scale tween completes, so the bullet lives about
            // timeScale + 0.5 seconds: 10 s of growth plus 0.5 s of fade by default.
            rotationBullet.transform.DOScale(Vector3.one *  scaleEnd, timeScale).OnComplete(() => {
                rotationBullet.DOColor(new Color(255, 255, 255, 0), 0.5f).OnComplete(() => {
                    scaleStarted = false;
                    gameObject.SetActive(false);
                    rotationBullet.gameObject.transform.DOKill();
                });
            });
    }

    // Update is called once per frame
    void Update () {
        Rotate();
        // Scale starts the DOTween scale tween once per activation.
        if (!scaleStarted) {
            scaleStarted = true;
            Scale();
        }
    }

    /// <summary>
    /// The override is empty, so contact neither damages nor removes this bullet. It ends only
    /// through the fade.
    /// </summary>
    public override void OnTriggerEnter2D(Collider2D other)
    {
    }
}
