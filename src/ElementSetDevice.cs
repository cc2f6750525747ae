using System;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

// ở Element.. đang nói về 3 bộ trang bị chứ k phải 1 bộ có 3 trang bị
public class ElementSetDevice : MonoBehaviour
{
    public TypeSetDevices type;
    [SerializeField] private Image imgIconGun;
    [SerializeField] private Image imgIconWing;
    [SerializeField] private Image imgIconArmor;
    
    // total info
    [SerializeField] private GameObject objDisableInfo;
    [SerializeField] private GameObject objEnableInfo;
    [SerializeField] private Text txtTitle;
    [SerializeField] private Text txtTitleDisable;
    [SerializeField] private Text txtAtk;
    [SerializeField] private Text txtAtkDisable;
    [SerializeField] private Text txtHp;
    [SerializeField] private Text txtHpDisable;
    [SerializeField] private Button btnDetail;
    // dung để lưu trong tủ trang bị check xem dựa vào set nào mới lưu vào [0, 1, 2] sẽ biết index là I, W hoặc A
    public int[]    listNumberDeviceInSet;
    // dung để tính toan
    private int             totalDevices;

    void Awake()
    {
        // Created in Awake, so SetInfo before Awake would hit a null array.
        this.listNumberDeviceInSet = new int[3];
        if(this.btnDetail != null) {
            this.btnDetail.onClick.AddListener(this.OnClickBtnDetail);
        }
    }

    public void SetInfo(BaseInfoDevice[] listInfo)
    {
        // check xem nếu với bộ trang bị này và vũ khí m có mặc cái nào k thì k thì hiển thị k sáng lên
        for(int i = 0; i < this.listNumberDeviceInSet.Length; i++) {
            this.listNumberDeviceInSet[i] = 0;
        }
        for(int i = 0; i < listInfo.Length; i++) {
            // The equipped list is read in groups of 3 as gun, wing, armour; for example item 4 is
            // a wing.
            int index = i % 3;
            if(listInfo[i] == null) {
                continue;
            }
            // The item id is compared with the set type, so an item belongs to the set whose index
            // equals its id.
            if(listInfo[i].id != (int) this.type) {
                continue;
            }
            // Flags are set to 1, not added, so duplicates in one slot still count once.
            this.listNumberDeviceInSet[index] = 1;
        }

        // set icon giáp + cánh
        this.SetIcon(this.listNumberDeviceInSet);

        // info Attribute của 3 món giáp + cánh + vũ khí có set giống nhau
        this.SetInfoAttribute(this.listNumberDeviceInSet);
    }

    // 1 trên 3 món trang bị
    public void SetIcon(int[] _listNumberDeviceInSet)
    {
        // user dang su dung bo trang bi nao -> cho hien thi sang
        for(int i = 0; i < _listNumberDeviceInSet.Length; i++) {
            // Each slot gets the lit or grey sprite, and every sprite list is indexed by the set
            // type.
            if(_listNumberDeviceInSet[i] == 1) {
                // enable
                switch((CatalogDevices) i) {
                    case CatalogDevices.Gun:
                        this.imgIconGun.sprite  = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceGunEnable[(int) this.type];
                    break;

                    case CatalogDevices.Wing:
                        this.imgIconWing.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceWingEnable[(int) this.type];
                    break;

                    case CatalogDevices.Armor:
                        this.imgIconArmor.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceArmorEnable[(int) this.type];
                    break;
                }
            } else {
                // disable
                switch((CatalogDevices) i) {
                    case CatalogDevices.Gun:
                        this.imgIconGun.sprite      = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceGunDisable[(int) this.type];
                    break;

                    case CatalogDevices.Wing:
                        this.imgIconWing.sprite     = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceWingDisable[(int) this.type];
                    break;

                    case CatalogDevices.Armor:
                        this.imgIconArmor.sprite    = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceArmorDisable[(int) this.type];
                    break;
                }
            }
        }
    }

    // đếm số lượng trang bị trong bộ set đó
    public void SetInfoAttribute(int[] _listNumberDeviceInSet)
    {
        this.totalDevices = 0;
        string name = Singleton<GameManager>.Instance.dataSetDevice.listDataSet[(int) this.type].name;
        for(int i = 0; i < _listNumberDeviceInSet.Length; i++) {
            this.totalDevices += _listNumberDeviceInSet[i];
        }
        // The bonus only lights up with all 3 pieces; for example 2 owned shows 2/3 in the dim
        // panel.
        if(this.totalDevices == 3) {
            // bật ảnh và set lên tủ trang bị
            this.objDisableInfo.SetActive(false);
            this.objEnableInfo.SetActive(true);
            this.txtAtk.text        = string.Format("+{0}", Singleton<GameManager>.Instance.dataSetDevice.listDataSet[(int) this.type].atk);
            this.txtHp.text         = string.Format("+{0}", Singleton<GameManager>.Instance.dataSetDevice.listDataSet[(int) this.type].hp);
            this.txtTitleDisable.text = string.Empty;
            this.txtTitle.text        = Localization.Get(name) + " " + string.Format("<color=#F9C700FF>{0}/{1}</color>", this.totalDevices, 3);
        } else {
            // tắt ảnh và set cho tủ trang bị
            this.objDisableInfo.SetActive(true);
            this.objEnableInfo.SetActive(false);
            this.txtAtkDisable.text        = string.Format("+{0}", Singleton<GameManager>.Instance.dataSetDevice.listDataSet[(int) this.type].atk);
            this.txtHpDisable.text         = string.Format("+{0}", Singleton<GameManager>.Instance.dataSetDevice.listDataSet[(int) this.type].hp);
            // With none owned, the title goes in the disabled text and the lit title is cleared;
            // with 1 or 2 owned it is the other way round.
            if(this.totalDevices == 0) {
                this.txtTitle.text          = string.Empty;
                this.txtTitleDisable.text   = Localization.Get(name) + " " + string.Format("<color=#F9C700FF>{0}/{1}</color>", this.totalDevices, 3);
            } else {
                this.txtTitle.text          = Localization.Get(name) + " " + string.Format("<color=#F9C700FF>{0}/{1}</color>", this.totalDevices, 3);
                this.txtTitleDisable.text   = string.Empty;
            }
        }
    }

    // khi set thằng đó vào thì được bao nhiêu atk
    public int AtkSetBonus()
    {
        // Returns the set's listed bonus whether or not the set is complete;
        // IsEnounghDevicesEquipped answers that.
        return Singleton<GameManager>.Instance.dataSetDevice.listDataSet[(int) this.type].atk;
    }

    // khi set thằng đó vào thì được bao nhiêu máu
    public int HpSetBouns()
    {
        return Singleton<GameManager>.Instance.dataSetDevice.listDataSet[(int) this.type].hp;
    }

    // kiểm tra xem đã trang bị đủ 3 món của bộ chưa
    public bool IsEnounghDevicesEquipped()
    {
        // Reads the count from the last SetInfoAttribute call, and is false before one has run.
        if(this.totalDevices == 3) {
            return true;
        }
        return false;
    }

    // bam detail t muon hien thi thong tin tren set ci
    private void OnClickBtnDetail()
    {
        // hien thi bo trang bi t muon tinh toán duoc bonus cua thang nay
        Singleton<UIMainMenuController>.Instance.uiDevices.ShowCanvasSetDetail(true, this);
    }

    // truyền bộ device
    public void SetTypeSet(int _type)
    {
        // Changes only the type; icons and texts stay stale until SetInfo runs again.
        this.type = (TypeSetDevices) _type;
    }
}
