/*
 * Adds one event banner to the main-menu list and hides the "no event" text once a banner exists.
 * The banner gets the event's type, both sprites from the config and the click callback. When
 * isShopExchangeLife is false, nothing is created and the "no event" text keeps whatever state it
 * had.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Singleton("CanvasEventGameMainMenu", false)]
public class CanvasEventGameMainMenu : Singleton<CanvasEventGameMainMenu>
{
    [Header("Conten chứa các element Banner")]
    public Transform contentElementBanner;
    [Header("Prefab element exchange")]
    public GameObject elementBannerPrefab;
    public GameObject textNoEvent;

    public void Inits(EventActiving eventAct, EventGameData dataConfig, UnityAction actionShowEvent, bool isShopExchangeLife = true)
    {
        // Each call with the flag set instantiates another banner, so calling this twice for the
        // same event shows two banners.
        if (isShopExchangeLife)
        {
            GameObject newElementObj = null;
            newElementObj = Instantiate(elementBannerPrefab, contentElementBanner.transform);
            newElementObj.GetComponent<ElementBannerEvent>().Init(eventAct.state, eventAct.typeEvent, dataConfig.bannerEvent, actionShowEvent, dataConfig.bannerEventDisable);

            textNoEvent.SetActive(false);
        }
    }
}
