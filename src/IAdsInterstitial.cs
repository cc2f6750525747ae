/// <summary>
/// Members for initialising, requesting, checking readiness of and showing an interstitial ad.
/// </summary>
public interface IAdsInterstitial
{
    void Init();
    void Request();
    bool IsReady();
    void Show();
}
