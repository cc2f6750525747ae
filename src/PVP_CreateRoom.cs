/*
 * A room-creation form: the create button hides the form and hands the typed room name to the
 * static onRequestCreateRoom callback, which the opener sets.
 */
using UnityEngine.UI;
using System;

[SingletonAttribute("Pvp/PVP_CreateRoom")]
public class PVP_CreateRoom : SingletonUICanvasAutoClose<PVP_CreateRoom> {
    public Button exitButton;
    public Button createRoomButton;
    public InputField roomName;
    static Action<string> _onRequestCreateRoom;
    public static Action<string> onRequestCreateRoom
    {
        get
        {
            return _onRequestCreateRoom;
        }
        set
        {
            _onRequestCreateRoom = value;
        }
    }
    // Use this for initialization
    void Start () {
		Helper.AddListenerWithSound(exitButton, () => {
			Show(false);
		});
		Helper.AddListenerWithSound(createRoomButton, () => {
			Show(false);
			// The text is passed as typed, even when empty, and the callback must be assigned
			// first.
			onRequestCreateRoom(roomName.text);
		});
	}
}
