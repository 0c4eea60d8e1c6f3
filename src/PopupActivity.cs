/*
 * Shows a one-button message popup: Awake finds the popup GUI with its label and button once,
 * ShowPopupOneButton fills the text and sets the button's target and message before opening, and
 * ClosePopup closes it. The GUI is shown or hidden, and the state set, only when the base class
 * init or finish returns true.
 */
using UnityEngine;

public class PopupActivity : Activity
{
    protected static Activity _instance;
    public static PopupActivity instance { get { return (PopupActivity)getInstanceFromParent("PopupActivity", ref _instance); } }

    private Gui _popupGUI_Control;
    private UILabel _popupText;
    private ButtonSendMessage _popupButton;

    void Awake()
    {
        ActivityManager.getInstance().addActivityToExceptionList(this);
        _popupGUI_Control = GameObject.Find("PopupGUI").GetComponent<Gui>();
        _popupText = _popupGUI_Control.getComponentInChildren<UILabel>("PopupText");
        _popupButton = _popupGUI_Control.getComponentInChildren<ButtonSendMessage>("PopupButton");
    }

    public override bool init()
    {
        if (!base.init())
        {
            return false;
        }
        _popupGUI_Control.show();
        setState = State.OPENED;
        return true;
    }

    public override bool finish()
    {
        if (!base.finish())
        {
            return false;
        }
        _popupGUI_Control.hide();
        setState = State.CLOSED;
        return true;
    }

    public void ShowPopupOneButton(string text, GameObject target, string method, bool fixArabic)
    {
        // The text is set before init, so the popup opens with the new message.
        _popupText.text = fixArabic ? ArabianThingie.Fix(text) : text;
        _popupButton.target = target;
        _popupButton.message = method;
        init();
    }

    public void ClosePopup()
    {
        finish();
    }
}
