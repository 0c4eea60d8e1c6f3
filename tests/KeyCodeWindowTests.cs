/*
 * Drives the PC key-code window in scene 0, opened by OpenWindow on a Windows player with the
 * loopback web services and no stored key. Type gives the input a selected frame before setting
 * its text. Send clicks Enter and hands over to Popup, which closes the result popup and returns
 * its title. The tests check the upper-cased code, the refusal and error popups, the language list
 * and the Escape key.
 */
using System.Net;
using ArabicSupport;
using UnityEngine;
using Xunit;

public class KeyCodeWindowTests : EngineTest
{
    UIInput input;

    // PC without a stored key: the up-to-date launch opens the key window.
    void OpenWindow()
    {
        Application.platform = RuntimePlatform.WindowsPlayer;
        StartWebServices();
        Host.LoadScene(0);
        Assert.True(Host.RunUntil(() => GameObject.Find("EnterButton") != null, 5));
        Host.Frame();
        // After the window shows, the loading icon is expected gone.
        Assert.Null(GameObject.Find("LoadingWindowGUI/Icon"));
        input = Find<UIInput>("KeyCodeInput");
    }

    void Type(string code)
    {
        input.isSelected = true;
        Host.Frame();
        input.value = code;
    }

    // Waits for the popup, closes it, returns its title.
    string Popup()
    {
        Assert.True(Host.RunUntil(() => GameObject.Find("PopUpTitle") != null, 5));
        Assert.Null(GameObject.Find("LoadingWindowGUI/Icon"));
        string title = Find<UILabel>("PopUpTitle").text;
        Assert.True(Host.Click(GameObject.Find("PopUpButtonSprite")));
        Assert.Null(GameObject.Find("PopUpSprite"));
        return title;
    }

    string Send(string code)
    {
        Type(code);
        Assert.True(Host.Click(GameObject.Find("EnterButton")));
        return Popup();
    }

    [Fact]
    public void TypedCodeIsUpperCasedSentAndRefused()
    {
        OpenWindow();
        Assert.Equal("EXAMPLE APP", Find<UILabel>("Title").text);
        // An empty code with Enter sends nothing, so no "Verificando codigo" line.
        Type("");
        Host.Click(GameObject.Find("EnterButton"));
        Host.Frame();
        Assert.DoesNotContain("Verificando codigo", Log);
        // The web services refuse every licence with 403, shown as "Incorrect code"; the label
        // shows the typed code upper-cased.
        Assert.Equal("Incorrect code", Send("abc-123"));
        Assert.Equal("ABC-123", Find<UILabel>("KeyCodeInput/Label").text);
        Assert.Contains("Verificando codigo", Log);
        // Return also submits after the typed text has sat for a second.
        Type("xyz");
        Host.Run(1f);
        Input.PressKey(KeyCode.Return);
        Host.Frame();
        Assert.Contains("ENTER PULSADO", Log);
        Assert.Equal("Incorrect code", Popup());
        Host.Click(GameObject.Find("ContactButton"));
        Assert.Contains("OpenURL: " + CommonData.instance.contactLink, Log);
        Assert.Equal("", PlayerPrefs.GetString("KeyCode"));
    }

    [Fact]
    public void LicenceErrorsShowTheirPopups()
    {
        OpenWindow();
        // Status 420 gives "Code limit reached", a body that is not JSON gives "Unknown error",
        // and a closed port gives "No internet connection". None of them stores a key or opens the
        // main scene.
        using (LauncherNet.Listen("/getLicense", "{\"status\":\"420\"}")) Assert.Equal("Code limit reached", Send("a1"));
        using (LauncherNet.Listen("/getLicense", "no json")) Assert.Equal("Unknown error", Send("a2"));
        LauncherNet.Closed();
        Assert.Equal("No internet connection", Send("a3"));
        Assert.Equal("", PlayerPrefs.GetString("KeyCode"));
        Assert.Null(GameObject.Find("MainActivity"));
    }

    [Fact]
    public void LanguageListSwitchesLanguageAndTexts()
    {
        AppPlayerPrefs.language = "ES";
        OpenWindow();
        UIPopupList list = Find<UIPopupList>("LanguageList");
        // Item names follow the current language, ES.
        Assert.Equal(new[] { "Inglés", "Español", "Árabe" }, list.items);
        Assert.Equal("ES", AppPlayerPrefs.language);
        Assert.Equal("Idioma", Find<UILabel>("LanguageLabel").text);
        // Choosing the third item switches to AR and runs the description through ArabicFixer.
        list.value = list.items[2];
        Assert.Equal("AR", AppPlayerPrefs.language);
        Assert.Equal(ArabicFixer.Fix(Language.Get("keyCodePCMAC_description_txt", "Cloud")), Find<UILabel>("Description").text);
        list.value = list.items[0];
        Assert.Equal("EN", AppPlayerPrefs.language);
        Assert.Equal("Language", Find<UILabel>("LanguageLabel").text);
        Assert.Equal("Enter", Find<UILabel>("EnterButton/Label").text);
    }

    [Fact]
    public void EscapeQuitsExceptOnMetro()
    {
        OpenWindow();
        // On the WSA x86 player Escape is ignored; back on Windows it quits.
        Application.platform = RuntimePlatform.WSAPlayerX86;
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.False(Host.quit);
        Application.platform = RuntimePlatform.WindowsPlayer;
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.quit);
        Assert.Contains("Application.Quit", Log);
    }
}
