/*
 * Holds the active localization table and language. Text is looked up by integer ID in a
 * dictionary deserialized from a Resources text asset under Localization/. Every public read first
 * loads the language stored by Game if nothing is loaded yet. SetLanguage reloads the table,
 * raises LanguageChanged and stores the choice back into Game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ClerkGame : MonoBehaviour
{
    public static event Action LanguageChanged;

    static string[] languages = new string[] { "en", "ru", "fr", "de", "ne", "es" };
    static string path = "Localization/";
    static string currentLanguage = "ru";
    static Dictionary<int, string> Localization = new Dictionary<int, string>();

    public static string[] Languages { get { return languages; } }
    
    public static void SetNextLanguage()
    {
        SetLanguage(GetNextLanguage());
    }

    /// <summary>
    /// The saved language is loaded first so the comparison is made against it rather than the
    /// initial default. The method returns true in every case.
    /// </summary>
    public static bool SetLanguage(string language)
    {
        LoadSavedLanguage();
        if (currentLanguage != language)
        {
            LoadLanguage(language);

            if (LanguageChanged != null)
            {
                LanguageChanged();
            }

            Game.SetLanguage(language);
        }
        return true;
    }

    public static string GetText(int ID)
    {
        LoadSavedLanguage();
        if (Localization.ContainsKey(ID))
        {
            string text = Localization[ID];
            if (text != null)
            {
                return text;
            }
        }
        return "## NOT FOUND ##";
    }

    // Until a language is loaded, the one stored by Game is loaded first.
    static void LoadSavedLanguage()
    {
        if (Localization.Count == 0)
        {
            LoadLanguage(Game.GetLanguage());
        }
    }

    public static void LoadLanguage(string language)
    {
        TextAsset localizeAsset = Resources.Load<TextAsset>(path + language);
        Localization = Serializer.Deserialize(new MemoryStream(localizeAsset.bytes));
        currentLanguage = language;
    }

    public static string GetCurrentLanguage()
    {
        LoadSavedLanguage();
        return currentLanguage;
    }

    /// <summary>
    /// From es at index 5, (5 + 1) % 6 wraps to en, and an unknown current language also yields en.
    /// </summary>
    public static string GetNextLanguage()
    {
        LoadSavedLanguage();
        for (int i = 0, imax = languages.Length; i < imax; i++)
        {
            if (languages[i] == currentLanguage)
            {
                return languages[(i + 1) % imax];
            }
        }

        return languages[0];
    }
}
