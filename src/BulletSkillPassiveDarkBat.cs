/*
 * Shows and hides one black-hole effect. Active plays the start clip, and Hide plays the end clip
 * and starts a 0.5 s timer in Update that then deactivates the object.
 */
using UnityEngine;

public class BulletSkillPassiveDarkBat : MonoBehaviour
{
    public Animator animator;
    public GameObject fxEnd;
    
    public bool isHide;

    private float tmpTime;
    private float timeHide = 0.5f;

    public void Active()
    {
        isHide = false;
        this.gameObject.SetActive(true);
        animator.Play("AniStartBlackHold");
    }

    public void Hide()
    {
        animator.Play("AniEndBlackHold");
        fxEnd.gameObject.SetActive(true);
        isHide = true;
    }

    private void Update()
    {
        // If the player ship is inactive or is not the DarkBat type, the hole shuts down at once
        // instead of waiting out the timer.
        if (Singleton<GameController>.Instance.shipController.gameObject.activeSelf && Singleton<GameController>.Instance.shipController.id == (byte)SkyForce.TypeAircraft.DarkBatAircraft)
        {
            if (isHide)
            {
                tmpTime += Time.deltaTime;
                if (tmpTime > timeHide)
                {
                    fxEnd.gameObject.SetActive(false);
                    this.gameObject.SetActive(false);
                    isHide = false;
                    tmpTime = 0f;
                }
            }
        }
        else
        {
            animator.Play("AniEndBlackHold");
            fxEnd.gameObject.SetActive(false);
            isHide = false;
            tmpTime = 0f;
            this.gameObject.SetActive(false);
        }
    }
}
