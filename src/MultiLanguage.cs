/*
 * Language selection panel. The keys of listLanguage are language names matching the stored
 * Language preference and SystemLanguage.ToString(). The selected marker is moved under the chosen
 * entry. SetLanguage then relocalizes every UILocalize found, refreshes the main-menu panels and
 * closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class MultiLanguage : SerializedMonoBehaviour
{
    [SerializeField] private Dictionary<string, ElementMultiLanguage> listLanguage;
    [SerializeField] private Transform tranIconSelected;
    [SerializeField] private Button btClose;
    private string currentlanguage;

    void Start()
    {
        // Defaults to English when no preference is stored; a stored name that is missing from the
        // dictionary throws KeyNotFoundException.
        currentlanguage = PlayerPrefs.GetString("Language", "English");
        // Passing false keeps the marker's local position and scale relative to its new parent.
        tranIconSelected.SetParent(listLanguage[currentlanguage].transform, false);
        btClose.onClick.AddListener(Close);
    }
    public Sprite GetSpriteCurrentLanguage()
    {
        string language = PlayerPrefs.GetString("Language", "English");
        return listLanguage[language].SprLanguage();
    }

    public void SetLanguage(string language)
    {
        SingletonUICanvas<WaitingCanvas>.Instance.Show(string.Empty, null, 0.5f);
        currentlanguage = language;
        tranIconSelected.SetParent(listLanguage[currentlanguage].transform, false);

        // FindObjectsOfType returns only active objects, so inactive labels are not refreshed in
        // this pass.
        UILocalize[] uiLocalizes = FindObjectsOfType<UILocalize>();

        for (int i = 0; i < uiLocalizes.Length; i++)
        {
            uiLocalizes[i].OnLocalize();
        }

        if (UIMainMenuController.Instance.optionController.uiProfile != null)
            UIMainMenuController.Instance.optionController.uiProfile.InitHonor();

        UIMainMenuController.Instance.optionController.settingPanel.UpdateUI();
        UIMainMenuController.Instance.uiTopMainMenu.UpdateUI();
        UIMainMenuController.Instance.questController.UpdateUIQuest();
        Close();
    }


    private void Close()
    {
        UIMainMenuController.Instance.optionController.settingPanel.Language(false);
    }
    
}
