/*
 * Drives the main scene through the engine host and checks the main toolbar, the options screen
 * and the alert window. Each test loads scene 1 on a chosen platform and runs a frame. It then
 * clicks named objects, presses keys or calls activities directly. Start, Click and OpenOptions
 * are the shared steps, and OpenOptions needs Start first because it clicks the toolbar's options
 * button. Objects are looked up by name with GameObject.Find, so a null result stands for a screen
 * that is closed or hidden.
 */
using System.Linq;
using ArabicSupport;
using UnityEngine;
using Xunit;

public class MainSceneTests : EngineTest
{
    /// <summary>
    /// The platform is set before the scene loads, so code run in the first frame sees it. Android
    /// is the default and gives the tablet alert window; WindowsPlayer gives the plain
    /// AlertWindowGUI.
    /// </summary>
    static MainActivity Start(RuntimePlatform platform = RuntimePlatform.Android)
    {
        Application.platform = platform;
        Host.LoadScene(1);
        Host.Frame();
        return MainActivity.getInstance();
    }

    /// <summary>
    /// The bool from Host.Click is what the freeze tests assert on: it is false for a control that
    /// refuses the click.
    /// </summary>
    static bool Click(string name) { return Host.Click(GameObject.Find(name)); }

    /// <summary>
    /// One frame has to pass after the click before the options GUI can be found by name.
    /// </summary>
    static OptionsGUI OpenOptions()
    {
        Click("OptionsButton");
        Host.Frame();
        return Find<OptionsGUI>("OptionsGUI");
    }

    [Fact]
    public void MainStartOnAndroidWiresToolbarAndEscapeGoesBack()
    {
        MainActivity main = Start();
        // Each toolbar button must target the main activity's object, since UIButtonMessage sends
        // its function to that target.
        foreach (string b in new[] { "LearnButton", "OptionsButton", "QuitButton" })
            Assert.Same(main.gameObject, Find<UIButtonMessage>(b).target);
        OpenOptions();
        // Opening options hides the toolbar, so LearnButton is no longer found.
        Assert.Null(GameObject.Find("LearnButton"));
        // Escape closes the options screen, and after one frame main is open again and the toolbar
        // is back.
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(Activity.State.CLOSED, AnatomyOptionsActivity.instance.state);
        Assert.Null(GameObject.Find("SoundToggle"));
        Assert.Equal(Activity.State.OPENED, main.state);
        Assert.NotNull(GameObject.Find("LearnButton"));
    }

    [Fact]
    public void ToolbarButtonsSendTheirFunctions()
    {
        Start();
        bool home = false;
        // Learn is checked through the home-request callback rather than through a scene change.
        ActivityManager.getInstance().OnHomeRequestTrigger = () => home = true;
        Click("LearnButton");
        Assert.True(home);
        Click("QuitButton");
        Assert.True(Host.quit);
        // Quit is both flagged on the host and written to the captured log.
        Assert.Contains("Application.Quit", Log);
        Click("OptionsButton");
        Assert.Equal(Activity.State.OPENED, AnatomyOptionsActivity.instance.state);
        Assert.NotNull(GameObject.Find("SoundToggle"));
    }

    [Fact]
    public void ToolbarShowUnhighlightsAndRefreshUsesTheLanguage()
    {
        Start();
        MainToolbarGUI toolbar = Find<MainToolbarGUI>("MainToolbarGUI");
        UILabel label = Find<UILabel>("LearnButton/Label");
        // Button 1 shows with an alpha of 0, a black label and an icon in the button's pressed
        // colour.
        Assert.Equal(0f, toolbar.button_1.GetComponent<UISprite>().color.a);
        Assert.Equal(Colors.black, label.color);
        Assert.Equal(toolbar.button_1.GetComponent<ButtonToolbar>().pressed, Find<UISprite>("APRENDE_Icon").color);
        Assert.Equal("LEARN", label.text);
        // The label keeps its old text until refresh runs; with ES the text becomes APRENDE.
        AppPlayerPrefs.language = "ES";
        toolbar.refresh();
        Assert.Equal("APRENDE", label.text);
    }

    [Fact]
    public void ToolbarFreezeKeepsQuitActive()
    {
        Start();
        MainToolbarGUI toolbar = Find<MainToolbarGUI>("MainToolbarGUI");
        toolbar.freeze();
        // || stops at the first true, so OptionsButton is only tried once Learn has been refused.
        Assert.False(Click("LearnButton") || Click("OptionsButton"));
        Assert.True(Click("QuitButton"));
        Assert.True(Host.quit);
        // After unfreeze the other buttons take clicks again.
        toolbar.unfreeze();
        Assert.True(Click("OptionsButton"));
    }

    [Fact]
    public void OptionsLanguageButtonsSwitchLanguageSpriteAndTexts()
    {
        Start();
        OptionsGUI gui = OpenOptions();
        // The sprite, button, code and title arrays run in parallel: index i is the language under
        // test. Arabic's expected title goes through ArabicFixer, so it matches the text as the
        // GUI holds it.
        UISprite[] sprites = { gui.spanishSprite, gui.arabicBackground, gui.greekSprite, gui.portugueseBrSprite, gui.englishSprite };
        string[] buttons = { "SpanishButton", "ArabicButton", "GreekButton", "PortugueseBrButton", "EnglishButton" };
        string[] codes = { "ES", "AR", "EL", "PT_BR", "EN" };
        string[] titles = { "Opciones", ArabicFixer.Fix("الخيارات"), "Επιλογές", "Opções", "Options" };
        for (int i = 0; i < 5; i++)
        {
            Assert.True(Click(buttons[i]));
            // The loading label appears at once, but the language code changes only later, so
            // RunUntil waits for it with a limit of 5.
            Assert.NotNull(GameObject.Find("LoadingLabel"));
            Assert.True(Host.RunUntil(() => AppPlayerPrefs.language == codes[i], 5));
            // Exactly one flag sprite is active, the one at index i; for example, after
            // ArabicButton only index 1, the arabic background, is on.
            Assert.Equal(new[] { i }, Enumerable.Range(0, 5).Where(j => sprites[j].gameObject.activeSelf));
            Assert.Equal(titles[i], gui.titleLabel.text);
            Assert.Null(GameObject.Find("LoadingLabel"));
        }
        // English is already set by the last pass, so clicking it again shows no loading label.
        Click("EnglishButton");
        Assert.Null(GameObject.Find("LoadingLabel"));
    }

    [Fact]
    public void OptionsSoundToggleMutesAndSavesFromTheFirstClick()
    {
        Start();
        OptionsGUI gui = OpenOptions();
        // The very first click already turns sound off and mutes the sound manager's AudioSource;
        // the second click turns it back on.
        Click("SoundToggle");
        Assert.False(AppPlayerPrefs.sound);
        AudioSource audio = SoundManagerActivity.instance.GetComponent<AudioSource>();
        Assert.True(audio.mute);
        Assert.Equal("Off", gui.toggleLabel.text);
        Click("SoundToggle");
        Assert.True(AppPlayerPrefs.sound);
        Assert.False(audio.mute);
    }

    [Fact]
    public void OptionsFreezeAndUnfreezeTheColliders()
    {
        Start();
        OpenOptions();
        AnatomyOptionsActivity options = AnatomyOptionsActivity.instance;
        // freeze sets the FROZEN condition and makes both the toggle and the language buttons
        // refuse clicks.
        options.freeze();
        Assert.Equal(Activity.Condition.FROZEN, options.condition);
        Assert.False(Click("SoundToggle") || Click("SpanishButton"));
        options.unfreeze();
        Assert.Equal(Activity.Condition.RUNNING, options.condition);
        Assert.True(Click("SoundToggle"));
        Assert.False(AppPlayerPrefs.sound);
    }

    [Fact]
    public void OptionsFillColorsThenInitAppliesThem()
    {
        Start();
        // Eleven distinct colours: c[k] has red (k+1)/20, so c[0] is (0.05, 0.5, 0.25).
        Color[] c = Enumerable.Range(1, 11).Select(i => new Color(i / 20f, 0.5f, 0.25f)).ToArray();
        AnatomyOptionsActivity.instance.FillColors(c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[7], c[8], c[9], c[10]);
        OptionsGUI g = OpenOptions();
        // Colours given before the screen opens are applied when it initialises. c[3] serves both
        // the sound and language labels and c[6] both icons; c[7] to c[10] aren't checked here.
        Assert.Equal(new[] { c[0], c[1], c[2], c[3], c[3], c[4], c[5], c[6], c[6] },
            new[] { g.background.color, g.headerBox.color, g.titleLabel.color, g.soundLabel.color, g.languageLabel.color,
                g.toggleSprite.color, g.toggleLabel.color, g.icons[0].color, g.icons[1].color });
    }

    [Fact]
    public void AlertWithButtonsOnTabletSendsAcceptAndCloseUnfreezes()
    {
        MainActivity main = Start();
        // main is frozen first, so closing the alert has something to unfreeze.
        main.freeze();
        // The flags show accept but not cancel. Accepting sends quitButton to main, which quits.
        AlertWindowActivity.showAlertWindow(main, "Sure?", true, false, "quitButton", "learnButton");
        AlertWindowActivity.setAcceptBtnText("Yes");
        AlertWindowActivity.setCancelBtnText("No");
        AlertWindowGUI gui = Find<AlertWindowGUI>("AlertWindowTabletGUI");
        Assert.Equal("Sure?", Find<UILabel>("AlertWindowTabletGUI/AlertText").text);
        Assert.Equal("Yes", Find<UILabel>("AcceptButton/Label").text);
        Assert.Equal("No", gui.cancelText.text);
        Assert.False(gui.cancelButton.activeSelf);
        Assert.Null(GameObject.Find("AlertWindowGUI/AlertText"));
        // While the alert is up, the toolbar refuses clicks and main stays open.
        Assert.False(Click("OptionsButton"));
        Assert.Equal(Activity.State.OPENED, main.state);
        Assert.True(Host.Click(gui.acceptButton));
        Assert.True(Host.quit);
        // Showing again with only a message hides the accept button.
        AlertWindowActivity.showAlertWindow(main, "Done");
        Assert.False(gui.acceptButton.activeSelf);
        // Closing from the activity that opened the alert returns main to RUNNING without logging
        // an error.
        AlertWindowActivity.closeAlertWindow(main);
        Assert.Equal(Activity.Condition.RUNNING, main.condition);
        Assert.False(gui.acceptButton.activeSelf);
        Assert.True(Click("OptionsButton"));
        Assert.DoesNotContain("Error", Log);
    }

    [Fact]
    public void AlertWithoutButtonsOnPCAndClosedByAnotherActivityLogsAnError()
    {
        // On a PC player the plain window is used, and with no flags neither button shows.
        MainActivity main = Start(RuntimePlatform.WindowsPlayer);
        AlertWindowActivity.showAlertWindow(main, "Wait");
        AlertWindowGUI gui = Find<AlertWindowGUI>("AlertWindowGUI");
        Assert.Equal("Wait", Find<UILabel>("AlertWindowGUI/AlertText").text);
        Assert.False(gui.acceptButton.activeSelf || gui.cancelButton.activeSelf);
        Assert.Null(GameObject.Find("AlertWindowTabletGUI/AlertText"));
        AnatomyOptionsActivity options = AnatomyOptionsActivity.instance;
        options.freeze();
        // Closing from a different activity logs a Spanish error, yet the window still closes and
        // the caller is left RUNNING.
        AlertWindowActivity.closeAlertWindow(options);
        Assert.Contains("Error: La ventana de alertas esta siendo cerrada por una actividad diferente", Log);
        Assert.Equal(Activity.Condition.RUNNING, options.condition);
        Assert.Null(GameObject.Find("AlertWindowGUI/AlertText"));
    }
}
