/*
 * A join-room form: the join button hides the form and passes the typed room name to the static
 * onRequestJoinRoom callback, which the opener supplies.
 */
using UnityEngine.UI;
using System;

[SingletonAttribute("Pvp/PVP_JoinRoom")]
public class PVP_JoinRoom : SingletonUICanvasAutoClose<PVP_JoinRoom> {
    public Button exitButton;
    public Button joinRoomButton;
    public InputField roomName;
    
    static Action<string> _onRequestJoinRoom;
    public static Action<string> onRequestJoinRoom
    {
        get
        {
            return _onRequestJoinRoom;
        }
        set
        {
            _onRequestJoinRoom = value;
        }
    }
    // Use this for initialization
    void Start()
    {
        Helper.AddListenerWithSound(exitButton, () => {
			Show(false);
		});
		Helper.AddListenerWithSound(joinRoomButton, () => {
			Show(false);
			// The text is passed as typed, and the callback must be assigned before the button is
			// used.
			onRequestJoinRoom(roomName.text);
		});
	}
}
