/*
 * A confirmation popup for a coin-shop item. Init fills the background, icon, title, price and
 * quantity, and picks the price-currency icon from typeMoney. It also shows a description for the
 * war-coin and ingot ranges. Buy closes the popup and then runs the caller's action. Close plays a
 * click sound, pops the GameManager stack and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpShop : UIPopup
{
   
	public Button btnBuy;
	public Button btnClose;
	public Image icon;
	public Image panelBG;
	public Text txtTitle;
	public Image iconPrice;
	public Text txtPrice;
	public Text txtQuantity;
	[SerializeField] private GameObject objTextDescription;

	void Start ()
	{
		btnClose.onClick.AddListener (Close);
	}

	public void Init (System.Action action, Sprite sprBG, Sprite sprIcon, ElementShopCoinConfig data)
	{
		// Clearing listeners keeps an earlier Init's action from also firing.
		btnBuy.onClick.RemoveAllListeners ();
		panelBG.sprite = sprBG;
		icon.sprite = sprIcon;
		icon.SetNativeSize ();
		txtTitle.text = Localization.Get (data.Name);
		txtPrice.text = string.Format ("{0}", data.price);
		txtQuantity.text = string.Format ("x{0}", data.quantity);
		// A currency not listed here leaves the previous price icon in place.
		switch (data.typeMoney) {
		case SkyForce.TypeMoney.Coin:
			iconPrice.sprite = Singleton<UIMainMenuController>.Instance.popupController.iconCoin;
			break;
		case SkyForce.TypeMoney.Diamond:
			iconPrice.sprite = Singleton<UIMainMenuController>.Instance.popupController.iconDiamon;
			break;
		case SkyForce.TypeMoney.Pvp_Coin:
			iconPrice.sprite = Singleton<UIMainMenuController>.Instance.popupController.iconPvPCoin;
			break;
		case SkyForce.TypeMoney.War_Medals:
			iconPrice.sprite = Singleton<UIMainMenuController>.Instance.popupController.iconWarCoin;
			break;
		}
		// Close runs before the action, so the stack is popped and the popup hidden before the
		// purchase logic runs.
		btnBuy.onClick.AddListener (() => {
            Close();
			action ();
		});

        // These range checks rely on the declaration order of TypeProductShop values.
        if ((data.type >= SkyForce.TypeProductShop.War_coin_index_20k && data.type <= SkyForce.TypeProductShop.War_coin_index_2000k) ||
            (data.type >= SkyForce.TypeProductShop.Ingots_70k && data.type <= SkyForce.TypeProductShop.Ingots_3000k))
        {
            objTextDescription.SetActive(true);
        }
        else
        {
            objTextDescription.SetActive(false);
        }
}
public void Close ()
	{
		Singleton<SoundManager>.Instance.PlayFxSound ("button-click 1");
		Singleton<GameManager>.Instance.PopStack ();
		Show(false);
	}
}
