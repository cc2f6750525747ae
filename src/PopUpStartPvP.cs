/*
 * A start-PVP popup: its play action closes it, popping the GameManager stack, then opens the PVP
 * lobby.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopUpStartPvP : UICanvas
{
	public void ClosePopup()
	{
		Singleton<GameManager>.Instance.PopStack();
		Show(false);
	}

    public void PlayPvP()
    {
        ClosePopup();
        Singleton<PVPControler>.Instance.ShowLobbyFromMainMenu();
    }
}
