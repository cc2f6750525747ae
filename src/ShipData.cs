/*
 * Drives the player ship's tilt animation and keeps two shield stacks, a timed one and an untimed
 * one. SetAnimation picks attack or a skew from how far the target is sideways. Each stack has a
 * counter and an effect object. The effect is created under transformShip the first time that
 * stack is changed, shown when its count rises above zero and hidden when the count drops to zero.
 * Every change sends the sum of both stacks to the top UI panel. SubShield spends the timed stack
 * before the untimed one. SkillPassivePH90 only shows or hides its own object.
 */
using DG.Tweening;
using UnityEngine;

public class ShipData : MonoBehaviour
{
    public GameObject objWing;
    [SerializeField] private GameObject shieldRivive;
    public GameObject gConversation;
    public GameObject trajectorySatellite;
    public BaseBulletController bulletController;
    public Transform transPosAELeft;
    public Transform transPosAERight;
    public Transform transPosStatellite;
    public Collider2D boxCollider;
    public Animator animator;
    public Transform transformShip;
    public ParticleSystem colorUpgade;
    private float offsetX;
    private GameObject gShieldTimeCoundDown;
    public int numShieldTimeCountDown;
    private Animator animShieldTimeCoundDown;
    private GameObject gShieldUnTime;
    private int numShieldUnTime;
    private Animator animShieldUnTime;
    public bool isShieldUnTime;
    public bool isShieldTimeCoundDown;
    public bool isShieldImortal;
    public bool isShieldWhenRivive;
    public AnimationShipController animationShipController;
    public void SetAnimation(Vector3 currentPos, Vector3 target)
    {
        // A target within 0.4 units either way counts as lined up. For example, from x 1.0 a
        // target at 1.3 gives 0.3 and plays Attack, while a target at 2.0 plays SkewRight.
        offsetX = target.x - currentPos.x;
        if (Mathf.Abs(offsetX) < 0.4f)
        {
            animationShipController.Attack();
        }
        else if (currentPos.x < target.x)
        {
            animationShipController.SkewRight();
        }
        else
        {
            animationShipController.SkewLeft();
        }
    }

    public void SetAnimationStartShoot()
    {
        animationShipController.EndStart();
    }

    private void RestAnimation()
    {
        animator.SetBool(Helper.ANI_ATTACK, false);
        animator.SetBool(Helper.ANI_SKEW_LEFT, false);
        animator.SetBool(Helper.ANI_SKEW_RIGHT, false);
    }

    public void SetColorUpgrade(bool isActive,int level)
    {
        if(!isActive)
        {
            colorUpgade.gameObject.SetActive(false);
            return;
        }
        // When active, only the start colour is set from the upgrade colour for this level; the
        // object's active state is not changed here.
        ParticleSystem.MainModule main = colorUpgade.main;
        main.startColor = Helper.ToColor(GameManager.Instance.GetColorUpgrade(level));
    }

    public void AddShieldTimeCoundDown(int count)
    {
        if (gShieldTimeCoundDown == null)
        {
            // A call with a negative count also creates the effect when none exists yet.
            gShieldTimeCoundDown = Instantiate(Resources.Load<GameObject>("Prefabs/FX/ShieldTimeCountDown"), transformShip);
            gShieldTimeCoundDown.transform.localPosition = Vector3.zero;
            animShieldTimeCoundDown = gShieldTimeCoundDown.GetComponent<Animator>();
        }
        // Count may be negative, and the counter never stays below zero: 2 + (-5) gives 0 and
        // hides the effect.
        numShieldTimeCountDown += count;
        if (numShieldTimeCountDown > 0)
        {
            // The flag makes the show and Isidle steps run only when the count goes from zero to
            // positive.
            if (!isShieldTimeCoundDown)
            {
                gShieldTimeCoundDown.SetActive(true);
                isShieldTimeCoundDown = true;
                animShieldTimeCoundDown.SetBool("Isidle", true);
            }
        }
        else
        {
            numShieldTimeCountDown = 0;
            if (isShieldTimeCoundDown)
            {
                isShieldTimeCoundDown = false;
                gShieldTimeCoundDown.SetActive(false);
            }
        }
        GameController.Instance.uiController.topUIPanel.SetUIShield(numShieldTimeCountDown + numShieldUnTime);
    }
    public void AddShieldUnTime(int count)
    {
        if (gShieldUnTime == null)
        {
            gShieldUnTime = Instantiate(Resources.Load<GameObject>("Prefabs/FX/Shield"), transformShip);
            gShieldUnTime.transform.localPosition = Vector3.zero;
            animShieldUnTime = gShieldUnTime.GetComponent<Animator>();
        }
        numShieldUnTime += count;
        if (numShieldUnTime > 0)
        {
            if (!isShieldUnTime)
            {
                gShieldUnTime.SetActive(true);
                animShieldUnTime.SetBool("Isidle", true);
                isShieldUnTime = true;
            }
        }
        else
        {
            numShieldUnTime = 0;
            if (isShieldUnTime)
            {
                gShieldUnTime.SetActive(false);
                isShieldUnTime = false;
                // Only the untimed stack turns off the gDefence indicator when it runs out.
                GameController.Instance.uiController.topUIPanel.gDefence.SetActive(false);
            }
        }
        GameController.Instance.uiController.topUIPanel.SetUIShield(numShieldTimeCountDown + numShieldUnTime);
    }

    public void SubShield(int count)
    {
        if (numShieldTimeCountDown < count)
        {
            // timedBefore is kept because the next call sets numShieldTimeCountDown to 0. With
            // timed 2, untimed 5 and count 4, timed drops by 2 and untimed gets -4 + 2, leaving 3.
            int timedBefore = numShieldTimeCountDown;
            if (numShieldTimeCountDown > 0)
            {
                AddShieldTimeCoundDown(-numShieldTimeCountDown);
            }
            AddShieldUnTime(-count + timedBefore);
        }
        else
            AddShieldTimeCoundDown(-count);
    }

    public void SetShieldWhenRivive(bool isActive)
    {
        // This only stores the flag; ActiveShieldRivive shows or hides the revive shield
        // separately.
        isShieldWhenRivive = isActive;
    }
    public bool GetShieldWhenRivive()
    {
        return isShieldWhenRivive;
    }
    public void ActiveShieldRivive(bool isActive)
    {
        shieldRivive.SetActive(isActive);
    }
}

public class SkillPassivePH90 : MonoBehaviour
{
    public float dame;
    public void ActiveSkill(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

}
