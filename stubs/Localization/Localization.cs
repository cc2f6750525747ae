// Replacement for NGUI localisation (Localization, UILocalize): the selected language kept in PlayerPrefs "Language"; no key table ships with the game's code, so a key reads as itself.
using UnityEngine;
using UnityEngine.UI;

public static class Localization
{
    private static string current;

    // The languages of the loaded key tables: none.
    public static string[] knownLanguages { get; } = new string[0];

    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(current))
                current = PlayerPrefs.GetString("Language", "English");
            return current;
        }
        set
        {
            bool changed = current != value;
            current = value;
            PlayerPrefs.SetString("Language", value);
            if (changed) foreach (UILocalize l in UnityEngine.Object.FindObjectsOfType<UILocalize>()) l.OnLocalize();
        }
    }

    public static string Get(string key)
    {
        return key;
    }
}

// Writes Localization.Get(key) into the Text on its GameObject on Start, when enabled again, and when asked.
public class UILocalize : MonoBehaviour
{
    public string key;
    private bool started;

    private void OnEnable()
    {
        if (started) OnLocalize();
    }

    private void Start()
    {
        started = true;
        OnLocalize();
    }

    public void OnLocalize()
    {
        Text label = GetComponent<Text>();
        if (label == null) return;
        if (string.IsNullOrEmpty(key)) key = label.text;
        if (!string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
    }
}
