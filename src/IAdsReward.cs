/// <summary>
/// Rewarded-ad contract whose Show reports its outcome through a ShowResult callback and which also
/// receives pause changes.
/// </summary>
public interface IAdsReward
{
    void Init(string APP_ID, System.Action OnAdsReady);
    void Request();
    bool IsReady();
    void Show(System.Action OnAdsOpen, System.Action<ShowResult> OnRewarded);
    void ApplicationPause(bool isPaused);
}
