/*
 * A stake picker popup: each price button hides it and reports an amount and a currency through
 * the static chooseCallback, which the opener sets beforehand. The amounts are 500, 1000 or 5000
 * Coin, or 5 Diamond.
 */
using UnityEngine.UI;
using System;
using SkyForce;

[SingletonAttribute("Pvp/PVP_ChooseLevel1vs1")]
public class PVP_ChooseLevel1vs1 : SingletonUIPopupAutoClose<PVP_ChooseLevel1vs1> {
    public Button ExitButton;
	public Button btn500Coin;
	public Button btn1000Coin;
	public Button btn5000Coin;
	public Button btn10Diamond;
	/// <summary>
	/// Static, so one callback is shared by every instance and outlives the popup being closed.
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
		Helper.AddListenerWithSound(btn500Coin, () => {
			Show(false);
			// Invoked without a null check, so chooseCallback must be set before any price button
			// is pressed.
			chooseCallback(500,TypeMoney.Coin);
		});
		Helper.AddListenerWithSound(btn1000Coin, () => {
			Show(false);
			chooseCallback(1000,TypeMoney.Coin);
		});
		Helper.AddListenerWithSound(btn5000Coin, () => {
			Show(false);
			chooseCallback(5000,TypeMoney.Coin);
		});
		Helper.AddListenerWithSound(btn10Diamond, () => {
			Show(false);
			chooseCallback(5,TypeMoney.Diamond);
		});
	}
}
