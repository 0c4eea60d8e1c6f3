// Stand-in for the M2H localization kit: tab-separated sheets in Resources/Languages, current language in PlayerPrefs.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LanguageCode { EN, ES, AR, EL, PT_BR }

public static class Language
{
    private const string prefsKey = "M2H_lastLanguage";
    private static Dictionary<string, List<string[]>> sheets = new Dictionary<string, List<string[]>>();

    public static LanguageCode CurrentLanguage()
    {
        LanguageCode code;
        return Enum.TryParse(PlayerPrefs.GetString(prefsKey, "EN"), out code) ? code : LanguageCode.EN;
    }

    public static void SwitchLanguage(string code)
    {
        PlayerPrefs.SetString(prefsKey, ((LanguageCode)Enum.Parse(typeof(LanguageCode), code)).ToString());
    }

    public static string Get(string key, string sheet)
    {
        List<string[]> rows = LoadSheet(sheet);
        string[] row = rows.Find(r => r[0] == key);
        if (row == null) return key;
        int col = Array.IndexOf(rows[0], CurrentLanguage().ToString());
        string text = col > 0 && col < row.Length ? row[col] : string.Empty;
        return text != string.Empty ? text : (row.Length > 1 ? row[1] : string.Empty);
    }

    // Rows of the sheet, the header (key, EN, ES, ...) first.
    private static List<string[]> LoadSheet(string sheet)
    {
        List<string[]> rows;
        if (sheets.TryGetValue(sheet, out rows)) return rows;
        rows = new List<string[]>();
        TextAsset asset = Resources.Load("Languages/" + sheet) as TextAsset;
        if (asset != null)
        {
            foreach (string line in asset.text.Split('\n'))
            {
                if (line.Trim().Length > 0) rows.Add(line.TrimEnd('\r').Split('\t'));
            }
        }
        sheets[sheet] = rows;
        return rows;
    }
}
