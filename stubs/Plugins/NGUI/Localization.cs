// Stands in for the NGUI interface library: the localization component.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    public static Localization instance { get; private set; }

    public string startingLanguage;
    public TextAsset[] _languages;

    private string mLanguage;
    private Dictionary<string, string> mDictionary = new Dictionary<string, string>();

    // Setting it loads the language's `KEY = text` lines and remembers it in PlayerPrefs "Language".
    public string currentLanguage
    {
        get { return mLanguage; }
        set
        {
            if (string.IsNullOrEmpty(value) || value == mLanguage)
            {
                return;
            }
            TextAsset asset = null;
            if (_languages != null)
            {
                foreach (TextAsset language in _languages)
                {
                    if (language != null && language.name == value)
                    {
                        asset = language;
                    }
                }
            }
            if (asset == null)
            {
                asset = Resources.Load(value, typeof(TextAsset)) as TextAsset;
            }
            if (asset != null)
            {
                // No OnLocalize message is broadcast after loading, unlike NGUI, which sends one
                // so that localized labels refresh.
                Load(value, asset.text);
            }
        }
    }

    private void Awake()
    {
        instance = this;
        currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
        if (mLanguage == null)
        {
            currentLanguage = startingLanguage;
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    // The text for the key in the current language, or the key itself where there is none.
    public string Get(string key)
    {
        string text;
        return key != null && mDictionary.TryGetValue(key, out text) ? text : key;
    }

    private void Load(string language, string text)
    {
        mDictionary.Clear();
        foreach (string raw in (text ?? string.Empty).Split('\n'))
        {
            string line = raw.Trim();
            int eq = line.IndexOf('=');
            if (line.StartsWith("//") || eq <= 0)
            {
                continue;
            }
            mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
        mLanguage = language;
        PlayerPrefs.SetString("Language", language);
    }
}
