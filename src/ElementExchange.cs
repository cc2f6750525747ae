/*
 * Shows one reward a player can buy with event materials, along with its cost rows and a per-item
 * counter of how many times it can still be exchanged. Init draws the reward, reads the saved
 * exchange count and sets up the button and pooled cost rows. It also keeps the reward data and
 * cost list so that OnExchange can later check the player's balances, deduct every cost, save the
 * new count and grant the reward. Both methods build the same ObscuredPrefs key from the event
 * currently shown and the reward type, so the counter is shared per event and item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using SkyForce;

public class ElementExchange : MonoBehaviour
{
    [Header("Icon của vật phẩm đổi được")]
    public Image iconRewardResult;
    [Header("Text số lượng nhận được")]
    public Text numReward;
    [Header("Object mảnh ship")]
    public GameObject fragShip;
    [Header("Text Tên của vật phẩm nhận được")]
    public UILocalize _nameRewardResultText;

    [Header("Text số lần có thể nhận và đã nhận được")]
    public Text numCountResult;

    [Header("Content chứa các điều kiện exchange")]
    public GameObject contentConditionRequire;
    [Header("Prefab điều kiện exchange")]
    public GameObject prefabConditionRequire;

    [Header("Button Exchange")]
    public Button buttonExchange;

    /// <summary>
    /// Kept from Init so that OnExchange checks and deducts exactly the costs that are on screen.
    /// </summary>
    private List<RequireExchange> listRequire;

    private ExchangeRewardData dataExchange;

    public Sprite imgExchange;
    public Sprite imgExchanged;
    public GameObject iconExchange;


    /// <summary>
    /// stateEvent only changes the button when it is InComming, which disables it. The reward
    /// sprite is picked by casting the reward enum to an index, so the sprite list must have an
    /// entry for every value used.
    /// </summary>
    public void Init(StateEvenGame stateEvent, ExchangeRewardData dataExchange, List<RequireExchange> listRequire)
    {
 
        //Change thay đổi item nhận được
        iconRewardResult.sprite = EventGameManager.Instance.lstSpriteIcon.lstIconItemResultExChange[(int)dataExchange.itemsExchange.typeItemsExchange];
        numReward.text = dataExchange.itemsExchange.numReturn.ToString();
        fragShip.gameObject.SetActive(dataExchange.itemsExchange.isFragShip);
        _nameRewardResultText.key = dataExchange.itemsExchange.name;
        _nameRewardResultText.OnLocalize();

        ///Init list require
        this.listRequire = listRequire;

        this.dataExchange = dataExchange;

        buttonExchange.transform.GetChild(0).gameObject.GetComponent<Text>().text = Localization.Get("lb_Exchange");

        // The key is "<event shown>_<reward type>", for example the event name, "_", then "coin".
        // Two rows with the same reward type in one event share one counter.
        string keyFix = CanvasEventGame.Instance.typeEventShowing.ToString() + "_" + dataExchange.itemsExchange.typeItemsExchange.ToString();
        int turnExchanged = ObscuredPrefs.GetInt(keyFix, 0);

        // A saved count at or above the limit shows the "exchanged" sprite and tick icon and hides
        // the button label. This way a finished row looks the same after the panel is reopened.
        if (turnExchanged >= dataExchange.maxTurnExchange)
        {
            buttonExchange.interactable = false;
            buttonExchange.GetComponent<Image>().sprite = imgExchanged;
            iconExchange.SetActive(true);
            buttonExchange.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            buttonExchange.interactable = true;
            buttonExchange.GetComponent<Image>().sprite = imgExchange;
            iconExchange.SetActive(false);
            buttonExchange.transform.GetChild(0).gameObject.SetActive(true);
        }

        // Shows turns left over the limit. For example, with maxTurnExchange 3 and 1 saved
        // exchange, it reads "[ 2 / 3 ]".
        numCountResult.text = "[ " + (dataExchange.maxTurnExchange - turnExchanged) + " / " + dataExchange.maxTurnExchange + " ]";

        //Action thực hiện button exchange này
        buttonExchange.onClick.RemoveAllListeners();
        // Listeners are cleared first because Init can run again on a pooled row, and each click
        // must fire OnExchange only once.
        buttonExchange.onClick.AddListener(() =>
        {
            OnExchange();
        });

        #region GetPrefabConditionRequire
        //Ấn Dict trước đó
        for (int i = 0; i < contentConditionRequire.transform.childCount; i++)
        {
            // Every existing cost row is hidden first, so rows left over from a longer earlier
            // list stay hidden.
            contentConditionRequire.transform.GetChild(i).gameObject.SetActive(false);
        }

        //Hiện dict theo number dict đang có
        for (int i = 0; i < listRequire.Count; i++)
        {
            GameObject conditionRequireItem = null;
            //HIện condition mới
            if (i >= contentConditionRequire.transform.childCount)
            {
                // New rows are only created past the current child count, and each one raises that
                // count. For example, with 2 existing rows and 4 costs, rows 0 and 1 are reused
                // and rows 2 and 3 are instantiated.
                conditionRequireItem = Instantiate(prefabConditionRequire, contentConditionRequire.transform);
            }
            //Hiện condition cũ
            else
            {
                contentConditionRequire.transform.GetChild(i).gameObject.SetActive(true);
                conditionRequireItem = contentConditionRequire.transform.GetChild(i).gameObject;
            }
            #region Thực hiện change item request và numb item require
            //Change icon item require
            conditionRequireItem.GetComponent<Image>().sprite = EventGameManager.Instance.lstSpriteIcon.lstIconItemEvent[(int)listRequire[i].typeRequire];
            //Change numb item require
            conditionRequireItem.transform.GetChild(0).gameObject.GetComponent<Text>().text = listRequire[i].numRequire.ToString();
            #endregion
            // The button is disabled inside the loop, so an incoming event with an empty cost list
            // leaves the button as it was set above. Activing and End leave it unchanged.
            if (stateEvent == StateEvenGame.Activing)
            {
                continue;
            }
            else if (stateEvent == StateEvenGame.InComming)
            {
                buttonExchange.interactable = false;
            }
        }
        #endregion
    }

    public void OnExchange()
    {
        // The count is read again from storage rather than trusted from Init, so a click that
        // arrives after the limit is reached does nothing.
        string keyFix = CanvasEventGame.Instance.typeEventShowing.ToString() + "_" + dataExchange.itemsExchange.typeItemsExchange.ToString();
        int turnExchanged = ObscuredPrefs.GetInt(keyFix, 0);

        if (turnExchanged >= dataExchange.maxTurnExchange)
        {
            return;
        }

        // All costs are checked before anything is taken, so a shortfall on a later cost cannot
        // leave earlier costs deducted. The first shortfall shows the not-enough dialog and stops.
        // Cost types other than Coin and Punking are neither checked here nor deducted below.
        for (int i = 0; i < listRequire.Count; i++)
        {
            switch (listRequire[i].typeRequire)
            {
                case TypeRewardEventGame.Coin:
                    int coinCur = GameManager.Instance.profileUser.GetCoin();

                    if (listRequire[i].numRequire > coinCur)
                    {
                        SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.NotEnuoghtMaterrial, TypeButtonPopup.Blue, 99);
                        return;
                    }
                    break;
                case TypeRewardEventGame.Punking:
                    int punkinCur = PlayerDataManager.Instance.GetPunkin();

                    if (listRequire[i].numRequire > punkinCur)
                    {

                        SingletonUIPopup<DialogBehaviour>.Instance.ShowDialog(TypeTitlePopup.Attention, TypeContentPopup.NotEnuoghtMaterrial, TypeButtonPopup.Blue, 99);
                        return;
                    }
                    break;

            }
        }

        // This runs only once every check has passed; pumpkins also refresh the event panel's
        // counter text right away.
        for (int i = 0; i < listRequire.Count; i++)
        {
            switch (listRequire[i].typeRequire)
            {
                case TypeRewardEventGame.Coin:
                    GameManager.Instance.profileUser.AddCoin(-listRequire[i].numRequire, "Coin Exchange Event", false);
                    break;
                case TypeRewardEventGame.Punking:
                    PlayerDataManager.Instance.AddPunkin(-listRequire[i].numRequire);
                    CanvasEventGame.Instance.numItemText.text = PlayerDataManager.Instance.GetPunkin().ToString();
                    break;

            }
        }

        // The count is saved before the reward is granted.
        turnExchanged++;
        ObscuredPrefs.SetInt(keyFix, turnExchanged);

        Analytics.LogExchangeHalloween(dataExchange.itemsExchange.typeItemsExchange.ToString());
        // On the last allowed exchange, the row switches to its finished look. After 0.5 seconds
        // it is moved to the end of its parent, so finished rows sink below rows that can still be
        // exchanged.
        if (turnExchanged >= dataExchange.maxTurnExchange)
        {
            buttonExchange.interactable = false;
            buttonExchange.GetComponent<Image>().sprite = imgExchanged;
            iconExchange.SetActive(true);
            buttonExchange.transform.GetChild(0).gameObject.SetActive(false);
            Helper.StartActionNotUseCorutines(() => {
                transform.SetAsLastSibling();
            }, 0.5f);
        }

        // This uses the same "[ left / max ]" format as Init, shown from the new count.
        numCountResult.text = "[ " + (dataExchange.maxTurnExchange - turnExchanged) + " / " + dataExchange.maxTurnExchange + " ]";

        // Each ship-fragment type adds fragments to its aircraft, and the currencies go to the
        // profile. Every case also starts a claim animation from the reward icon's position. A
        // reward type without a case here still uses up a turn and its costs, but grants nothing.
        switch (dataExchange.itemsExchange.typeItemsExchange)
        {
            //PLANE
            case TypeItemResultExchange.Frag_Ship_DarkBatAircraft:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.DarkBatAircraft, dataExchange.itemsExchange.numReturn);
                EventGameManager.Instance.MoveItemClaim(TypeMoveItem.DarkBatAircraft.ToString(), iconRewardResult.transform.position, Vector3.zero, 0);
                break;
            case TypeItemResultExchange.Frag_Ship_EagleAircraft:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.EagleAircraft,dataExchange.itemsExchange.numReturn);
                EventGameManager.Instance.MoveItemClaim(TypeMoveItem.EagleAircraft.ToString(), iconRewardResult.transform.position, Vector3.zero, 0);
                break;
            case TypeItemResultExchange.Frag_Ship_HawkT2:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.HawkT2, dataExchange.itemsExchange.numReturn);
                EventGameManager.Instance.MoveItemClaim(TypeMoveItem.HawkT2.ToString(), iconRewardResult.transform.position, Vector3.zero, 0);
                break;
            case TypeItemResultExchange.Frag_Ship_LarkAircraft:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.LarkAircraft, dataExchange.itemsExchange.numReturn);
                EventGameManager.Instance.MoveItemClaim(TypeMoveItem.LarkAircraft.ToString(), iconRewardResult.transform.position, Vector3.zero, 0);
                break;
            case TypeItemResultExchange.Frag_Ship_LinnetAircraft:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.LinnetAircraft, dataExchange.itemsExchange.numReturn);
                EventGameManager.Instance.MoveItemClaim(TypeMoveItem.LinnetAircraft.ToString(), iconRewardResult.transform.position, Vector3.zero, 0);
                break;
            case TypeItemResultExchange.Frag_Ship_SwallowAircraft:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.SwallowAircraft, dataExchange.itemsExchange.numReturn);
                EventGameManager.Instance.MoveItemClaim(TypeMoveItem.SwallowAircraft.ToString(), iconRewardResult.transform.position, Vector3.zero, 0);
                break;
            case TypeItemResultExchange.Frag_Ship_TR15:
                GameManager.Instance.profileUser.AddFragment(TypeAircraft.Tr15, dataExchange.itemsExchange.numReturn);
                EventGameManager.Instance.MoveItemClaim(TypeMoveItem.TR15Aircraft.ToString(), iconRewardResult.transform.position, Vector3.zero, 0);
                break;



            case TypeItemResultExchange.coin:
                GameManager.Instance.profileUser.AddCoin(dataExchange.itemsExchange.numReturn, "Exchange Event", true);
                EventGameManager.Instance.MoveItemClaim(TypeMoveItem.Coin.ToString(), iconRewardResult.transform.position, Vector3.zero, 0);
                break;
            case TypeItemResultExchange.GasTank:
                GameManager.Instance.profileUser.AddGas(dataExchange.itemsExchange.numReturn);
                EventGameManager.Instance.MoveItemClaim(TypeMoveItem.Gas.ToString(), iconRewardResult.transform.position, Vector3.zero, 0);
                break;
            case TypeItemResultExchange.Nut:
                GameManager.Instance.profileUser.AddNut(dataExchange.itemsExchange.numReturn);
                EventGameManager.Instance.MoveItemClaim(TypeMoveItem.Nut.ToString(), iconRewardResult.transform.position, Vector3.zero, 0);
                break;
            case TypeItemResultExchange.Gear:
                GameManager.Instance.profileUser.AddMaterialGear(dataExchange.itemsExchange.numReturn);
                // This animation key is written as a literal string, unlike the other cases, which
                // use TypeMoveItem names.
                EventGameManager.Instance.MoveItemClaim("MaterialGear", iconRewardResult.transform.position, Vector3.zero, 0);
                break;
        }

    }
}
