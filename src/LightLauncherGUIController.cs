/*
 * Replaces CommonData's loading delegates with ones that show and hide the loading window, then
 * starts the version check.
 */
using UnityEngine;

public class LightLauncherGUIController : MonoBehaviour
{
    private LoadingWindowGUI _loadingWindowGUI_Control;

    void Awake()
    {
        _loadingWindowGUI_Control = GameObject.Find("LoadingWindowGUI").GetComponent<LoadingWindowGUI>();
    }

    void Start()
    {
        CommonData.instance.ShowLoading = new CommonData.Delegate(ShowLoading);
        CommonData.instance.HideLoading = new CommonData.Delegate(HideLoading);
        // Started by name, so that the StopCoroutine call by name in CommonData.Update can stop it
        // on timeout.
        CommonData.instance.StartCoroutine("checkVersionWithServer");
    }

    void ShowLoading()
    {
        _loadingWindowGUI_Control.show();
    }

    void HideLoading()
    {
        if (_loadingWindowGUI_Control != null)
            _loadingWindowGUI_Control.hide();

    }
}
