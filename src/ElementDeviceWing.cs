/*
 * Wing version of the device cell. After the shared base setup it chooses the wing icon from the
 * device id. It shows an enabled or greyed icon depending on whether combining is allowed, and
 * replaces the coupon counts with data from the profile and the device table.
 */
using SkyForce;

public class ElementDeviceWing : ElementDevice
{
    public TypeWingDevices type;
    
    public override void SetInfo(BaseInfoDevice info, bool isDisplayInfo = true)
    {
        base.SetInfo(info, isDisplayInfo);
        // set thông tin ảnh (user có trang bị, không có trang bị)
        if(isDisplayInfo == false) {
            // The hidden placeholder uses index 1 of the hide list, and type keeps its prior
            // value.
            this.icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceHide[1];
            return;
        }
        this.type         = (TypeWingDevices) info.id;
        this.icon.sprite  = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceWingEnable[(int) info.id];
        // The base wrote countCouponOwned first; this later write puts the profile's fragment
        // count in its place. The max label reads e.g. "/60" for a maxCoupon of 60.
        if(info.isCoupon == true) {
            if(this.objCouponDevice != null) {
                this.txtCouponOwned.text = Singleton<GameManager>.Instance.profileUser.profileDevice.GetFragmentDevice(CatalogDevices.Wing, info.id).ToString();
                this.txtCouponMax.text = "/" + Singleton<GameManager>.Instance.dataDevices[(int) CatalogDevices.Wing].listInfoDevices[info.id].maxCoupon;
            }
        }
    }

    public override void SetInfoFragDevice(BaseInfoDevice info)
    {
        base.SetInfoFragDevice(info);
        // Requires txtCouponMax to be assigned, since it is not null-checked here.
        this.txtCouponMax.text = "/" + Singleton<GameManager>.Instance.dataDevices[(int) CatalogDevices.Wing].listInfoDevices[info.id].maxCoupon;
    }

    public override void SetInfoClickSelectCombine(bool isCombine)
    {
        base.SetInfoClickSelectCombine(isCombine);
        if(isCombine == true) {
            // The stored type from the last displayed SetInfo selects the sprite, so call that
            // first.
            this.icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceWingEnable[(int) this.type];
        } else {
            this.icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceWingDisable[(int) this.type];
        }
    }

    public override int GetIdTypeDevice()
    {
        return (int) this.type;
    }
}
