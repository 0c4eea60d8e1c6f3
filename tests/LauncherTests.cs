/*
 * Follows the launch in scene 0 through the version check, against the loopback web services or a
 * one-route listener. The cases are an up-to-date version, an optional update, an obligatory
 * update, a bad hash, an error status, no connection and a timeout. Each case ends at the main
 * scene or at the update window. WaitLog runs frames until a text reaches Log and fails naming
 * that text. The last two tests use the launcher preferences and the MAC address directly.
 */
using System;
using System.Diagnostics;
using System.Net;
using UnityEngine;
using Xunit;

public class LauncherTests : EngineTest
{
    static bool Shown(string name) { return GameObject.Find(name) != null; }
    static bool MainScene() { return Shown("MainActivity"); }

    void WaitLog(string text, float seconds = 5) { Assert.True(Host.RunUntil(() => Log.Contains(text), seconds), "no log: " + text); }

    [Fact]
    public void UpToDateVersionGoesOnToTheMainScene()
    {
        StartWebServices();
        Host.LoadScene(0);
        Host.Frame();
        // The loading icon shows until the answer arrives.
        Assert.True(Shown("LoadingWindowGUI/Icon"));
        WaitLog("Estas actualizado");
        Assert.False(Shown("LoadingWindowGUI/Icon"));
        Assert.True(Host.RunUntil(MainScene, 8));
        // A finished launch stores IsFirstTime 1, and CommonData survives a reload of scene 0 as
        // the same instance.
        Assert.Equal(1, PlayerPrefs.GetInt("IsFirstTime"));
        CommonData data = CommonData.instance;
        Host.LoadScene(0);
        Assert.True(data == CommonData.instance && data != null);
    }

    [Fact]
    public void OptionalUpdateOpensTheStoreOrGoesOnLater()
    {
        StartWebServices();
        Host.LoadScene(0);
        // The web services answer 1 for a version below publishedVersion and not below
        // lowestVersion, which is expected to reach the optional update here.
        CommonData.instance.CurrentVersion = "1.0.5";
        Assert.True(Host.RunUntil(() => Shown("LaterButton"), 5));
        Assert.Contains("Actualización opcional", Log);
        Assert.False(Shown("LoadingWindowGUI/Icon"));
        Assert.True(Host.Click(GameObject.Find("UpdateButton")));
        Assert.Contains("OpenURL: " + CommonData.instance.androidStore_URL, Log);
        Assert.True(Host.Click(GameObject.Find("LaterButton")));
        Assert.False(Shown("UpdateButton"));
        Assert.True(Host.RunUntil(MainScene, 5));
    }

    [Fact]
    public void ObligatoryUpdateHasNoLater()
    {
        StartWebServices();
        Host.LoadScene(0);
        // 0.9 is expected below lowestVersion, so the answer is 2 and the PC store link is the
        // download page.
        CommonData.instance.CurrentVersion = "0.9";
        CommonData.instance.platform = CommonData.platform_Types.PC_WIN;
        Assert.True(Host.RunUntil(() => Shown("UpdateButton"), 5));
        Assert.Contains("Actualización obligatoria", Log);
        Assert.False(Shown("LaterButton"));
        Host.Click(GameObject.Find("UpdateButton"));
        Assert.Contains("OpenURL: " + CommonData.instance.download_web, Log);
        // Sending "later" leaves the obligatory update window open.
        LightUpdateWindowActivity.instance.SendMessage("later");
        Assert.True(Shown("UpdateButton"));
    }

    [Fact]
    public void InvalidHashIsLoggedAndTheLaunchGoesOn()
    {
        StartWebServices();
        Host.LoadScene(0);
        CommonData.instance.platform = CommonData.platform_Types.PC_MAC; // idPlatform is clamped to 4, the hash keeps 5
        // The mismatched hash makes the web services answer -2, which is logged while the launch
        // continues.
        WaitLog("Error: invalid hash");
        Assert.False(Shown("LoadingWindowGUI/Icon") || Shown("UpdateButton"));
        Assert.True(Host.RunUntil(MainScene, 8));
    }

    [Fact]
    public void ErrorStatusIsLoggedAndTheLaunchGoesOn()
    {
        using HttpListener server = LauncherNet.Listen("/checkVersion", "{\"status\":\"422\"}");
        // A route answering status 422 is logged with its code, and the launch continues.
        Host.LoadScene(0);
        WaitLog("Error: Error check version ERROR: 422");
        Assert.False(Shown("LoadingWindowGUI/Icon"));
        Assert.True(Host.RunUntil(MainScene, 8));
    }

    [Fact]
    public void NoConnectionGoesOn()
    {
        // With the port closed the connection error is logged and the main scene still follows.
        LauncherNet.Closed();
        Host.LoadScene(0);
        Assert.True(Host.RunUntil(MainScene, 8));
        Assert.Contains("Error en la conexion cliente->WebService", Log);
    }

    [Fact]
    public void NoAnswerIn5SecondsGoesOnAndALateAnswerIsIgnored()
    {
        Application.platform = RuntimePlatform.WindowsPlayer;
        using HttpListener server = LauncherNet.Listen("/checkVersion", "{\"status\":\"200\",\"response\":\"2\"}", 6500);
        Host.Frame(); // Time.deltaTime counts from now, as at a real start
        // The launcher gives up after about 5 s, at least 4.9, and on the Windows player moves to
        // the code screen. Three seconds later the answer 2 has still not opened the obligatory
        // update.
        Stopwatch watch = Stopwatch.StartNew();
        Host.LoadScene(0);
        WaitLog("Error: Timeout", 60);
        Assert.InRange(watch.Elapsed.TotalSeconds, 4.9, 60);
        Assert.Contains("PANTALLA DE CODIGO", Log);
        Host.Run(3);
        Assert.DoesNotContain("Actualización obligatoria", Log);
    }

    [Fact]
    public void LauncherPreferencesSurviveARestart()
    {
        // Starts with no stored launcher preferences.
        Assert.True(Launcher_PlayerPrefsManager.IsFirstTime());
        Assert.False(Launcher_PlayerPrefsManager.HasKeyCode() || Launcher_PlayerPrefsManager.HasKeyCodeHash());
        Launcher_PlayerPrefsManager.SetMac("0A:1B:2C:3D:4E:5F");
        Launcher_PlayerPrefsManager.SetKeyCode("CODE");
        Launcher_PlayerPrefsManager.SetKeyCodeHash("hash");
        Launcher_PlayerPrefsManager.EnterFirstTime();
        Launcher_PlayerPrefsManager.SetCampaignState(7, Launcher_PreloadAd.CampaignState.DISABLED);
        Launcher_PlayerPrefsManager.SetViewDayOfYear(7, 123);
        string folder = Application.persistentDataPath;
        // Another persistentDataPath makes IsFirstTime true again, so the values live under that
        // folder; restoring the path brings them back.
        Application.persistentDataPath = folder + "-other";
        Assert.True(Launcher_PlayerPrefsManager.IsFirstTime());
        Application.persistentDataPath = folder;
        Assert.Equal("0A:1B:2C:3D:4E:5F", Launcher_PlayerPrefsManager.GetMac());
        Assert.True(Launcher_PlayerPrefsManager.HasKeyCode() && Launcher_PlayerPrefsManager.HasKeyCodeHash());
        Assert.False(Launcher_PlayerPrefsManager.IsFirstTime());
        Assert.Equal(Launcher_PreloadAd.CampaignState.DISABLED, Launcher_PlayerPrefsManager.GetCampaignState(7));
        Assert.Equal(123, Launcher_PlayerPrefsManager.GetViewDayOfYear(7));
        // A campaign with nothing stored reads as ENABLED.
        Assert.Equal(Launcher_PreloadAd.CampaignState.ENABLED, Launcher_PlayerPrefsManager.GetCampaignState(8));
    }

    [Fact]
    public void MacAddressComesFromTheAndroidStandIn()
    {
        Host.LoadScene(0);
        // Two calls give the same address, six colon-separated pairs of upper-case hex.
        string mac = CommonData.instance.ReturnMacAddress();
        Assert.Matches("^([0-9A-F]{2}:){5}[0-9A-F]{2}$", mac);
        Assert.Equal(mac, CommonData.instance.ReturnMacAddress());
    }
}
