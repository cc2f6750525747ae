/*
 * Holds references to the in-game panels and opens or closes them. Most popups are paired with an
 * entry on GameManager's close stack: showing pushes a callback that closes that panel, and hiding
 * pops the stack. Several panels also show or hide the top coin, energy and diamond bar along with
 * themselves. Popups not placed in the scene are loaded from Resources on first use through
 * CreateLayer.
 */
using SkyForce;
using UnityEngine;

public class UIController : MonoBehaviour
{
    public NeedBackupPanel needBackupPanel;
    public NeedBackupPanel needBackupPercentPanel;
    public VictoryPanel victoryPanel;
    public MissionFaildPanel missionFaildPanel;
    public TopUIPanel topUIPanel;
    public PausegamePanel pauseGamePanel;
    public CallForBackupPanel callForBackupPanel;
    public NotEnoughDiamondsPanel notEnoughDiamondsPanel;
    public UITop uiTopInfo;
    public UIMissionIngame uiMissionIngame;
    public NotEnoughCoinPanel notEnoughCoinPanel;
    public VictoryModeBoss victoryModeBoss { get; set; }

    private PopupController _popupController;
    public PopUpReciecePvP popUpReceiveShipPvP;
    /// <summary>
    /// Instantiates UI/CanvasPopup on first access and caches its PopupController.
    /// </summary>
    public PopupController popupController
    {
        get
        {
            if (_popupController == null)
            {
                GameObject go = CreateLayer("UI/CanvasPopup");
                _popupController = go.GetComponent<PopupController>();
            }
            return _popupController;
        }
    }


    public void Init()
    {
        topUIPanel.Init();
        topUIPanel.ShowScore(0);
        callForBackupPanel.Init();
        uiMissionIngame.Init();
    }

    public void ShowNeedBackupPanel(bool isShow)
    {
        // Returning early when the panel is already in the requested state keeps close-stack
        // pushes and pops paired.
        if (isShow == needBackupPanel.isShow) return;
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                needBackupPanel.OnClosePanel();
            });
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        needBackupPanel.Show(isShow, true);
        ShowUiTopInfo(isShow);
    }

    public void ShowNeedBackupPercentPanel(bool isShow)
    {
        if (isShow == needBackupPercentPanel.isShow) return;
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                needBackupPercentPanel.OnClosePanel();
            });
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        needBackupPercentPanel.Show(isShow, true);
        ShowUiTopInfo(isShow);
    }

    public void ShowVictoryPanel(bool isShow)
    {
        victoryPanel.Show(isShow, true);
    }

    public void ShowMissionFaildPanel(bool isShow)
    {
        missionFaildPanel.Show(isShow, true);
    }

    /// <summary>
    /// There is no same-state check here, so each call pushes or pops one close-stack entry.
    /// </summary>
    public void ShowPauseGamePanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                pauseGamePanel.OnClickClosePopup();
            });
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        pauseGamePanel.Show(isShow, true);
        ShowUiTopInfo(isShow);
    }

    public void ShowCallForBackupPanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                callForBackupPanel.OnClickBtnLeave();
            });
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        callForBackupPanel.Show(isShow, true);
        ShowUiTopInfo(isShow);
    }

    /// <summary>
    /// amountDiamond reaches the panel only when showing.
    /// </summary>
    public void ShowNotEnoughDiamondsPanel(bool isShow, int amountDiamond = 0)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                notEnoughDiamondsPanel.OnClickClose();
            });

            notEnoughDiamondsPanel.SetInfo(amountDiamond);
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        notEnoughDiamondsPanel.Show(isShow, true);
    }

    public void ShowUiTopInfo(bool isShow)
    {
        uiTopInfo.Show(isShow, true);
    }

    public void ShowNotEnoughCoinsPanel(bool isShow)
    {
        if (isShow)
        {
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                notEnoughCoinPanel.Close();
            });
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
        }
        notEnoughCoinPanel.Show(isShow);
    }

    /// <summary>
    /// idPack indexes listDataShopPack directly. The purchase callback passes the pack's typePack
    /// to the IAP controller, and a close-stack entry that closes the popup is pushed before it is
    /// shown.
    /// </summary>
    public void ShowPack(int idPack)
    {
        ElementShopPackConfig data = Singleton<GameManager>.Instance.dataShopPack.listDataShopPack[idPack];
        popupController.popUpShopPackage.Init(() =>
        {
            Singleton<GameManager>.Instance.iapController.PurchaseProduct(data.typePack, false);
        }, data);
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
        {
            popupController.popUpShopPackage.Close();
        });
        popupController.popUpShopPackage.Show(true);
    }

    /// <summary>
    /// The boss victory canvas is created only on the first request to show it.
    /// </summary>
    public void ShowVictoryModeBoss(bool isShow)
    {
        if (isShow && victoryModeBoss == null)
        {
            GameObject go = CreateLayer("UI/Victory/CanvasVictoryModeBoss");
            victoryModeBoss = go.GetComponent<VictoryModeBoss>();
        }
        victoryModeBoss.Show(isShow);
    }

    /// <summary>
    /// The first call instantiates the popup without calling Show. Later calls show it again unless
    /// it is already showing; in that case they return before Init and before pushing a second
    /// close-stack entry.
    /// </summary>
    public void OpenPopUpRecieveShipPvP(TypeAircraft type)
    {
        if (popUpReceiveShipPvP == null)
        {
            var go = CreateLayer("Pvp/Popup_Recieve_ShipPvP");
            popUpReceiveShipPvP = go.GetComponent<PopUpReciecePvP>();
        }
        else
        {
            if (popUpReceiveShipPvP.isShow)
            {
                return;
            }
            popUpReceiveShipPvP.Show(true);
        }
        popUpReceiveShipPvP.Init(type);
        Singleton<GameManager>.Instance.m_objectCloseStack.Push(popUpReceiveShipPvP.ClosePopup);
    }

    /// <summary>
    /// Loads a prefab by Resources path, instantiates it, moves it to last sibling and binds its
    /// Canvas to the main camera. The prefab needs a Canvas on its root.
    /// </summary>
    public GameObject CreateLayer(string path)
    {
        GameObject go = Resources.Load(path) as GameObject;
        go = Instantiate(go);
        go.transform.SetAsLastSibling();
        var can = go.GetComponent<Canvas>();
        can.worldCamera = Camera.main;
        can.additionalShaderChannels = AdditionalCanvasShaderChannels.None;
        return go;
    }
}
