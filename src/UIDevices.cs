/*
 * Opens and closes the device canvases of the main menu. Each canvas is loaded on first show
 * through mainController.CreateLayer, cached in its property and reused later. Every show path
 * displays the WaitingCanvas with 10f, sets up the canvas and then hides the waiting canvas. Apart
 * from the main devices canvas, each show pushes a back action on GameManager's close stack and
 * each hide pops one, so shows and hides must be paired. Init must run before any show, because
 * every load goes through mainController.
 */
using UnityEngine;

public class UIDevices : MonoBehaviour
{
    public CanvasEquipDevices canvasMainDevices {get;set;}
    public CanvasUpgradeDevices canvasUpgardeDevices {get;set;}
    public CanvasDetailSet canvasDetailSet {get;set;}
    public CanvasCombineDevices canvasCombineDevice {get;set;}
    public CanvasResultCombine canvasResultCombine {get;set;}
    public CanvasSellDevice canvasSellDevice {get;set;}
    public CanvasDetailDeviceCombo canvasDetailDeviceCombo {get;set;}
    public InfoBoxDeviceMain canvasInfoBoxDevice {get;set;}
    /// <summary>
    /// Set only by Init; every lazy load goes through it.
    /// </summary>
    UIMainMenuController mainController;

    public void Init(UIMainMenuController main)
    {
        this.mainController = main;
    }

    public void ShowCanvasMainDevices(bool isShow)
    {
        if (isShow)
        {
            // Covers the screen while the canvas loads or is set up; both branches hide it again.
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            if (canvasMainDevices == null)
            {
                // The cached property is set only inside this callback, so it stays null until the
                // load completes.
                mainController.CreateLayer("UI/UIDevices/CanvasDevices", (obj) => {
                    canvasMainDevices = obj.GetComponent<CanvasEquipDevices>();
                    // The top menu bar and the main menu are hidden while devices show; the hide
                    // branch brings both back.
                    mainController.ShowTopUIMainMenuPanel(!isShow);
                    canvasMainDevices.Show(isShow, false);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                    Singleton<UIMainMenuController>.Instance.HideMain(false);
                }, true);
            }
            else
            {
                mainController.ShowTopUIMainMenuPanel(!isShow);
                canvasMainDevices.Show(isShow, false);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                Singleton<UIMainMenuController>.Instance.HideMain(false);
            }
        }
        else
        {
            // Hiding before the canvas was ever created does nothing here, unlike the other
            // canvases, which assume it exists.
            if (canvasMainDevices != null)
            {
                mainController.ShowTopUIMainMenuPanel(!isShow);
                canvasMainDevices.Show(isShow, false);
                Singleton<UIMainMenuController>.Instance.ShowMain(false);
            }   
        }
    }
    public void ShowCanvasUpgradeDevices(bool isShow, int idCellSelect = 0)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            //them vao danh sách thoát
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                // The closure reads the property when the stack runs it, not when it was pushed,
                // so it sees the instance assigned in the load callback.
                canvasUpgardeDevices.OnClickBtnBack();
            });

            if (canvasUpgardeDevices == null)
            {
                mainController.CreateLayer("UI/UIDevices/CanvasUpgradeDevices", (obj) => {
                    canvasUpgardeDevices = obj.GetComponent<CanvasUpgradeDevices>();
                    // The selected cell is applied before Show on both paths, whether the canvas
                    // is new or reused.
                    canvasUpgardeDevices.SetupStart(idCellSelect);
                    canvasUpgardeDevices.Show(isShow, false);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                }, true);
            }
            else
            {
                canvasUpgardeDevices.SetupStart(idCellSelect);
                canvasUpgardeDevices.Show(isShow, false);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }
        }
        else
        {
            //remove ở đây
            Singleton<GameManager>.Instance.PopStack();
            // The hide branch assumes an earlier show has created the canvas.
            canvasUpgardeDevices.Show(isShow, false);
        }
    }

    public void ShowCanvasSetDetail(bool isShow, ElementSetDevice info = null)
    {
        if(isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            //them vao danh sách thoát
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                canvasDetailSet.OnClickClose();
            });
            if (canvasDetailSet == null)
            {
                mainController.CreateLayer("UI/UIDevices/CanvasDetailDevices", (obj) => {
                    canvasDetailSet = obj.GetComponent<CanvasDetailSet>();
                    // info is read on both paths, so showing needs a non-null ElementSetDevice
                    // despite the null default.
                    canvasDetailSet.SetInfo((byte)info.type, info.listNumberDeviceInSet);
                    canvasDetailSet.Show(isShow, false);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                }, true);
            }
            else
            {
                canvasDetailSet.SetInfo((byte)info.type, info.listNumberDeviceInSet);
                canvasDetailSet.Show(isShow, false);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }
        }
        else
        {
            //remove ở đây
            Singleton<GameManager>.Instance.PopStack();
            canvasDetailSet.Show(isShow, false);
        }
    }    

    public void ShowCanvasCombine(bool isShow, int idDevice = 0, int idCell = 0)
    {
        if(isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                canvasCombineDevice.OnClickBtnBack();
            });
            if (canvasCombineDevice == null)
            {
                mainController.CreateLayer("UI/UIDevices/CanvasCombine", (obj) => {
                    canvasCombineDevice = obj.GetComponent<CanvasCombineDevices>();
                    // The device and cell are set before the canvas is shown.
                    canvasCombineDevice.SetInfo(idDevice, idCell);
                    canvasCombineDevice.Show(isShow, false);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                }, true);
            }
            else
            {
                canvasCombineDevice.SetInfo(idDevice, idCell);
                canvasCombineDevice.Show(isShow, false);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }
        }
        else
        {
            //remove ở đây
            Singleton<GameManager>.Instance.PopStack();
            canvasCombineDevice.Show(isShow, false);
        }
    }

    public void ShowResultCombine(bool isShow, int idCatalog = 0, BaseInfoDevice info = null, bool isSuccess = false)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                canvasResultCombine.OnClickClose();
            });
            if (canvasResultCombine == null)
            {
                mainController.CreateLayer("UI/UIDevices/CanvasResultCombine", (obj) => {
                    canvasResultCombine = obj.GetComponent<CanvasResultCombine>();
                    // The result canvas receives the catalog id, the device and the success flag
                    // before it appears.
                    canvasResultCombine.SetInfo(idCatalog, info, isSuccess);
                    canvasResultCombine.Show(isShow, false);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                }, true);
            }
            else
            {
                canvasResultCombine.SetInfo(idCatalog, info, isSuccess);
                canvasResultCombine.Show(isShow, false);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
            canvasResultCombine.Show(isShow, false);
        }
    }

    public void ShowCanvasSellDevice(bool isShow, int idCatalog = 0, BaseInfoDevice info = null)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                canvasSellDevice.OnClickClose();
            });
            if (canvasSellDevice == null)
            {
                mainController.CreateLayer("UI/UIDevices/CanvasSellDevice", (obj) => {
                    canvasSellDevice = obj.GetComponent<CanvasSellDevice>();
                    // The catalog id and device are passed on each show, so a reused canvas shows
                    // the newly chosen device.
                    canvasSellDevice.SetInfo(idCatalog, info);
                    canvasSellDevice.Show(isShow, false);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                }, true);
            }
            else
            {
                canvasSellDevice.SetInfo(idCatalog, info);
                canvasSellDevice.Show(isShow, false);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
            canvasSellDevice.Show(isShow, false);
        }
    }

    public void ShowCanvasDetailDeviceCombo(bool isShow, int idCatalog = 0, BaseInfoDevice info = null)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                canvasDetailDeviceCombo.OnClickBtnClose();
            });
            if (canvasDetailDeviceCombo == null)
            {
                mainController.CreateLayer("UI/UIDevices/CanvasDetailDeviceCombine", (obj) => {
                    canvasDetailDeviceCombo = obj.GetComponent<CanvasDetailDeviceCombo>();
                    // Configured and then shown, the same way as the other device canvases.
                    canvasDetailDeviceCombo.SetInfo(idCatalog, info);
                    canvasDetailDeviceCombo.Show(isShow, false);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                }, true);
            }
            else
            {
                canvasDetailDeviceCombo.SetInfo(idCatalog, info);
                canvasDetailDeviceCombo.Show(isShow, false);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
            canvasDetailDeviceCombo.Show(isShow, false);
        }
    }

    public void ShowInfoBoxDevice(bool isShow)
    {
        if (isShow)
        {
            SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 10f);
            Singleton<GameManager>.Instance.m_objectCloseStack.Push(() =>
            {
                // The back action calls this method with false, which pops the stack itself and
                // hides the box.
                ShowInfoBoxDevice(false);
            });
            if (canvasInfoBoxDevice == null)
            {
                mainController.CreateLayer("UI/UIDevices/PopupInfoBoxDevice", (obj) => {
                    canvasInfoBoxDevice = obj.GetComponent<InfoBoxDeviceMain>();
                    // The info box needs no setup before it is shown.
                    canvasInfoBoxDevice.Show(isShow, false);
                    SingletonUICanvas<WaitingCanvas>.Instance.Hide();
                }, true);
            }
            else
            {
                canvasInfoBoxDevice.Show(isShow, false);
                SingletonUICanvas<WaitingCanvas>.Instance.Hide();
            }
        }
        else
        {
            Singleton<GameManager>.Instance.PopStack();
            canvasInfoBoxDevice.Show(isShow, false);
        }
    }
}
