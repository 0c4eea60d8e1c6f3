/*
 * A dialog with a text and accept and cancel buttons whose click targets are set at run time. It
 * hides itself on Awake. show reactivates all children through Gui and then applies the remembered
 * button choices, so showAcceptBtn and showCancelBtn can be called either before or while the
 * window is open. The AlertText label's active state is how the class tells whether the window is
 * open.
 */
using UnityEngine;

public class AlertWindowGUI : Gui
{
    public Vector2 Relative_Offset;
    public UILabel acceptText;
    public UILabel cancelText;
    public GameObject acceptButton;
    public GameObject cancelButton;

    private UILabel _alertText;
    private bool _showAccept = true;
    private bool _showCancel = true;

    public string text
    {
        get { return _alertText.text; }
        set { _alertText.text = value; }
    }

    protected override void Awake()
    {
        base.Awake();
        _alertText = getComponentInChildren<UILabel>("AlertText");
        hide();
    }

    public override void show()
    {
        base.show();
        acceptButton.SetActive(_showAccept);
        cancelButton.SetActive(_showCancel);
    }

    public void showAcceptBtn(bool show)
    {
        _showAccept = show;
        if (_alertText.gameObject.activeSelf) acceptButton.SetActive(show);
    }

    public void showCancelBtn(bool show)
    {
        _showCancel = show;
        if (_alertText.gameObject.activeSelf) cancelButton.SetActive(show);
    }

    /// <summary>
    /// For example, setAcceptBtnFunction(act, "onOk") makes an accept click call onOk on act's
    /// object through SendMessage.
    /// </summary>
    public void setAcceptBtnFunction(Activity act, string fn)
    {
        setButtonFunction(acceptButton, act, fn);
    }

    public void setCancelBtnFunction(Activity act, string fn)
    {
        setButtonFunction(cancelButton, act, fn);
    }

    private void setButtonFunction(GameObject button, Activity act, string fn)
    {
        ButtonSendMessage message = button.GetComponent<ButtonSendMessage>();
        message.target = act.gameObject;
        message.message = fn;
    }

    /// <summary>
    /// Places the window as a fraction of the screen size and keeps its depth. Example: an offset
    /// of (0.5, -0.25) on an 800x600 screen gives x 400 and y -150.
    /// </summary>
    public void resize()
    {
        transform.localPosition = new Vector3(Relative_Offset.x * Screen.width, Relative_Offset.y * Screen.height, transform.localPosition.z);
    }
}
