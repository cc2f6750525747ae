/*
 * Makes a button open the shared info popup for typeItem, using the button on the same object when
 * none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementPopupInfo : MonoBehaviour{
    public TypeTitleInfo typeItem;
    public Button btnInfo;
    
    private void Start() {
        if (btnInfo == null) {
            btnInfo = GetComponent<Button>();
        }
        btnInfo.onClick.AddListener(ShowInfo);
    }
    void ShowInfo() {
        PopupInfoDetail.Instance.ShowInfo(typeItem);
    }
}
