/*
 * Activity that shows the click-to-play window and asks the user for card or user-defined-target
 * AR. Awake finds the window and wires its two buttons to this object. Each click raises
 * OnARSelected with false for the card or true for a user-defined target, and does nothing if no
 * listener is attached.
 */
using UnityEngine;

public class ClickPlayActivity : Activity
{
    protected static Activity _instance;
    public static ClickPlayActivity instance { get { return (ClickPlayActivity)getInstanceFromParent("ClickPlayActivity", ref _instance); } }

    /// <summary>
    /// Listeners receive isUDT: true from UDTButton, false from CardButton.
    /// </summary>
    public delegate void onARSelected(bool isUDT);
    public onARSelected OnARSelected;

    private Gui _clickPlayGUI_Control;

    void Awake()
    {
        ActivityManager.getInstance().addActivityToExceptionList(this);
        _clickPlayGUI_Control = GameObject.Find("ClickPlayGUI").GetComponent<Gui>();
        setButton("CardButton", "cardSelected");
        setButton("UDTButton", "udtSelected");
    }

    private void setButton(string buttonName, string message)
    {
        // The button is found by its child name in the ClickPlayGUI window, and clicks then reach
        // the private methods of this object.
        ButtonSendMessage button = _clickPlayGUI_Control.getComponentInChildren<ButtonSendMessage>(buttonName);
        button.target = gameObject;
        button.message = message;
    }

    public override bool init()
    {
        if (!base.init())
        {
            return false;
        }
        _clickPlayGUI_Control.show();
        setState = State.OPENED;
        return true;
    }

    public override bool finish()
    {
        if (!base.finish())
        {
            return false;
        }
        _clickPlayGUI_Control.hide();
        setState = State.CLOSED;
        return true;
    }

    private void cardSelected()
    {
        if (OnARSelected != null)
        {
            OnARSelected(false);
        }
    }

    private void udtSelected()
    {
        if (OnARSelected != null)
        {
            OnARSelected(true);
        }
    }
}
