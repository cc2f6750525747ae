/*
 * Drives a looping lobby display of a Spine ship: an attack loop on track 0, optional trail and
 * light loops on tracks 2 and 3, and a timed power cycle on track 1. Update alternates between a
 * 2-second wait and a 5-second powered phase, and each switch changes the track-1 clip and the
 * power particles. The Complete listener registered in Start moves track 1 from the power-on clip
 * to the looping idle clip.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class AnimShipLinnetLobby : MonoBehaviour
{
    public bool isHaveFxPow;
    public ParticleSystem[] listFxPow;

    [SpineAnimation]
    public string ANI_POW_ON;
    [SpineAnimation]
    public string ANI_POW_IDLE;
    [SpineAnimation]
    public string ANI_POW_OFF;
    [SpineAnimation]
    public string ANI_ATTACK;
    [SpineAnimation]
    public string ANI_TRAIL;
    [SpineAnimation]
    public string ANI_LIGHT;

    [SerializeField]
    private SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// Seconds since the last power switch; Update resets it to 0 at each switch, so it times only
    /// the current phase.
    /// </summary>
    private float tmpTimePow;
    private bool isPowed;
    private bool isActiveFxPow;

    /// <summary>
    /// With these defaults one full cycle lasts 7 seconds: powered at 2s, off at 7s, powered again
    /// at 9s, and so on.
    /// </summary>
    private float timeWaitPow = 2f;
    private float timePow = 5f;
    // Start is called before the first frame update
    void Start()
    {
        Attack();
        Trail();

        // Spine raises Complete for every track, and for looping clips at the end of each loop, so
        // OnCompleted has to filter by clip name.
        skeletonAnimation.state.Complete += OnCompleted;
    }

    // Update is called once per frame
    void Update()
    {
        tmpTimePow += Time.deltaTime;
        if (isPowed)
        {
            if (tmpTimePow >= timePow)
            {
                isPowed = false;
                PowOff();
                tmpTimePow = 0;
            }
        }
        else
        {
            if (tmpTimePow >= timeWaitPow)
            {
                isPowed = true;
                PowOn();
                tmpTimePow = 0;
            }
        }
    }

    void PowOn()
    {
        SetAnimation(ANI_POW_ON, 1, false);
        ActiveFxPow(true);
    }

    void PowOff()
    {
        SetAnimation(ANI_POW_OFF, 1, false);
        ActiveFxPow(false);
    }

    void Attack()
    {
        SetAnimation(ANI_ATTACK, 0, true);
    }

    void Trail()
    {
        // Trail and light are optional: an empty name skips that track instead of passing an
        // unknown animation name to Spine.
        if (!string.IsNullOrEmpty(ANI_TRAIL))
        {
            SetAnimation(ANI_TRAIL, 2, true);
        }
        if (!string.IsNullOrEmpty(ANI_LIGHT))
        {
            SetAnimation(ANI_LIGHT, 3, true);
        }
    }

    void SetAnimation(string name, int layer, bool loop = false)
    {
        // Setting a track replaces only that track's clip, so power clips on track 1 leave the
        // attack loop on track 0 running.
        skeletonAnimation.state.SetAnimation(layer, name, loop);
    }

    void OnCompleted(TrackEntry entry)
    {
        // Only the end of the one-shot power-on clip starts the idle loop; power-off completing
        // triggers nothing here.
        if (entry.animation.name.Equals(ANI_POW_ON))
        {
            SetAnimation(ANI_POW_IDLE, 1, true);
        }
    }

    void ActiveFxPow(bool isActive)
    {
        if (isHaveFxPow)
        {
            if (isActive)
            {
                // The first power-on only activates the particle objects; later power-ons restart
                // them with Play, because Stop leaves their objects active.
                if (isActiveFxPow)
                {
                    for (int i = 0; i < listFxPow.Length; i++)
                    {
                        listFxPow[i].Play();
                    }
                }
                else
                {
                    isActiveFxPow = true;
                    for (int i = 0; i < listFxPow.Length; i++)
                    {
                        listFxPow[i].gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                for (int i = 0; i < listFxPow.Length; i++)
                {
                    listFxPow[i].Stop();
                }
            }
        }
    }
}
