/*
 * Wires the main menu's PVP button to open the PVP lobby through the PVPControler singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Button pvpButton;
    // Use this for initialization
    void Start()
    {
        pvpButton.onClick.AddListener(() =>
        {
            Singleton<PVPControler>.Instance.ShowLobbyFromMainMenu();
        });
    }
}
