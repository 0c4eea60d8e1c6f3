/*
 * Activity for AR mode. It has no window of its own: it adds itself to the ActivityManager
 * exception list and tracks an OPENED or CLOSED state. toggleMode switches between the AR camera
 * and the 3D visor camera.
 */
using UnityEngine;

public class AugmentedRealityActivity : Activity
{
    protected static Activity _instance;
    public static AugmentedRealityActivity instance { get { return (AugmentedRealityActivity)getInstanceFromParent("AugmentedRealityActivity", ref _instance); } }

    void Awake()
    {
        ActivityManager.getInstance().addActivityToExceptionList(this);
    }

    /// <summary>
    /// The state changes only when the base init accepts. A false from base is returned unchanged,
    /// and finish follows the same rule.
    /// </summary>
    public override bool init()
    {
        if (!base.init())
        {
            return false;
        }
        setState = State.OPENED;
        return true;
    }

    public override bool finish()
    {
        if (!base.finish())
        {
            return false;
        }
        setState = State.CLOSED;
        return true;
    }

    public void toggleMode(string mode)
    {
        // "AR" turns the AR camera on and the visor camera off. Any other string, including "3D",
        // does the reverse. A missing camera is skipped.
        bool ar = mode == "AR";
        GameObject arCamera = ARManager.GetInstance().ArCamera;
        GameObject visorCamera = Visor3DActivity.getInstance().visorCamera;
        if (arCamera != null)
        {
            arCamera.SetActive(ar);
        }
        if (visorCamera != null)
        {
            visorCamera.SetActive(!ar);
        }
    }
}
