/*
 * Reward tile for a ship fragment gift. SetInfo stores the gift type and level and shows the
 * matching gift sprite. A click opens the fragment info popup with those stored values.
 */
using UnityEngine;
using UnityEngine.UI;
using SkyForce;

public class InfoBoxFragShip : MonoBehaviour
{
    [SerializeField] private Button btnOpenInfo;
    [SerializeField] private Image imgIcon;

    private int lvl;
    private int type;

    void Start()
    {
        btnOpenInfo.onClick.AddListener(OnClickBtnOpenInfo);
    }

    public void SetInfo(TypeGift _type, int _lvl)
    {
        type = (int)_type;
        lvl = _lvl;
        imgIcon.sprite = GameManager.Instance.objectPooler.listSpriteGift[(int)_type];
    }

    private void OnClickBtnOpenInfo()
    {
        UIMainMenuController.Instance.ShowPopupInfoFragShip(true, type, lvl);
    }
}
