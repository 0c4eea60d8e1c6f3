/*
 * Static wrappers over PlayerPrefs that keep the device MAC, the license key and its hash, a
 * first-launch flag, and per-campaign ad state and view day.
 */
using UnityEngine;

public class Launcher_PlayerPrefsManager : MonoBehaviour {

    #region MAC
    public static void SetMac(string mac)
    {
        PlayerPrefs.SetString("macDevice", mac);
    }

    public static string GetMac()
    {
        return PlayerPrefs.GetString("macDevice");
    }

    #endregion

    #region KEY CODE
    public static bool HasKeyCode()
    {
        // An empty string counts as missing, which covers both an unset key and a stored empty
        // value.
        if (PlayerPrefs.GetString("KeyCode") == string.Empty)
        {
            return false;
        }

        string key = PlayerPrefs.GetString("KeyCode");

        return true;
    }

    public static void SetKeyCode(string keycode)
    {
        PlayerPrefs.SetString("KeyCode", keycode);
    }

    public static bool HasKeyCodeHash()
    {
        if (PlayerPrefs.GetString("KeyCodeHash") == string.Empty)
        {
            return false;
        }

        return true;
    }

    public static void SetKeyCodeHash(string keycodeHash)
    {
        PlayerPrefs.SetString("KeyCodeHash", keycodeHash);
    }

    #endregion

    public static bool IsFirstTime()
    {
        // An unset key reads as 0, so this returns true until EnterFirstTime stores 1.
        if (PlayerPrefs.GetInt("IsFirstTime") < 1)
        {
            return true;
        }
        return false;
    }

	public static void EnterFirstTime(){
		PlayerPrefs.SetInt("IsFirstTime",1);
	}

    public static void SetCampaignState(int idCampaign, Launcher_PreloadAd.CampaignState campaignState)
    {
        // Each campaign has its own key. For example, id 7 is stored as "Campaign_7". An unset key
        // reads as 0, which is ENABLED.
        PlayerPrefs.SetInt("Campaign_" + idCampaign, (int)campaignState);
    }

	public static Launcher_PreloadAd.CampaignState GetCampaignState(int idCampaign)
    {
		return (Launcher_PreloadAd.CampaignState) PlayerPrefs.GetInt("Campaign_" + idCampaign);
    }

	public static void SetViewDayOfYear(int idCampaign, int dayOfYear)
	{
		// Stores a day of the year (1 to 366) that GetAdCampaign compares against today.
		PlayerPrefs.SetInt("WaitingDayOfYear_" + idCampaign, dayOfYear);
	}

	public static int GetViewDayOfYear(int idCampaign)
	{
		return PlayerPrefs.GetInt("WaitingDayOfYear_" + idCampaign);
	}
}
