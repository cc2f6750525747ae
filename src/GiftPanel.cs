/*
 * Shows a list of rewards as icon-and-count slots and credits each shown reward to the player's
 * profile in the same pass. ShowGift hides the slots left from the previous call, then fills or
 * creates one slot per gift whose type the lobby gift database knows, and passes each such gift to
 * SaveGift. SaveGift maps the gift type to a single profile add call. An optional link given to
 * ShowGift is kept in a field and opened by Close once the main menu has closed the panel. Slot
 * objects are created lazily and reused across calls rather than destroyed.
 */
using System.Collections.Generic;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public class GiftPanel : UICanvas
{
    [SerializeField]
    private Transform transContent;

    [SerializeField]
    private UIGift prefabGift;

    [SerializeField]
    private Button btnClose;

    /// <summary>
    /// Pool of slot instances, created on the first ShowGift call and only ever grown; slots are
    /// hidden, never destroyed.
    /// </summary>
    private List<UIGift> listGift;

    /// <summary>
    /// Number of slots in listGift. It is incremented alongside every Add, so it matches
    /// listGift.Count and bounds both HideAllGift and the reuse check in ShowGift.
    /// </summary>
    private int numGift;

    [SerializeField]
    private Text txtContent;

    /// <summary>
    /// Link to open on close. ShowGift overwrites it on every call, so passing null clears a link
    /// left from an earlier show.
    /// </summary>
    private string url = string.Empty;

    // Use this for initialization
    private void Start()
    {
        // Start runs once per component, so Close is registered only once even if the panel is
        // shown many times.
        btnClose.onClick.AddListener(Close);
    }

    public override void Show(bool _isShown, bool isShowAnimation = false)
    {
        // Forwards to UICanvas unchanged; all show behaviour comes from the base class.
        base.Show(_isShown, isShowAnimation);
    }

    //hide all gift
    public void HideAllGift()
    {
        // Loops to numGift rather than listGift.Count. Before the first ShowGift both are zero, so
        // the still-null list is never touched.
        for (var i = 0; i < numGift; i++)
        {
            // Only deactivates the slot; the object stays in the pool for reuse.
            listGift[i].gameObject.SetActive(false);
        }
    }

    //show gift
    public void ShowGift(List<GiftItemData> listDataGift, string content = null, string url = null)
    {
        // Reading Count first means a null list throws here, before any text or slot changes.
        // Every gift shown is also credited through SaveGift, so calling this twice with the same
        // list credits the rewards twice.
        var numData = listDataGift.Count;
        // Null and empty content both blank the label, so no text from an earlier show can remain.
        if (string.IsNullOrEmpty(content))
            txtContent.text = string.Empty;
        else
            txtContent.text = content;
        // The pool is built on first use here, not in Start.
        if (listGift == null)
        {
            listGift = new List<UIGift>();
        }
        // Hiding first ensures that when this list is shorter than the last one, the extra slots
        // stay off: five earlier slots followed by two gifts leave slots 2 to 4 hidden.
        HideAllGift();
        UIGift uiGift;
        for (var i = 0; i < numData; i++)
        {
            // A gift whose type is missing from the lobby gift database is skipped entirely: no
            // slot is shown and SaveGift is not called, so it is neither displayed nor credited.
            if (UIMainMenuController.Instance.dataLobby.giftDatabase.giftList.ContainsKey(listDataGift[i].giftType))
            {
                // The slot index is the gift's position in the input, so a skipped gift leaves its
                // slot hidden rather than compacting the list.
                if (numGift > i)
                {
                    // Reuse a slot that already exists in the pool.
                    uiGift = listGift[i];
                }
                else
                {
                    // Grow the pool by one instance under transContent; numGift is bumped with it
                    // so the count stays equal to the list length.
                    uiGift = Instantiate(prefabGift, transContent);
                    listGift.Add(uiGift);
                    ++numGift;
                }
                // The icon comes from this gift type's database entry, which the ContainsKey check
                // above guarantees exists.
                uiGift.imgIcon.sprite = UIMainMenuController.Instance.dataLobby.giftDatabase.giftList[listDataGift[i].giftType].getGiftSprite;
                // The count is shown with an X prefix, so a Value of 50 displays as X50.
                uiGift.txtQuantity.text = string.Format("X{0}", listDataGift[i].Value);
                uiGift.gameObject.SetActive(true);
                // Gifts are credited one at a time inside the display loop, so if an exception
                // occurs partway through, the gifts already processed stay granted.
                SaveGift(listDataGift[i]);
            }
        }

        // Stored after the loop so Close can open it; the parameter shadows the field, hence
        // this.url.
        this.url = url;
    }

    public void SaveGift(GiftItemData gift)
    {
        // Each case maps one gift type to one profile call. Stackable resources and fragments pass
        // gift.Value as the amount, while whole ships, AE, SE and satellites ignore Value and add
        // a single item. A type with no case matches no branch and grants nothing, since there is
        // no default.
        switch (gift.giftType)
        {
            case GiftCodeType.BOMB:
                GameManager.Instance.profileUser.AddBomb(gift.Value);
                break;
            case GiftCodeType.COIN:
                // Coin and diamond are the only cases that pass a source label, here "GiftCode",
                // along with the amount.
                GameManager.Instance.profileUser.AddCoin(gift.Value, "GiftCode");
                break;
            case GiftCodeType.DIAMOND:
                GameManager.Instance.profileUser.AddDiamond(gift.Value, "GiftCode");
                break;
            case GiftCodeType.GAS:
                GameManager.Instance.profileUser.AddGas(gift.Value);
                break;
            case GiftCodeType.GEAR:
                GameManager.Instance.profileUser.AddMaterialGear(gift.Value);
                break;
            case GiftCodeType.NUT:
                GameManager.Instance.profileUser.AddNut(gift.Value);
                break;
            case GiftCodeType.DEFENCE:
                GameManager.Instance.profileUser.AddShield(gift.Value);
                break;
            case GiftCodeType.ENERGY:
                GameManager.Instance.profileUser.AddEnergy(gift.Value);
                break;

            case GiftCodeType.SHIP1:
                // Each ship case adds the aircraft itself with no count; gift.Value is not used.
                GameManager.Instance.profileUser.AddAircraft(TypeAircraft.LinnetAircraft);
                break;
            case GiftCodeType.SHIP2:
                GameManager.Instance.profileUser.AddAircraft(TypeAircraft.LarkAircraft);
                break;
            case GiftCodeType.SHIP3:
                GameManager.Instance.profileUser.AddAircraft(TypeAircraft.SwallowAircraft);
                break;
            case GiftCodeType.SHIP4:
                GameManager.Instance.profileUser.AddAircraft(TypeAircraft.EagleAircraft);
                break;

            case GiftCodeType.FRAG_SHIP1:
                // Fragment cases add gift.Value fragments of the named aircraft instead of the
                // aircraft itself.
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.LinnetAircraft, gift.Value);
                break;
            case GiftCodeType.FRAG_SHIP2:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.LarkAircraft, gift.Value);
                break;
            case GiftCodeType.FRAG_SHIP3:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.SwallowAircraft, gift.Value);
                break;
            case GiftCodeType.FRAG_SHIP4:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.EagleAircraft, gift.Value);
                break;
            case GiftCodeType.FRAG_SHIP5_PVP:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.PH90, gift.Value);
                break;
            case GiftCodeType.FRAG_SHIP6_HAWK:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.HawkT2, gift.Value);
                break;
            case GiftCodeType.FRAG_SHIP7_DARKBAT:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.DarkBatAircraft, gift.Value);
                break;
            case GiftCodeType.FRAG_SHIP8_TR15:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.Tr15, gift.Value);
                break;
            case GiftCodeType.FRAG_AE1:
                // The gift code numbering and the target type numbering differ: FRAG_AE1 and
                // FRAG_AE2 credit AE5 and AE6, and FRAG_SE1 and FRAG_SATELLITE_VT1 below credit
                // SE5 and VT5.
                GameManager.Instance.profileUser.AddFragmentAE(TypeAE.AE5, gift.Value);
                break;
            case GiftCodeType.FRAG_AE2:
                GameManager.Instance.profileUser.AddFragmentAE(TypeAE.AE6, gift.Value);
                break;
            case GiftCodeType.AE_BURST_GUN:
                GameManager.Instance.profileUser.AddAE(TypeAE.BurstGun);
                break;
            case GiftCodeType.AE_GRENNADE:
                GameManager.Instance.profileUser.AddAE(TypeAE.GrenadeLauncher);
                break;
            case GiftCodeType.AE_LASER_ROD:
                GameManager.Instance.profileUser.AddAE(TypeAE.LaserRod);
                break;
            case GiftCodeType.AE_SIX_GUN:
                GameManager.Instance.profileUser.AddAE(TypeAE.SixGun);
                break;
            case GiftCodeType.SE_BEE:
                GameManager.Instance.profileUser.AddSE(TypeSE.Bee);
                break;
            case GiftCodeType.SE_BUTTERFLY:
                GameManager.Instance.profileUser.AddSE(TypeSE.Butterfly);
                break;
            case GiftCodeType.SE_FLY:
                GameManager.Instance.profileUser.AddSE(TypeSE.Fly);
                break;
            case GiftCodeType.SE_MOSQUITO:
                GameManager.Instance.profileUser.AddSE(TypeSE.Mosquito);
                break;
            case GiftCodeType.FRAG_SE1:
                GameManager.Instance.profileUser.AddFragmentSE(TypeSE.SE5, gift.Value);
                break;
            case GiftCodeType.SATELLITE_BEETLE:
                GameManager.Instance.profileUser.AddSatellite(TypeSatellite.Beetle);
                break;
            case GiftCodeType.SATELLITE_FLASH_LIGHT:
                GameManager.Instance.profileUser.AddSatellite(TypeSatellite.Flashlight);
                break;
            case GiftCodeType.SATELLITE_ICE_SHIELD:
                GameManager.Instance.profileUser.AddSatellite(TypeSatellite.DoranShield);
                break;
            case GiftCodeType.SATELLITE_LASER_INGOT:
                GameManager.Instance.profileUser.AddSatellite(TypeSatellite.LaserIngot);
                break;
            case GiftCodeType.FRAG_SATELLITE_VT1:
                GameManager.Instance.profileUser.AddFragmentSatellte(TypeSatellite.VT5, gift.Value);
                break;
            case GiftCodeType.DEVICE_IRON_GUN:
                // Whole-device cases pass an integer second argument from 0 to 3 together with
                // gift.Value. The same integer is shared by the Gun, Armor and Wing cases of one
                // gift code family.
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Gun, 0, gift.Value);
                break;
            case GiftCodeType.DEVICE_IRON_ARMOR:
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Armor, 0, gift.Value);
                break;
            case GiftCodeType.DEVICE_IRON_WING:
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Wing, 0, gift.Value);
                break;
            case GiftCodeType.DEVICE_BRONZE_GUN:
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Gun, 1, gift.Value);
                break;
            case GiftCodeType.DEVICE_BRONZE_ARMOR:
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Armor, 1, gift.Value);
                break;
            case GiftCodeType.DEVICE_BRONZE_WING:
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Wing, 1, gift.Value);
                break;
            case GiftCodeType.DEVICE_SILVER_GUN:
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Gun, 2, gift.Value);
                break;
            case GiftCodeType.DEVICE_SILVER_ARMOR:
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Armor, 2, gift.Value);
                break;
            case GiftCodeType.DEVICE_SILVER_WING:
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Wing, 2, gift.Value);
                break;
            case GiftCodeType.DEVICE_STEEL1_GUN:
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Gun, 3, gift.Value);
                break;
            case GiftCodeType.DEVICE_STEEL1_ARMOR:
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Armor, 3, gift.Value);
                break;
            case GiftCodeType.DEVICE_STEEL1_WING:
                GameManager.Instance.profileUser.profileDevice.AddDevice(CatalogDevices.Wing, 3, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_IRON2_GUN:
                // Fragment-device cases call AddFragmentDevice with integers 4 to 8 instead, again
                // shared across Gun, Armor and Wing.
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, 4, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_IRON2_ARMOR:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, 4, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_IRON2_WING:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, 4, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_PLATIUM2_GUN:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, 5, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_PLATIUM2_ARMOR:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, 5, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_PLATIUM2_WING:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, 5, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_STEEL2_GUN:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, 6, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_STEEL2_ARMOR:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, 6, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_STEEL2_WING:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, 6, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_STEEL3_GUN:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, 7, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_STEEL3_ARMOR:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, 7, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_STEEL3_WING:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, 7, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_PLATIUM3_GUN:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Gun, 8, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_PLATIUM3_ARMOR:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Armor, 8, gift.Value);
                break;
            case GiftCodeType.FRAG_DEVICE_PLATIUM3_WING:
                GameManager.Instance.profileUser.profileDevice.AddFragmentDevice(CatalogDevices.Wing, 8, gift.Value);
                break;
            case GiftCodeType.PVP_MEDAL:
                GameManager.Instance.profileUser.AddPvpMedal(gift.Value);
                break;
        }
    }

    //close panel
    public void Close()
    {
        // The main menu controller closes the panel first, then any stored link is opened, and the
        // click sound plays last.
        UIMainMenuController.Instance.ClosePanelGift();
        // url stays set after being opened and is replaced only by the next ShowGift call.
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }
        SoundManager.Instance.PlayFxSound("button-click 1");
    }
}
