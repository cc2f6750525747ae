/*
 * Describes one match slot. Setting photonPlayer copies the profile fields out of a PhotonPlayer's
 * CustomProperties, while PvP_PlayerManager keeps the match fields (pos, score, hp, state, order).
 * ReplacePhotonPlayer works the other way, writing the stored profile onto a new PhotonPlayer.
 */
using SkyForce;
using PlayFab;

public class PlayerInfo
{
    public string name;
    public int avatar;
    public PVPRank rank;
    public float winRate;
    public TypeAircraft shipType;
    public int shipLevel;
    public string countryCode;
    public string avatarUrl;
	public int tempScore; // khi ket thuc cho player thi copy score vao tempScore, score chi luu diem so khi ket thuc choi
	public static int FAIL_SCORE = -1;
	public int skin;
    private PhotonPlayer _photonPlayer;

    public PlayerInfo() { }

    public PhotonPlayer photonPlayer
    {
        get { return _photonPlayer; }
        // Setting null only clears the reference and keeps the earlier profile values. Each
        // missing property gets a default, and avatarUrl's default uses the avatar just read, such
        // as "avatar0". Present values are unboxed directly, so a value of another type throws
        // InvalidCastException.
        set
        {
            _photonPlayer = value;
            if (value == null) return;
            name = _photonPlayer.NickName;
            avatar = _photonPlayer.CustomProperties["avatar"] != null ? (int)_photonPlayer.CustomProperties["avatar"] : 0;
            avatarUrl = _photonPlayer.CustomProperties["avatarUrl"] != null ? (string)_photonPlayer.CustomProperties["avatarUrl"] : "avatar" + avatar;
            rank = _photonPlayer.CustomProperties["rank"] != null ? (PVPRank)_photonPlayer.CustomProperties["rank"] : PVPRank.Bronze_3;
            winRate = _photonPlayer.CustomProperties["winRate"] != null ? (float)_photonPlayer.CustomProperties["winRate"] : 0;
            shipType = _photonPlayer.CustomProperties["shipType"] != null ? (TypeAircraft)_photonPlayer.CustomProperties["shipType"] : TypeAircraft.LinnetAircraft;
            shipLevel = _photonPlayer.CustomProperties["shipLevel"] != null ? (int)_photonPlayer.CustomProperties["shipLevel"] : 0;
            countryCode = _photonPlayer.CustomProperties["countryCode"] != null ? (string)_photonPlayer.CustomProperties["countryCode"] : "unknown";
            skin = _photonPlayer.CustomProperties["skin"] != null ? (int)_photonPlayer.CustomProperties["skin"] : 0;
        }
    }

    /// <summary>
    /// Copies the profile onto newPhotonPlayer and points this slot at it without going through the
    /// setter, so nothing is read back. avatarUrl is not written to the new player.
    /// </summary>
    public void ReplacePhotonPlayer(PhotonPlayer newPhotonPlayer)
    {
        newPhotonPlayer.NickName = name;
        newPhotonPlayer.CustomProperties["avatar"] = avatar;
        newPhotonPlayer.CustomProperties["rank"] = rank;
        newPhotonPlayer.CustomProperties["winRate"] = winRate;
        newPhotonPlayer.CustomProperties["shipType"] = shipType;
        newPhotonPlayer.CustomProperties["shipLevel"] = shipLevel;
        newPhotonPlayer.CustomProperties["countryCode"] = countryCode;
        newPhotonPlayer.CustomProperties["skin"] = skin;

        _photonPlayer = newPhotonPlayer;
    }

    public int pos;
    public int score;
    public int luckyScore;
    public float hp;
    public PlayerState state;
    public int order;

    /// <summary>
    /// hp restarts at 1, while state, order and tempScore are left as they were.
    /// </summary>
    public void ResetForNewGame()
    {
        score = 0;
        luckyScore = 0;
        hp = 1;
    }
}
