/*
 * Picks and instantiates the background prefab for the current screen, loading it from Resources
 * by zone index and storing the instance in gBG. Awake takes the lobby path when the selected
 * level is 0 and the mode is not the Halloween event, and the in-game path otherwise. Both paths
 * turn a level number into a zone index using the zone size from GameManager's dataPlayer. In
 * Endless mode InitMapIngame can be called again; it keeps one cached instance per zone and
 * switches which one is active.
 */
using UnityEngine;
using SkyForce;

public class BGMapController : MonoBehaviour {
    //============== property bg map
    private GameObject[] listBgIngame;
    public bool isLobby = false;
    public GameObject gBG { get; set; } //g is for game object

    private void Awake () {
        if (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect () == 0 && Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect () != GameMode.EventHalloween)
            InitMapLobby ();
        else
            InitMapIngame ();
    }
    //=======================bg map control
    private GameObject GetBG (int idZone) {
        return Resources.Load<GameObject> ("11 BGZone/BGZone" + idZone + "");
    }

    private GameObject GetBGHalloween()
    {
        return Resources.Load<GameObject>("11 BGZone/BGHalloween");
    }

    private void InitMapLobby () {
        int btnCurrentMap = Singleton<PlayerDataManager>.Instance.GetLevelReached ();

        int countIdZone = 0;

        // A reached level past MaxLevelMap is stepped back by one. For example, with MaxLevelMap
        // 50 and MaxLevelZone 10, 51 becomes 50 and gives zone 4 instead of 5.
        if (btnCurrentMap > Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap) {
            btnCurrentMap--;
        }

        // Subtracting the remainder and then dividing is integer division of (level - 1) by
        // MaxLevelZone. With MaxLevelZone 10 and level 23, 22 % 10 = 2, then (22 - 2) / 10 = 2, so
        // zone 2; levels 1 to 10 give zone 0.
        countIdZone = (btnCurrentMap - 1) % Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone;
        countIdZone = (btnCurrentMap - 1 - countIdZone) / Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone;

        gBG = Instantiate (GetBG (countIdZone));
    }
    public void InitMapIngame () {
        int countIdZone = (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect () - 1) % Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone;
        countIdZone = (Singleton<GameManager>.Instance.profileUser.GetCurrentLevelSelect () - 1 - countIdZone) / Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone;
        switch (Singleton<GameManager>.Instance.profileUser.GetCurrentGameModeSelect ()) {
            case GameMode.Campain:
                gBG = Instantiate (GetBG (countIdZone));

                break;
            case GameMode.PVP_1vs1:
            case GameMode.PVP_1vs3:
            case GameMode.PVP_War:
                gBG = Instantiate (GetBG (countIdZone));

                break;
            case GameMode.Endless:
                // The cache is made once, with one slot per zone (MaxLevelMap / MaxLevelZone). The
                // previous background is hidden, and a zone's prefab is instantiated only the
                // first time that zone is needed.
                if (listBgIngame == null) {
                    int maxBg = Singleton<GameManager>.Instance.dataPlayer.MaxLevelMap / Singleton<GameManager>.Instance.dataPlayer.MaxLevelZone;
                    listBgIngame = new GameObject[maxBg];
                }
                if (gBG != null)
                    gBG.SetActive (false);

                if (listBgIngame[countIdZone] == null) {
                    gBG = Instantiate (GetBG (countIdZone));
                    listBgIngame[countIdZone] = gBG;
                } else {
                    gBG = listBgIngame[countIdZone];
                }

                gBG.SetActive (true);
                break;
            case GameMode.TryShip:
                // TryShip always uses zone 0, whatever level is selected.
                countIdZone = 0;
                gBG = Instantiate (GetBG (countIdZone));
                break;
            case GameMode.BossMode:
                gBG = Instantiate (GetBG (countIdZone));
                break;
            case GameMode.EventHalloween:
                gBG = Instantiate(GetBGHalloween());
                break;
            default:
                break;
        }

    }
}
