/*
 * Banner for an IAP pack. Show fills the background, the optional icon and two localized labels
 * from the pack's UI data. A click opens the pack in whichever controller owns the current scene,
 * which Start decides once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SkyForce;

public class InfoPackSale : MonoBehaviour
{
    [SerializeField] private Button btn;
    [SerializeField] private Image bg;
    [SerializeField] private Image icon;
    [SerializeField] private UILocalize txt1;
    [SerializeField] private UILocalize txt2;
    [SerializeField] private IdPackIap idPack;
    private bool isMainMenu;


    // Start is called before the first frame update
    void Start()
    {
        // Build index 1 is treated as the main menu; every other scene routes clicks to
        // GameController.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            isMainMenu = true;
        }
        else
        {
            isMainMenu = false;
        }

        btn.onClick.AddListener(Onclick);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Show(IdPackIap _idPack)
    {
        // Show reactivates a hidden banner itself, so callers need not call SetActive first.
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        idPack = _idPack;
        bg.sprite = GameManager.Instance.dataUI.dataPack[idPack].bg;
        bg.SetNativeSize();
        // Packs without an icon hide the icon object instead of showing an empty image.
        if (GameManager.Instance.dataUI.dataPack[idPack].icon != null)
        {
            icon.gameObject.SetActive(true);
            icon.sprite = GameManager.Instance.dataUI.dataPack[idPack].icon;
            icon.SetNativeSize();
        }
        else icon.gameObject.SetActive(false);


        // Both labels take the pack name as their key, and OnLocalize is called on each so the new
        // key is applied right away.
        txt1.key = GameManager.Instance.dataUI.dataPack[idPack].name;
        txt1.OnLocalize();
        txt2.key = GameManager.Instance.dataUI.dataPack[idPack].name;
        txt2.OnLocalize();
    }

    private void Onclick()
    {
        if (isMainMenu)
        {
            UIMainMenuController.Instance.ShowPack(GameManager.Instance.listPack[idPack]);
        }
        else
        {
            GameController.Instance.uiController.ShowPack(GameManager.Instance.listPack[idPack]);
        }
    }
}
