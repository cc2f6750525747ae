/// <summary>
/// Holds lucky wheel tuning inside ServerConfig. The constructor sets ten count, cost and timing
/// fields from its ten arguments. It leaves the twelve percent fields at their initializers for
/// callers to overwrite. The initializer percents total 100 (1 + 15 + 10 + 7 + 1 + 17 + 1 + 16 + 1
/// + 13 + 15 + 3). The cost1TurnDiamond argument fills cost1TDi, and every other argument shares
/// its field's name.
/// </summary>
public class LuckyWheelConfig
{
	public int nMaxSCoin = 150;
	public int nMaxSDiamod = 100;
	public int costSCoin = 2000;
	public int cost1TDi = 10;
	public int nTurnSCoin = 1;
	public int costSDiamod = 90;
	public int nTurnSDiamod = 10;
	public int nTurnSVideo = 1;
	public int sEachSVideo = 300;
	public int sEachSFree = 21600;

	public float percentHankT2 = 1;
	public float percentNut = 15f;
	public float percentGear = 10f;
	public float percentCoin = 7;
	public float percentSMedal = 1;
	public float percentShield = 17f;
	public float percentSCoin = 1;
	public float percentBomb = 16;
	public float percentSDiamod = 1;
	public float percentMedal = 13;
	public float percentGas = 15f;
	public float percentDiamod = 3;

	public LuckyWheelConfig(int nMaxSCoin, int nMaxSDiamod, int costSCoin, int cost1TurnDiamond, int nTurnSCoin, int costSDiamod, int nTurnSDiamod, int nTurnSVideo, int sEachSVideo,
		int sEachSFree)
	{
		this.nMaxSCoin = nMaxSCoin;
		this.nMaxSDiamod = nMaxSDiamod;
		this.costSCoin = costSCoin;
		this.cost1TDi = cost1TurnDiamond;
		this.nTurnSCoin = nTurnSCoin;
		this.costSDiamod = costSDiamod;
		this.nTurnSDiamod = nTurnSDiamod;
		this.nTurnSVideo = nTurnSVideo;
		this.sEachSVideo = sEachSVideo;
		this.sEachSFree = sEachSFree;
	}
}
