/*
 * A clickable language flag. When clicked, it switches Localization to its SystemLanguage name,
 * copies its own sprite to the settings panel's language image and asks the panel's MultiLanguage
 * to relocalize the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementMultiLanguage : MonoBehaviour
{
    public SystemLanguage language;
    private Sprite sprLanguage;
    [SerializeField] private Button btnLanguage;

    void Start()
    {
        btnLanguage.onClick.AddListener(SetLanguage);
        sprLanguage = GetComponent<Image>().sprite;
    }

    private void SetLanguage()
    {
        // Clicking the language that is already active returns early, so no relocalize pass runs.
        if (Localization.language.Equals(language.ToString())) return;
        Localization.language = language.ToString();
        UIMainMenuController.Instance.optionController.settingPanel.imgLanguage.sprite = sprLanguage;
        UIMainMenuController.Instance.optionController.settingPanel.multiLanguage.SetLanguage(language.ToString());
    }

    public Sprite SprLanguage()
    {
        if (sprLanguage == null)
        {
            sprLanguage = GetComponent<Image>().sprite;
        }

        return sprLanguage;
    }
}
