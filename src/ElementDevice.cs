using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class ElementDevice : MonoBehaviour
{
    protected TypeRare            typeRare;
    [SerializeField] protected List<GameObject>     listObjStar;
    [SerializeField] private Animator[]     listAnimatorStar;
    
    // ui
    [SerializeField] protected Text         txtLevel;
    [SerializeField] protected Image        icon;
    [SerializeField] protected GameObject   objSelect;
    [SerializeField] protected GameObject   objTick;
    [SerializeField] public Button         btnSelect;

    // coupon
    [SerializeField] private GameObject     objInfo;
    [SerializeField] private GameObject     objNew;

    // info device
    private int         id;
    private int         star;
    private int         level;
    private int         rare;

    [SerializeField] protected GameObject   objCouponDevice;
    [SerializeField] protected Text         txtCouponOwned;
    [SerializeField] protected Text         txtCouponMax;
    [SerializeField] protected Image        imgBoxLevel;

    /// <summary>
    /// Caches one Animator per star; listObjStar needs at least 5 entries, each carrying an
    /// Animator.
    /// </summary>
    void Awake()
    {
        this.listAnimatorStar = new Animator[5];
        for(int i = 0; i < 5; i++) {
            this.listAnimatorStar[i] = this.listObjStar[i].GetComponent<Animator>();
        }
    }

    /// <summary>
    /// A null info marks an empty cell: id, star and level become -1, but rare keeps its old value.
    /// </summary>
    public virtual void SetInfo(BaseInfoDevice info, bool isDisplayInfo = true)
    {
        // xet id cho element (dung trong tu trang bi)
        if(info != null) {
            this.id = info.id;
            this.star = info.star;
            this.level = info.level;
            this.rare = info.rare;
        } else {
            this.id = -1;
            this.star = -1;
            this.level = -1;
        }

        // neu hiển thị new và num hay là không (dựa vào độ hiếm)
        if(this.objInfo != null) {
            this.objInfo.SetActive(isDisplayInfo);
        }

        // show trang bi hay chua mua
        if(isDisplayInfo == false || info == null) {
            return;
        }
        this.txtLevel.text       = info.level.ToString();
        this.typeRare            = (TypeRare) info.rare;

        // an tat cac sao di
        for(int k = 0; k < this.listObjStar.Count; ++k) {
            this.listObjStar[k].SetActive(false);
        }

        // set star
        for(int i = 0; i < info.star; ++i) {
            this.listObjStar[i].SetActive(true);
        }

        // set info coupon
        if(info.isCoupon == true) {
            if(this.objCouponDevice != null) {
                this.objCouponDevice.SetActive(true);
                this.imgBoxLevel.gameObject.SetActive(false);
                this.txtCouponOwned.text = info.countCouponOwned.ToString();
            }
        } else {
            if(this.objCouponDevice != null) {
                this.objCouponDevice.SetActive(false);
                this.imgBoxLevel.gameObject.SetActive(true);
            }
        }
        // set khung hình, số lượng cho device
        this.imgBoxLevel.sprite  = Singleton<GameManager>.Instance.dataSetDevice.listSprBoxLvlRara[info.rare];
        if(this.objNew != null) {
            this.objNew.SetActive(info.isNew);
        }
        // set new hoặc không và hiển thị số lượng sau khi mua lần đầu
        if(this.objNew != null) {
            if(info.isNew == true) {
                info.SetNewDevice(false);
            }
        }
    }

    /// <summary>
    /// Stores values only and touches no UI; subclasses add the fragment maximum text.
    /// </summary>
    public virtual void SetInfoFragDevice(BaseInfoDevice info)
    {
        this.id         = info.id;
        this.star       = info.star;
        this.level      = info.level;
        this.rare       = info.rare;
    }

    // hiển thị thông tin trên tủ trang bị dung hợp
    public virtual void SetInfoDisplayDeviceMerge(BaseInfoDevice info, bool isDifferentId)
    {
        this.txtLevel.text        = info.level.ToString();
        this.typeRare             = (TypeRare) info.rare;
        // an tất cả sao đi
        for(int i = 0; i < this.listObjStar.Count; ++i) {
            this.listObjStar[i].SetActive(false);
        }
        // set cho sao
        for(int i = 0; i < info.star; ++i) {
            this.listObjStar[i].SetActive(true);
        }
        // set rare
        this.imgBoxLevel.sprite  = Singleton<GameManager>.Instance.dataSetDevice.listSprBoxLvlRara[info.rare];
    }

    /// <summary>
    /// Greys out a cell that cannot be picked for merging: false disables the button, plays the
    /// star animation and swaps to a plain level frame.
    /// </summary>
    public virtual void SetInfoClickSelectCombine(bool isCombine)
    {
        // e is 0 when merging and 1 otherwise, although only the non-merge branch reads it, so
        // listSpriteCellLevel[1] is always the one used.
        int e = isCombine ? 0 : 1;
        this.btnSelect.interactable = isCombine;
        for(int i = 0; i < this.listObjStar.Count; ++i) {
            if(this.listObjStar[i].activeSelf == true)
            {
                // Only lit stars animate, and they animate with the opposite of isCombine.
                this.listAnimatorStar[i].SetBool("isEnable", !isCombine);
            }
        }
        if(isCombine == true) {
            // Restores the rarity frame from the stored rare, so SetInfo or SetInfoFragDevice has
            // to run first.
            this.imgBoxLevel.sprite = Singleton<GameManager>.Instance.dataSetDevice.listSprBoxLvlRara[this.rare];
        } else {
            this.imgBoxLevel.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteCellLevel[e];
        }
    }

    // event khi nhấn vào bộ trang bị
    public void OnSelect(bool isSelect)
    {
        // Toggles only on change, so repeated calls do no redundant SetActive.
        if(this.objSelect.activeSelf != isSelect) {
            this.objSelect.SetActive(isSelect);
        };
    }

    // khi mua bộ trang bị
    public void OnEquip(bool isEquip)
    {
        this.objTick.SetActive(isEquip);
    }

    // get star
    public int GetNumberStar()
    {
        return this.star;
    }

    // get Id
    public int GetId()
    {
        return this.id;
    }

    // get rare
    public int GetRare()
    {
        return this.rare;
    }

    // get level
    public int GetLevel()
    {
        return this.level;
    }

    /// <summary>
    /// The base class reports 0, and subclasses return their stored type.
    /// </summary>
    public virtual int GetIdTypeDevice()
    {
        return 0;
    }
}
