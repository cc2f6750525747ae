/*
 * Shows how many purchases of a limited IAP pack remain each time the element is enabled, as
 * remaining/limit with an optional localized prefix.
 */
using UnityEngine;
using System.Collections.Generic;
using SkyForce;
using UnityEngine.UI;

public class ProcessDarkPack : ElementPopupPack
{
	public IdPackIap idPack;
	public Text txt;
	public string strPrefix;
	public bool isLimit;
	int maxNumPack;

	int num;

	bool isInit;

	/// <summary>
	/// With a limit of 3 and one recorded purchase, the text reads 2/3.
	/// </summary>
	void OnEnable ()
	{
		InitData ();
		if (isLimit) {
			num = maxNumPack - Singleton<PlayerDataManager>.Instance.GetNumPackPurchaseSuccess (idPack);
			if (string.IsNullOrEmpty (strPrefix)) {
				txt.text = string.Format ("{0}/{1}", num, maxNumPack);
			} else {
				txt.text = Localization.Get (strPrefix) + " " + num + "/" + maxNumPack;
			}
		}
	}

	void InitData ()
	{
		// The limit is looked up only once; listPack maps idPack to an index into the shop pack
		// config list.
		if (isInit) {
			return;
		}
		isInit = true;
		List<ElementShopPackConfig> listPack = Singleton<GameManager>.Instance.dataShopPack.listDataShopPack;
		ElementShopPackConfig   element = listPack[Singleton<GameManager>.Instance.listPack[idPack]];
		maxNumPack = element.numLimit;
	}
}
