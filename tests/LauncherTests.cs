using UnityEngine;
using Xunit;

public class LauncherTests : EngineTest
{
    [Fact]
    public void UpToDateVersionGoesOnToTheMainScene()
    {
        StartWebServices();
        Host.LoadScene(0);
        Assert.True(Host.RunUntil(() => GameObject.Find("MainActivity") != null, 8));
        Assert.Contains("Estas actualizado", Log);
        Assert.Equal(1, PlayerPrefs.GetInt("IsFirstTime"));
    }
}
