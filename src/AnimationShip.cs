/*
 * Runs a lobby ship's display: Animator states, Spine clips through ship.infoShip, upgrade-colour
 * particles and a timed shooting cycle. Once EndAniUpgrade sets isShot, Update alternates between
 * a 5-second phase that shoots every frame and a 10-second pause, clearing bullets when each
 * shooting phase ends. SetShipUpgrade reads the saved upgrade level for this aircraft type, treats
 * 0 as 1, looks up the matching AOE for the ship, and shows the coloured particle only above level
 * 1. SetAnimation clears isShot, which halts the cycle until EndAniUpgrade runs again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;
using SkyForce;
using Spine.Unity;
public class AnimationShip : MonoBehaviour
{
    [SerializeField]
    private TypeAircraft type;
    private Animator ani;
    public ShipLobby ship;
    bool isShot = false;
    private int currentAoe;
    private int currentLevl;
    [SerializeField]
    private ParticleSystem colorUpgade;
    private bool isActiveColor = false;
    private float timeHoldShot = 5f;
    private float timeHoldStop = 10f;
    private float tmpTimeShot = 0f;
    private bool isHoldShot = false;
    private void Awake()
    {
        ani = GetComponent<Animator>();
        isShot = false;
        // Ship info is initialised in Awake, before any Start-time call uses infoShip.
        ship.InitInfor();
    }

    private void OnEnable()
    {
        // Each re-enable restarts the cycle in the shooting phase with a fresh timer.
        isHoldShot = true;
        tmpTimeShot = 0f;
    }

    private void Start()
    {
        isHoldShot = true;
        tmpTimeShot = 0f;
    }
    public void SetAnimation(bool isStart=false)
    {
        if (isStart)
        {
            // Animator.Play is only called while the object is active in the hierarchy.
            if(ani.gameObject.activeInHierarchy)
            {
                ani.Play("Idle");
            }
            ship.infoShip.SetAnimShoot();
        }
        SetShipUpgrade();
        isShot = false;
        // Leftover bullets from an earlier cycle are cleared whenever the animation is reset.
        ship.RemoveBullet();
    }

    public void SetAniOnUpgrade(bool isShoot)
    {
        if (ani.gameObject.activeInHierarchy)
        {
            ani.Play("moveUpOnUpgrade");
        }
        ship.infoShip.SetAnimShoot();
        SetShipUpgrade();
    }

    public void EndAniUpgrade()
    {
        // This is the only shown place that turns the shooting cycle on.
        isShot = true;
    }

    public void SetAnimationPrapareShoot()
    {
       ship.infoShip.SetAnimationPrapareShoot();
    }

    public void ShowAnimationShip()
    {
        if (ship.infoShip != null)
        {
            ship.infoShip.SetAnimStart();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isShot)
        {
            // Example: in the shooting phase, once the timer passes 5 s it resets, the phase
            // switches to pause and bullets are removed. After 10 more seconds the phase switches
            // back to shooting.
            tmpTimeShot += Time.deltaTime;
            if (isHoldShot)
            {
                if (tmpTimeShot > timeHoldShot)
                {
                    tmpTimeShot = 0;
                    isHoldShot = false; 
                    ship.RemoveBullet();
                }
            }
            else
            {
                if(tmpTimeShot>timeHoldStop)
                {
                    tmpTimeShot = 0;
                    isHoldShot = true;
                }
            }
            // Checked after the phase switch, so no shot fires on the frame a shooting phase ends.
            if (isHoldShot)
            {
                ship.Shoot();
            }
        }
    }
    
    public void SetShipUpgrade()
    {
        currentLevl = Singleton<PlayerDataManager>.Instance.GetCurrentLevelShipUpgrade((byte)type);
        // A stored level of 0 or less becomes level 1, so GetAOE never indexes below 0 from here.
        currentLevl = currentLevl > 0 ? currentLevl : 1;
        currentAoe = GetAOE(currentLevl, (byte)type);
        ship.SetAoe(currentAoe);
        isActiveColor = currentLevl > 1 ? true : false;
        SetColorUpgade(isActiveColor, currentLevl);
    }
    public void UpSkillShip()
    {
        // Reapplies the cached AOE without reading the saved level again.
        ship.SetAoe(currentAoe);
    }
    public void SetColorUpgade(bool isActive,int level)
    {
        if(!isActive)
        {
            colorUpgade.gameObject.SetActive(false);
            return;
        }
        colorUpgade.gameObject.SetActive(true);
        var mainModule = colorUpgade.main;
        // The particle colour comes from the game manager's per-level colour, converted by
        // Helper.ToColor.
        mainModule.startColor = Helper.ToColor(Singleton<GameManager>.Instance.GetColorUpgrade(level));
    }

    /// <summary>
    /// The level is a 1-based index into the ship's aoe array, and any level past the end uses the
    /// last entry. Example: with length 5, level 3 reads aoe[2] and level 7 reads aoe[4]. The aoe
    /// array must not be empty.
    /// </summary>
    public int GetAOE(int _currentLvl, int _idship)
    {
        int statusLength = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].aoe.Length;
        int resultSpeed = 0;
        if (_currentLvl <= statusLength)
        {
            resultSpeed = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].aoe[_currentLvl - 1];
        }
        else
        {
            resultSpeed = Singleton<GameManager>.Instance.dataLevelPlayer.listPlayerData[_idship].aoe[statusLength - 1];
        }
        return resultSpeed;
    }
}
