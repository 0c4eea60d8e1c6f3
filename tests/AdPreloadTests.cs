/*
 * Checks the ad preload on a second launch of scene 0 against the loopback web services. The
 * launcher fetches the campaigns there and picks one from the Campaign_ and WaitingDayOfYear_
 * preferences. Choices stores those preferences for campaigns 1 and 2 and waits for the campaigns
 * log line. It then collects the ids GetAdCampaign returns. The last test serves a campaign whose
 * image does not load and times how long the launcher waits before the main scene.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

public class AdPreloadTests : EngineTest
{
    /// <summary>
    /// Day of year in local time, in the same form the tests store as WaitingDayOfYear_ values and
    /// compare against.
    /// </summary>
    static readonly int today = DateTime.Now.DayOfYear;
    static bool MainScene() { return GameObject.Find("MainActivity") != null; }

    void SecondLaunch()
    {
        // IsFirstTime set to 1 sends the launch down the second-launch path.
        PlayerPrefs.SetInt("IsFirstTime", 1);
        Host.Frame(); // Time.time is now, as at a real start
        Host.LoadScene(0);
    }

    // Launches with campaigns 1 and 2 of the stand-in in these states; the ids GetAdCampaign picks (0: none).
    int[] Choices(int state1, int day1, int state2, int day2)
    {
        StartWebServices();
        PlayerPrefs.SetInt("Campaign_1", state1);
        PlayerPrefs.SetInt("WaitingDayOfYear_1", day1);
        PlayerPrefs.SetInt("Campaign_2", state2);
        PlayerPrefs.SetInt("WaitingDayOfYear_2", day2);
        SecondLaunch();
        Assert.True(Host.RunUntil(() => Log.Contains("disponibles desde el servidor"), 5));
        // Forty calls gather every id the method returns, and ?? 0 stands for a null campaign;
        // Distinct and OrderBy turn them into a sorted set that compares with a fixed array.
        return Enumerable.Range(0, 40).Select(i => Launcher_PreloadAd.instance.GetAdCampaign()?.id ?? 0).Distinct().OrderBy(id => id).ToArray();
    }

    [Fact]
    public void SecondLaunchLoadsTheAdImageBeforeTheMainScene()
    {
        StartWebServices();
        SecondLaunch();
        Assert.True(Host.RunUntil(MainScene, 8));
        Launcher_PreloadAd ad = Launcher_PreloadAd.instance;
        Assert.Contains("Hay campañas disponibles desde el servidor", Log);
        Assert.True(ad.imageAdLoaded && !ad.loadingTimeOut);
        // Width 2 matches the blank.png that the web services give as every campaign's image.
        Assert.Equal(2, ad.adtexture.width);
        Assert.Contains(ad.currentCampaign.id, new[] { 1, 2 });
        // Showing a campaign stores today as its view day.
        Assert.Equal(today, PlayerPrefs.GetInt("WaitingDayOfYear_" + ad.currentCampaign.id));
    }

    [Fact]
    public void EnabledCampaignsComeFirst()
    {
        // Campaign 1 in state 0 is chosen over campaign 2 in state 1, even though campaign 2 was
        // last viewed 8 days ago.
        Assert.Equal(new[] { 1 }, Choices(0, 0, 1, today - 8));
    }

    [Fact]
    public void WaitingCampaignsComeBackAfterSevenDays()
    {
        // Both are in state 1: the one viewed 8 days ago is chosen and the one viewed 7 days ago
        // is not, so more than seven days must pass.
        Assert.Equal(new[] { 1 }, Choices(1, today - 8, 1, today - 7));
    }

    [Fact]
    public void ViewDayWrapsAroundTheYearEnd()
    {
        // Campaign 1 in state 2 is never chosen. Campaign 2 was viewed on the last day of the
        // year, so the gap wraps: today 10 gives 10 days and id 2, while today 5 gives 5 days and
        // no campaign.
        int lastDay = DateTime.IsLeapYear(DateTime.Now.Year) ? 366 : 365;
        Assert.Equal(new[] { today > 7 && today < lastDay ? 2 : 0 }, Choices(2, 0, 1, lastDay));
    }

    [Fact]
    public void LauncherWaitsForTheImageUpTo8Seconds()
    {
        using HttpListener server = LauncherNet.Listen("/communication", "{\"status\":\"200\",\"response\":\"[{\\\"id\\\":1,\\\"image\\\":\\\"{url}images/none.png\\\"}]\"}");
        // The stopwatch covers the whole launch; the main scene is expected no sooner than 8.9 s,
        // with the load timed out and no image.
        Stopwatch watch = Stopwatch.StartNew();
        SecondLaunch();
        Assert.True(Host.RunUntil(MainScene, 60));
        Assert.InRange(watch.Elapsed.TotalSeconds, 8.9, 60);
        Assert.True(Launcher_PreloadAd.instance.isLoadingAd && Launcher_PreloadAd.instance.loadingTimeOut);
        Assert.False(Launcher_PreloadAd.instance.imageAdLoaded);
    }
}
