using UnityEngine;
using LitJson;

/// <summary>
/// Texts from the table in the "language" bundle.
/// </summary>
public class Language
{
    /// <summary>
    /// The text of key, formatted with args; the key itself when the table lacks it.
    /// </summary>
    public static string Get(string key, params object[] args)
    {
        TextAsset table = LoadManager.GetBundleAsset<TextAsset>("language", "language");
        JsonData texts = table == null ? null : JsonMapper.ToObject(table.text);
        string text = texts != null && texts.ContainsKey(key) ? (string)texts[key] : key;
        return args.Length > 0 ? string.Format(text, args) : text;
    }
}
