using UnityEngine;
using UnityEngine.UI;

public class ToggleActiveColor : MonoBehaviour
{
    public Toggle toggle;        // Tham chiếu tới Toggle

    public Color ActiveColor;    // Màu khi Toggle active
    public Color NormalColor;    // Màu khi Toggle không active

    // Start is called before the first frame update
    void Start()
    {
        toggle.onValueChanged.AddListener(OnToggleValueChanged);
        // Applies the colour once at start, because the listener only fires on later changes.
        OnToggleValueChanged(toggle.isOn); // Đảm bảo màu đúng khi khởi động
    }

    // Hàm xử lý khi giá trị của Toggle thay đổi
    void OnToggleValueChanged(bool isOn)
    {
        // ColorBlock is a struct, so the copy must be assigned back to toggle.colors to take
        // effect.
        ColorBlock yesColors = toggle.colors;
        if (isOn)
        {
            yesColors.normalColor = ActiveColor;
            yesColors.highlightedColor = ActiveColor;
        } else
        {
            yesColors.normalColor = NormalColor;
            yesColors.highlightedColor = NormalColor;
        }
        toggle.colors = yesColors;
    }
}
