/// <summary>
/// End-game video reward settings carried in ServerConfig. Newtonsoft keeps the initializer value
/// of any field missing from the JSON. By default pGear, pNut and pGas sum to 100, and the existing
/// comments mark tAppear and tLife as seconds.
/// </summary>
public class VideoRewardEndGameConfig
{
    public int lvlUnlock;
    public float percentEnemyDownToShowPopup;
    public float tAppear = 120; //s
    public float tLife = 15; //s
    public float pDia = 100f;
    public int maxDiaReward = 5;
    public float pGear = 34f;
    public float pNut = 34f;
    public float pGas = 32f;
    public int coRePlay = 2;

    public VideoRewardEndGameConfig()
    {
    }
}
