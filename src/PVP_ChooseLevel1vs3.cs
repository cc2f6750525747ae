/*
 * Same stake picker as the 1vs1 one but with two choices. It reports 10000 Coin or 10 Diamond
 * through the static chooseCallback.
 */
using UnityEngine.UI;
using System;
using SkyForce;

[SingletonAttribute("Pvp/PVP_ChooseLevel1vs3")]
public class PVP_ChooseLevel1vs3 : SingletonUIPopupAutoClose<PVP_ChooseLevel1vs3> {
    public Button ExitButton;
	public Button btn2000Coin;
	public Button btn5Diamond;
	/// <summary>
	/// Static, shared by all instances, and kept until overwritten.
	/// </summary>
	static Action<int,TypeMoney> _chooseCallback;
	public static Action<int,TypeMoney> chooseCallback {
		get {
			return _chooseCallback;
		}
		set {
			_chooseCallback = value;
		}
	}

	// Use this for initialization
	void Start () {
		Helper.AddListenerWithSound(ExitButton, () => {
			Show(false);
		});
		Helper.AddListenerWithSound(btn2000Coin, () => {
			Show(false);
			// If no callback is set, the button only hides the popup.
			if(chooseCallback != null)chooseCallback(10000,TypeMoney.Coin);
		});
		Helper.AddListenerWithSound(btn5Diamond, () => {
			Show(false);
			if(chooseCallback != null)chooseCallback(10,TypeMoney.Diamond);
		});
	}
}
