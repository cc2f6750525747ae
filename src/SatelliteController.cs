/*
 * Base for satellites that orbit the player ship. InitInfor reads the selected satellite's id,
 * level and skill level and the ship stat bonuses for that level, and binds the shared skill icon;
 * subclasses use id and levlSkill to look up skill values and override Shoot and Update.
 */
using UnityEngine;
using UnityEngine.UI;
public class SatelliteController : BaseShip
{
    protected ShipController shipController;
    protected int id;
    protected int levlSkill;

    public Image imgShield {get; set;}
    public float timeCountdown { get; set; }
    public int atkUpForShip { get; set; } // lv1 -> 5 o json tính sẵn cho OP
    public int hpUpForShip { get; set; } // lv1 -> 5 o json tính sẵn cho OP

    public virtual void Update()
    {
         Move(Vector3.zero);
    }

    public override void SoundShoot()
    {
    }
    public override void InitInfor()
    {
        base.InitInfor();

        id = GameManager.Instance.profileUser.GetCurrentSatelliteSelect();
        CurrentLevel = PlayerDataManager.Instance.GetCurrentLevelSatellite(id);
        levlSkill = PlayerDataManager.Instance.GetCurrentLevelSkillSatellite(id);
        // At level 0 the bonuses are not set here and keep their current values.
        if(CurrentLevel > 0){
            atkUpForShip = GameManager.Instance.satelliteData.listDataSatellite[id].atksUpForShip[CurrentLevel - 1];
            hpUpForShip = GameManager.Instance.satelliteData.listDataSatellite[id].hpsUpForShip[CurrentLevel - 1];
        }

        // The same top panel icon is filled by each subclass's countdown.
        imgShield = GameController.Instance.uiController.topUIPanel.imgIconSkillSatellite;
    }

    public void InitSatellite(ShipController _shipController)
    {
        InitInfor();
        shipController = _shipController;
    }

    public override void ActiveFxShoot(bool isActive)
    {
    }
    public override void Move(Vector3 direction)
    {
        // Circles the ship around the z axis at rotateSpeed degrees per second.
        transform.RotateAround(GameController.Instance.shipController.shipData.transformShip.position, Vector3.forward, Time.deltaTime * GameManager.Instance.dataPlayer.rotateSpeed); 
    }

    public override void Shoot(){}
}
