// The event and tutorial parts of the host: the kept-alive EventGameManager with its event config (data/EventGameConfig.json),
// the tutorial's view, the event panels in the Resources folder and the lobby's event banners.
using System;
using SkyForce;
using UnityEngine;
using UnityEngine.UI;

public static partial class Boot
{
    // The event panels the lobby loads by path (UIMainMenuController.ShowPanelBigEvent / ShowPopupUIBuyItemEvent / ShowPopupUIBuyTurnEvent).
    static partial void EventResources()
    {
        Prefab<CanvasEventGame>("UI/UIEventGame/CanvasBigEvent", c =>
        {
            var row = PrefabObject("ElementExchange").AddComponent<ElementExchange>();
            var require = PrefabObject("ConditionRequire").AddComponent<Image>();
            Child<Text>(require, "Num");
            row.prefabConditionRequire = require.gameObject;
            row._nameRewardResultText = Child<Text>(row, "Name").gameObject.AddComponent<UILocalize>();
            Art(Widgets(row), "UI/UIEventGame/ElementExchange");
            row.buttonExchange.gameObject.AddComponent<Image>();
            Child<Text>(row.buttonExchange, "Text");
            c.elementExchangePrefab = row.gameObject;
            Widgets(c);
            c.numItemText.text = "0"; // the pumpkin counter's label until a count is shown
        });
        Prefab<UIPopupBuyItemEvent>("UI/UIEventGame/PopupBuyItemEvent", c => Widgets(c));
        Prefab<UIPopupBuyTurn>("UI/UIEventGame/PopupBuyTurn", c => Widgets(c).exchangeButton.gameObject.AddComponent<Image>()); // dimmed while no turn can be bought
    }

    static partial void EventBoot(GameManager gm)
    {
        gm.tutorialController.isReal = true;
        var view = gm.tutorialController.tutorialView = Widgets(Child<TutorialView>(gm, "TutorialView"));
        view.GetComponent<Canvas>().enabled = false; // hidden until a step shows it
        Set(view, "ani", view.gameObject.AddComponent<Animation>());
        Make<EventGameManager>("EventGameManager", c =>
        {
            c.eventGameConfig = Asset<EventGameConfig>("EventGameConfig");
            foreach (var e in c.eventGameConfig.lstEventInGame)
            {
                e.bannerEvent = Resources.Load<Sprite>("UI/UIEventGame/Banner" + e.typeEvent);
                e.bannerEventDisable = Resources.Load<Sprite>("UI/UIEventGame/BannerDisable" + e.typeEvent);
                e.iconItemReward = Resources.Load<Sprite>("UI/UIEventGame/Icon" + e.typeEvent);
            }
            c.lstSpriteIcon = new SpritesItemEvent
            {
                lstIconItemResultExChange = Blanks<Sprite>("UI/UIEventGame/Result", Enum.GetValues(typeof(TypeItemResultExchange)).Length),
                lstIconItemEvent = Blanks<Sprite>("UI/UIEventGame/Item", Enum.GetValues(typeof(TypeRewardEventGame)).Length),
            };
        });
    }

    // The event tab's banner list (CanvasEventGameMainMenu): one banner per event of the server config.
    static partial void EventLobby(UIMainMenuController lobby)
    {
        var menu = Widgets(Child<CanvasEventGameMainMenu>(lobby, "CanvasEventGameMainMenu"));
        var banner = PrefabObject("ElementBannerEvent").AddComponent<ElementBannerEvent>();
        menu.elementBannerPrefab = Widgets(banner).gameObject;
    }
}
