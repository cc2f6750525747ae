using UnityEngine;
using SkyForce;

/// <summary>
/// The lobby wingman preview fires only while the AE select panel exists and is shown.
/// </summary>
public class ElementAEMainMenu : MonoBehaviour
{
    public AELobby aeLobby;
    // Start is called before the first frame update
    void Start()
    {
        aeLobby.InitInfor();
    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton<UIMainMenuController>.Instance.aESelectPanel != null && Singleton<UIMainMenuController>.Instance.aESelectPanel.isShow)
        {
            aeLobby.Shoot();
        }
    }
   
}
