/*
 * Holds the key window's widgets and sets their texts. KeyCodeWindowActivity wires their behaviour
 * through initButtons and calls refresh after a language change.
 */
using UnityEngine;
using ArabicSupport;

public class KeyCodeWindowGUI : Gui
{
	
	public UILabel titleGame;
    public GameObject button;
    public UIInput keyCodeInput;
    public Color caretColor;
    public UILabel enterButtonLabel;
    public GameObject popUp;
    public UILabel popUpTitle;
    public UILabel popUpButton;

    public UIPopupList languagePopUpList;
    public UILabel languageLabel;

    public UILabel licenseTextDesc;

    public UITexture uitexture;

    public ButtonSendMessage buttonContactUs;
    private UILabel labelPassword;
    public UILabel labelLink;


	protected override void Awake()
	{
		base.Awake();

        // Applies the inspector colour to the input's caret.
        keyCodeInput.caretColor = caretColor;
	}
	
	void Start ()
	{
		// Shows the application name in upper case and the loader icon.
		titleGame.text = CommonData.instance.ApplicationName.ToUpper();
        uitexture.mainTexture = CommonData.instance.icon144x;

    

        // This is the input's first child label, the same one refresh fills with the prompt text.
        labelPassword = keyCodeInput.transform.GetChild(0).GetComponent<UILabel>();
        labelLink.gameObject.SetActive(false);
    }
    void Update()
    { 
    }

    public void initButtons(GameObject target, string enterkeyCode, string buyCode, string acceptButton)
    {
        // The button field is reused, so after this method it points at the popup's button rather
        // than the enter button.
        button = transform.FindChildByName("EnterButton").gameObject;
        ButtonSendMessage buttonMessage = button.GetComponent<ButtonSendMessage>();
        buttonMessage.target = target;
        buttonMessage.message = enterkeyCode;

        buttonContactUs.target = target;
        buttonContactUs.message = buyCode;

        button = transform.FindChildByName("PopUpSprite").FindChildByName("PopUpButtonSprite").gameObject;
        buttonMessage = button.GetComponent<ButtonSendMessage>();
        buttonMessage.target = target;
        buttonMessage.message = acceptButton;
    }

    public override void refresh()
    {
        languageLabel.text = Language.Get("main_language_txt", "Cloud");
        // Puts the prompt into the input's value, which is why the activity clears it on first
        // selection.
        keyCodeInput.value = Language.Get("keyCodePCMAC_keyCode_txt", "Cloud");
        enterButtonLabel.text = Language.Get("keyCodePCMAC_enter_btn", "Cloud");
        licenseTextDesc.text = Language.Get("keyCodePCMAC_description_txt", "Cloud");
        licenseTextDesc.GetComponent<ArabianThingie>().ForceFix();

        keyCodeInput.transform.GetChild(0).GetComponent<UILabel>().text = Language.Get("keyCodePCMAC_keyCode_txt", "Cloud");
        labelLink.text = Language.Get("keyCodePCMAC_clickHere", "Cloud");
    }
}
