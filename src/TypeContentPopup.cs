/// <summary>
/// Popup content kinds, with None pinned at -1 so that Exit starts the implicit count at 0.
/// </summary>
public enum TypeContentPopup
{
    /// <summary>
    /// The explicit -1 keeps None apart from every real popup, and each later member counts up by
    /// one from it.
    /// </summary>
    None                                = -1,
    Exit                                ,
    PuchaseSuccess                       ,
    Network                               ,
    ThankRate   ,
    CommingSoon ,
    SyncSuccess ,
    ShareFaild  ,
    Sync        ,
    GiftCode_Empty ,
    GiftCode_NotFound ,
    GiftCode_existing ,
    GiftCode_FailVersion ,
    UnlockZone          ,
    SavePointEndless    , 
    UnlockEndless       ,
    NotiUnlockEndless   ,
    UnlockBossMode      ,
    ConditionUnlockBossMode    ,
    ConditionUnlockLevelBoss    ,
    ConditionUnlockZone   ,
    ConditionUnlockPVP  ,
    Giftcode_Expired    , 
    Unlock_ModeEasy     , 
    Unlock_ModeNormal   , 
    NotEnuoghtMaterrial ,
    NotiUnlockPVP       ,
    Save                ,
    Save_Success        ,
    /// <summary>
    /// PuchaseFailed is 28, and a member appended after it would take 29; inserting one mid-list
    /// shifts every later value.
    /// </summary>
    PuchaseFailed       ,
}
