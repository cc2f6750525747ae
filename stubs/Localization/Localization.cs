// Replacement for NGUI localisation (Localization, UILocalize): per-language key tables (CSV), the selected language kept in PlayerPrefs "Language"; a missing key reads as itself.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Localization
{
    private static readonly Dictionary<string, string[]> table = new Dictionary<string, string[]>();
    private static string[] languages = new string[0];
    private static string current;
    private static int column = -1;

    public static string[] knownLanguages { get { return languages; } }

    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(current))
                current = PlayerPrefs.GetString("Language", languages.Length > 0 ? languages[0] : "English");
            return current;
        }
        set
        {
            bool changed = current != value;
            current = value;
            column = Array.IndexOf(languages, value);
            PlayerPrefs.SetString("Language", value);
            if (changed) foreach (UILocalize l in UnityEngine.Object.FindObjectsOfType<UILocalize>()) l.OnLocalize();
        }
    }

    // Loads a table: first row "KEY,<language>,<language>...", then one row per key (quoted fields allowed).
    public static void LoadCSV(string csv)
    {
        List<List<string>> rows = ParseCsv(csv);
        if (rows.Count == 0) return;
        List<string> header = rows[0];
        languages = header.GetRange(1, header.Count - 1).ToArray();
        table.Clear();
        for (int i = 1; i < rows.Count; i++)
        {
            List<string> r = rows[i];
            if (r.Count == 0 || string.IsNullOrEmpty(r[0])) continue;
            string[] values = new string[languages.Length];
            for (int j = 0; j < values.Length; j++) values[j] = j + 1 < r.Count ? r[j + 1] : null;
            table[r[0]] = values;
        }
        column = Array.IndexOf(languages, language);
    }

    public static string Get(string key)
    {
        if (key == null) return null;
        if (column < 0 && languages.Length > 0) column = Array.IndexOf(languages, language);
        if (column >= 0 && table.TryGetValue(key, out string[] values) && !string.IsNullOrEmpty(values[column]))
            return values[column];
        return key;
    }

    private static List<List<string>> ParseCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = false;
                else cell.Append(c);
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(cell.ToString()); cell.Clear();
                rows.Add(row); row = new List<string>();
            }
            else cell.Append(c);
        }
        if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
        return rows;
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
