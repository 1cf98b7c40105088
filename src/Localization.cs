using System.Collections.Generic;
using UnityEngine;

// Texts of the game by language, read from Resources/Localization.csv: a header row "Key,<language>,..."
// with languages named as Settings.GetLanguage() names them, then one row per key.
public static class Localization
{
    private const string DefaultLanguage = "English";

    // language -> key -> text
    private static Dictionary<string, Dictionary<string, string>> _texts;

    public static void Initialize()
    {
        CsvSheet sheet = new CsvSheet(Resources.Load<TextAsset>("Localization").text);
        var texts = new Dictionary<string, Dictionary<string, string>>();
        CsvRow header = sheet[0];
        for (int i = 1; i < header.Count; i++)
            texts[header[i]] = new Dictionary<string, string>();

        for (int r = 1; r < sheet.Count; r++)
        {
            CsvRow row = sheet[r];
            // Blank lines give a single empty field.
            if (row.Count < 2)
                continue;
            for (int i = 1; i < header.Count && i < row.Count; i++)
                texts[header[i]][row[0]] = row[i];
        }
        _texts = texts;
    }

    public static bool IsInitialized()
    {
        return _texts != null;
    }

    /// <summary>
    /// Unknown languages use English; a missing key gives the key itself.
    /// </summary>
    public static string GetString(string language, string key)
    {
        if (_texts == null)
            return key;
        Dictionary<string, string> table;
        if (language == null || !_texts.TryGetValue(language, out table))
            table = _texts[DefaultLanguage];
        string text;
        return table.TryGetValue(key, out text) ? text : key;
    }
}
