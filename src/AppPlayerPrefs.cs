/*
 * Keeps user settings in PlayerPrefs as 0/1 ints, except language, which goes through Language and
 * is read back as the language's name (such as "AR").
 */
using UnityEngine;

public static class AppPlayerPrefs
{
    public enum Languages { EN, ES, AR, EL, PT_BR }

    public static string language
    {
        get { return Language.CurrentLanguage().ToString(); }
        set { Language.SwitchLanguage(value); }
    }

    public static bool sound
    {
        // Sound defaults to on when nothing has been saved, and so does checkConnectionAR. AR
        // defaults to off.
        get { return PlayerPrefs.GetInt("sound", 1) == 1; }
        set { PlayerPrefs.SetInt("sound", value ? 1 : 0); }
    }

    public static bool AR
    {
        get { return PlayerPrefs.GetInt("AR", 0) == 1; }
        set { PlayerPrefs.SetInt("AR", value ? 1 : 0); }
    }

    // 0 unknown, 1 denied, 2 granted
    public static int iOSARPermision
    {
        get { return PlayerPrefs.GetInt("iOSARPermision", 0); }
        set { PlayerPrefs.SetInt("iOSARPermision", value); }
    }

    public static bool checkConnectionAR
    {
        get { return PlayerPrefs.GetInt("checkConnectionAR", 1) == 1; }
        set { PlayerPrefs.SetInt("checkConnectionAR", value ? 1 : 0); }
    }
}
