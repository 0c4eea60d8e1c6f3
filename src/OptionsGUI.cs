/*
 * Options panel: a sound toggle, five language buttons with selection marks, and texts taken from
 * the "Options" language sheet. It hides itself on Awake. show activates the children, and
 * Gui.show then calls refresh to set the texts. After that, loadSavedStates sets the toggle from
 * PlayerPrefs and marks the current language. Language button clicks are sent to whatever target
 * SetButtonsLanguage is given.
 */
using UnityEngine;

public class OptionsGUI : Gui
{
    public UIToggle toggleSound;
    public bool soundCheck { get { return toggleSound.value; } }

    public GameObject spanishButton;
    public GameObject englishButton;
    public GameObject arabicButton;
    public GameObject greekButton;
    public GameObject portugueseBrButton;

    public UISprite spanishSprite;
    public UISprite englishSprite;
    public UISprite arabicBackground;
    public UISprite greekSprite;
    public UISprite portugueseBrSprite;

    public UILabel loadingLabel;
    public UILabel titleLabel;
    public UILabel soundLabel;
    public UILabel languageLabel;
    public UILabel toggleLabel;

    public UISprite background;
    public UISprite headerBox;
    public UISprite toggleSprite;
    public UISprite[] icons;

    public Color colorBackground = Color.white;
    public Color colorHeaderBox = Color.white;
    public Color colorHeaderLabel = Color.white;
    public Color colorSections = Color.white;
    public Color colorToggle = Color.white;
    public Color colorToggleText = Color.white;
    public Color colorIcons = Color.white;
    public Color colorPopupBackground = Color.white;
    public Color colorPopupSelection = Color.white;
    public Color colorPopupText = Color.white;
    public Color colorBlockedOption = Color.white;

    private const string languageSheetOptions = "Options";

    /// <summary>
    /// refreshToggleLabel is added to the toggle's onChange list, so its on/off text follows the
    /// toggle's value.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        EventDelegate.Add(toggleSound.onChange, refreshToggleLabel);
        hide();
    }

    public override void show()
    {
        base.show();
        loadSavedStates();
    }

    public override void refresh()
    {
        titleLabel.text = getText("options_title");
        soundLabel.text = getText("sound");
        languageLabel.text = getText("language");
        refreshToggleLabel();
    }

    private void refreshToggleLabel()
    {
        toggleLabel.text = getText(toggleSound.value ? "on" : "off");
    }

    /// <summary>
    /// Looks the key up in the "Options" sheet, then shapes the result for Arabic when the language
    /// is "AR".
    /// </summary>
    private string getText(string key)
    {
        return ArabianThingie.Fix(Language.Get(key, languageSheetOptions));
    }

    /// <summary>
    /// Arguments are method names sent to target, in the order Spanish, English, Arabic, Greek,
    /// Brazilian Portuguese.
    /// </summary>
    public void SetButtonsLanguage(GameObject target, string es, string en, string ar, string el, string ptBr)
    {
        setButton(spanishButton, target, es);
        setButton(englishButton, target, en);
        setButton(arabicButton, target, ar);
        setButton(greekButton, target, el);
        setButton(portugueseBrButton, target, ptBr);
    }

    private void setButton(GameObject button, GameObject target, string message)
    {
        ButtonSendMessage buttonMessage = button.GetComponent<ButtonSendMessage>();
        buttonMessage.target = target;
        buttonMessage.message = message;
    }

    /// <summary>
    /// The sound and language labels share colorSections, and every entry of icons gets colorIcons.
    /// </summary>
    public void SetColors()
    {
        background.color = colorBackground;
        headerBox.color = colorHeaderBox;
        titleLabel.color = colorHeaderLabel;
        soundLabel.color = colorSections;
        languageLabel.color = colorSections;
        toggleSprite.color = colorToggle;
        toggleLabel.color = colorToggleText;
        foreach (UISprite icon in icons)
        {
            icon.color = colorIcons;
        }
    }

    /// <summary>
    /// The text is refreshed on every call, and show only decides whether the label is visible.
    /// </summary>
    public void SetLoadingText(bool show, string lang)
    {
        loadingLabel.text = getText("loading");
        loadingLabel.gameObject.SetActive(show);
    }

    /// <summary>
    /// At most one language mark is active. For example, "EL" shows only greekSprite, and a
    /// language outside these five codes shows none.
    /// </summary>
    public void loadSavedStates()
    {
        toggleSound.value = AppPlayerPrefs.sound;
        string language = AppPlayerPrefs.language;
        spanishSprite.gameObject.SetActive(language == "ES");
        englishSprite.gameObject.SetActive(language == "EN");
        arabicBackground.gameObject.SetActive(language == "AR");
        greekSprite.gameObject.SetActive(language == "EL");
        portugueseBrSprite.gameObject.SetActive(language == "PT_BR");
    }
}
