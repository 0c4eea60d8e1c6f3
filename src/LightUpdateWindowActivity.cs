/*
 * Activity for the update prompt. Awake wires the window's update and later buttons to updateApp
 * and later on this object. init and finish show and hide the window once the base activity
 * accepts. updateApp opens the store page for the current platform. later closes the prompt only
 * when the update is optional.
 */
using UnityEngine;

public class LightUpdateWindowActivity : Activity
{
    protected static Activity _instance = null;
    public static LightUpdateWindowActivity instance { get { return (LightUpdateWindowActivity)getInstanceFromParent("LightUpdateWindowActivity", ref _instance); } }

    private UpdateWindowGUI _updateWindowGUI_Control;

    void Awake()
    {
        _updateWindowGUI_Control = GameObject.Find("UpdateWindowGUI").GetComponent<UpdateWindowGUI>();
        ButtonSendMessage buttonMessage = _updateWindowGUI_Control.updateButton.GetComponent<ButtonSendMessage>();
        buttonMessage.target = gameObject;
        buttonMessage.message = "updateApp";
        buttonMessage = _updateWindowGUI_Control.laterButton.GetComponent<ButtonSendMessage>();
        buttonMessage.target = gameObject;
        buttonMessage.message = "later";
    }

    public override bool init()
    {
        if (!base.init())
        {
            return false;
        }
        _updateWindowGUI_Control.show();
        setState = State.OPENED;
        return true;
    }

    public override bool finish()
    {
        if (!base.finish())
        {
            return false;
        }
        _updateWindowGUI_Control.hide();
        setState = State.CLOSED;
        return true;
    }

    /// <summary>
    /// Picks the URL by CommonData.platform: Android, iOS and Windows Store get their store links,
    /// and both desktop platforms share download_web. Any other platform opens nothing.
    /// </summary>
    private void updateApp()
    {
        CommonData data = CommonData.instance;
        switch (data.platform)
        {
            case CommonData.platform_Types.ANDROID: Application.OpenURL(data.androidStore_URL); break;
            case CommonData.platform_Types.IOS: Application.OpenURL(data.appStore_URL); break;
            case CommonData.platform_Types.WINDOWS_STORE: Application.OpenURL(data.windowsStore_URL); break;
            case CommonData.platform_Types.PC_WIN:
            case CommonData.platform_Types.PC_MAC: Application.OpenURL(data.download_web); break;
        }
    }

    /// <summary>
    /// For a required update the click is ignored and the window stays open. Otherwise the window
    /// is closed first, and then setPlatformBehaviour continues the launch.
    /// </summary>
    private void later()
    {
        if (_updateWindowGUI_Control.optional)
        {
            finish();
            CommonData.instance.setPlatformBehaviour();
        }
    }
}
