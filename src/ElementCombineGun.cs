using SkyForce;

public class ElementCombineGun : ElementDevice
{
    /// <summary>
    /// The gun type is stored from the item id, so the id doubles as an index into the gun sprite
    /// lists.
    /// </summary>
    private TypeGunDevices  type;

    // Thiết lập ảnh cho tủ trang bị thường, khi tủ trang bị nâng cấp (nếu class nào cũng sử dụng chung method này)
    public override void SetInfo(BaseInfoDevice info, bool isDisplayInfo = true)
    {
        base.SetInfo(info, isDisplayInfo);
        // set thông tin ảnh (user có trang bị, không có trang bị)
        if(isDisplayInfo == false) {
            // A hidden cell shows the shared add sprite; returning here skips the id-based sprite
            // lookup, which a null info would break.
            this.icon.sprite  = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.sprAdd;
            return;
        }
        // Set only after the hidden case returns, so an empty cell keeps the previous type.
        this.type = (TypeGunDevices) info.id;
        this.icon.sprite  = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceGunEnable[(int) info.id];
    }
    
    // Thiết lập ảnh cho tủ trang bị dung hợp ( 1 ảnh có hay không )
    public override void SetInfoDisplayDeviceMerge(BaseInfoDevice info, bool isDifferentId)
    {
        base.SetInfoDisplayDeviceMerge(info, isDifferentId);
        this.type = (TypeGunDevices) info.id;
        // set thông tin ảnh (user có trang bị, không có trang bị)
        if(isDifferentId == false) {
            // Same id shows the item's own sprite; a different id shows the random-merge sprite
            // picked by rarity, so rare must index listSprRandomCombine.
            this.icon.sprite  = Singleton<UIMainMenuController>.Instance.dataLobby.dataUIDevice.listSpriteDeviceGunEnable[(int) info.id];
        } else {
            this.icon.sprite = Singleton<UIMainMenuController>.Instance.dataLobby.dataCombine.listSprRandomCombine[(int) info.rare];
        }
    }
}
