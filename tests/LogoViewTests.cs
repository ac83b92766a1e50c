/*
 * Checks that the Logo scene replaces a stored language with the nation of the current UI culture,
 * then restores the culture and the string table's nation. The "Tables" collection keeps these
 * tests from running in parallel with others that share PlayerPrefs and the string table.
 */
using System;
using System.Globalization;
using System.IO;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;

/// <summary>
/// The Logo scene's language choice, on the shipped 903_SettingLocalizing (the nations it offers).
/// </summary>
[Collection("Tables")]
public class LogoViewTests
{
    static LogoViewTests()
    {
        // A clean PlayerPrefs: set before anything reads Application.persistentDataPath.
        string path = Path.Combine(Path.GetTempPath(), "logoviewtests-" + Guid.NewGuid().ToString("N"));
        // The "N" format writes the Guid as 32 hex digits without hyphens, so each run keeps
        // PlayerPrefs in its own new directory.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
    }

    [Fact]
    public void AnUnsupportedStoredLanguageIsReplacedByTheSystemLanguagesNation()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // The finally block puts back the culture and the ENG nation even when an assertion fails,
        // because StringTableLoader.instance is shared with other tests.
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            PlayerPrefs.SetInt("LANGUAGE", (int)LocalizingNations.THA);

            new GameObject("Logo").AddComponent<LogoView>().Initialize();

            Assert.Equal((int)LocalizingNations.JPN, PlayerPrefs.GetInt("LANGUAGE", 0));
            Assert.Equal(LocalizingNations.JPN, StringTableLoader.instance.localizing);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
            StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);
        }
    }
}
