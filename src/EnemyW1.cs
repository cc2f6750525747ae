/*
 * Runs an enemy whose body sways left and right while the root moves as the base class moves it.
 * The sway uses a sine of elapsed time scaled by the speed and amplitude fields. A wall object is
 * detached from the hierarchy on init and placed on the body's world position every frame. On
 * death it is reattached to the root and the body is hidden. The explosion effect spawns three
 * blasts, at the left child, the body and the right child.
 */
using UnityEngine;

public class EnemyW1 : EnemyMoveStraight
{
    [Header("Tốc độ đi sang trái sang phải")]
    public float speedLefp;
    [Header("Biên độ di chuyển trái phải")]
    public float AmplitudeLefp;
    public GameObject body;
    public GameObject wall;
    private float timer;
    public GameObject child_Left;
    public GameObject child_Right;


    public override void InitInfor(InfoWave infoWave)
    {
        base.InitInfor(infoWave);
        body.gameObject.SetActive(true);
        body.transform.localPosition = Vector3.zero;
        // Once detached, the wall no longer follows the root's transform on its own, so Move must
        // set its position every frame.
        wall.transform.parent = null;
        wall.transform.position = body.transform.position;
        timer = 0;
    }

    protected override void Move(Vector3 dir)
    {
        base.Move(dir);
        timer += Time.deltaTime;
        // Only the local x changes: A·sin(t·s). For example, with amplitude 2 and speed 1, the
        // body is 2 units right of the root at t ≈ 1.57 s and 2 units left at t ≈ 4.71 s.
        body.transform.localPosition = new Vector3( AmplitudeLefp *  Mathf.Sin(timer* speedLefp), body.transform.localPosition.y, body.transform.localPosition.z);
        wall.transform.position = body.transform.position;
    }

    protected override void Die()
    {
        base.Die();
        wall.transform.parent = transform;
        wall.transform.position = body.transform.position;
        body.gameObject.SetActive(false);
    }

    public override void FXExploision()
    {
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(child_Left.transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky2);
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(body.transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky4);
        Singleton<GameController>.Instance.poolController.SpawnFXExloision(child_Right.transform.position, SkyForce.TypeEffectExploision.EffectE_xploision_Enemy_Sky2);
    }
}
