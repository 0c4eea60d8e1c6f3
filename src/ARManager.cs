/*
 * Keeps one persistent manager that switches the app between AR and non-AR modes and moves a
 * chosen scene object onto a tracked marker while AR is on. Init prepares the platform: on AR
 * platforms it copies marker data and subscribes to user-defined-target capture and release
 * events, and elsewhere it destroys the AR scene objects. SetupAR records the object's transform,
 * hides it and listens for the AR option choice. That choice or a capture event runs
 * attachToMarker, and FinishAR or onReleaseMarker undo the attachment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ARManager : MonoBehaviour
{
    [Header("Card Marker Object")]
    public GameObject CardMarker;

    /// <summary>
    /// Set by onCaptureMarker to the scene object named marker1 and cleared by onReleaseMarker;
    /// onAROptionSelect attaches to it only while it is non-null.
    /// </summary>
    private GameObject _udtMarker = null;

    [Header("Event Handler UDT Target")]
    public MyUserDefinedTargetEventHandler HandlerUDTTarget;

    [Header("AR Camera")]
    public GameObject ArCamera;
    /// <summary>
    /// Resolved in Init from the child named Camera under ArCamera; stays null on non-AR platforms
    /// or when ArCamera is unset.
    /// </summary>
    private Camera objectCameraAR = null;
    public bool ARenabled = false;

    public Camera ObjectCameraAR
    {
        get
        {
            return objectCameraAR;
        }
    }

    [Header("Download marker on Android Mode")]
    public bool DownloadMarker = false;

    /// <summary>
    /// Null until SetupAR receives a non-null object; FinishAR, attachToMarker and onReleaseMarker
    /// leave it alone while null.
    /// </summary>
    private GameObject _objectAttach = null;
    /// <summary>
    /// Captured in SetupAR and restored by onReleaseMarker when the user-defined marker is removed.
    /// </summary>
    private Vector3 _origPosition;
    private Quaternion _origRotation;
    private Vector3 _origScale;
    private Vector3 _positionToAttach;
    private bool _IOSARPermissions = false;

    
    /// <summary>
    /// Local vertical offsets placed above the user-defined and card markers in attachToMarker.
    /// </summary>
    private float _offsetUDTMarker = 0f;
    private float _offsetCardMarker = 0f;

    /// <summary>
    /// Uniform scales applied on attach; a value of exactly 1 leaves the current local scale
    /// unchanged.
    /// </summary>
    private float _scaleObjectUDT;
    private float _scaleObjectCard;

    private GameObject _udtObject;
    private GameObject _backgroundAR;

    private static ARManager _instance = null;
    /// <summary>
    /// Lazy lookup for callers that run before Awake has set the instance; the found object is then
    /// kept across scene loads.
    /// </summary>
    public static ARManager GetInstance()
    {
        if(_instance == null)
        {
            _instance = FindObjectOfType<ARManager>();
            DontDestroyOnLoad(_instance.gameObject);
        }

        return _instance;
    }

    void Awake()
    {
        // The first instance becomes the singleton and survives scene loads; any later copy
        // destroys its whole GameObject, so one manager remains.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _instance)
                Destroy(this.gameObject);
        }
    }
    
    // Use this for initialization
    public void Init()
    {
        if (Platform.AR())
        {
            // Starts the AR activity in non-AR mode; SetupAR later switches it to AR.
            AugmentedRealityActivity.instance.init();
            AugmentedRealityActivity.instance.toggleMode("noAR");
				
            if (ArCamera)
            {
                objectCameraAR = ArCamera.transform.FindChildByName("Camera").camera;	
            }

            // Copies the two marker dataset files from streaming assets into persistent storage,
            // reading each with WWW and writing its raw bytes; each empty loop holds the frame
            // until its read completes.
            if (DownloadMarker)
            {
                string url = Application.streamingAssetsPath + "/QCAR/Fenvidex.xml";
                WWW www = new WWW(url);
                while (!www.isDone) { }
    
                File.WriteAllBytes(Application.persistentDataPath + "/Fenvidex.xml", www.bytes);

                url = Application.streamingAssetsPath + "/QCAR/Fenvidex.dat";
                WWW www2 = new WWW (url);
                while (!www2.isDone) { }
    
                File.WriteAllBytes(Application.persistentDataPath + "/Fenvidex.dat", www2.bytes);
            }

            // A capture of the user-defined target attaches the object, and a removal restores its
            // saved transform.
            if(HandlerUDTTarget != null)
            {
                HandlerUDTTarget.onCreateMarker1Trigger += onCaptureMarker;
                HandlerUDTTarget.onRemoveMarker1Trigger += onReleaseMarker;
            }
        }
        else
        {
            // Non-AR platforms: removes the card marker, the target handler's parent, the AR
            // camera and a spawned background camera.
            if (CardMarker != null)
            {
                Destroy(CardMarker);
            }

            if(HandlerUDTTarget != null)
            {
                Destroy(HandlerUDTTarget.transform.parent.gameObject);
            }

            if(ArCamera != null)
            {
                Destroy(ArCamera);
            }

            GameObject BackgroundCamera = GameObject.Find("/BackgroundCamera(Clone)");
            if (BackgroundCamera != null)
            {
                Destroy(BackgroundCamera);
            }
        }
    }

    /// <summary>
    /// Returns false and changes nothing for a null object. Otherwise it stores the transform and
    /// settings, hides the object until a marker is chosen, flags AR in the prefs and subscribes to
    /// the AR option choice, which FinishAR removes.
    /// </summary>
    public virtual bool SetupAR(GameObject objectAttach, float yOffsetCard, float yOffsetUDT, float scaleObjectCard, float scaleObjectUDT)
    {
        if (objectAttach != null)
        {
            _objectAttach = objectAttach;
            _origPosition = objectAttach.transform.position;
            _origRotation = objectAttach.transform.rotation;
            _origScale = objectAttach.transform.localScale;

            _offsetCardMarker = yOffsetCard;
            _offsetUDTMarker = yOffsetUDT;

            _scaleObjectCard = scaleObjectCard;
            _scaleObjectUDT = scaleObjectUDT;

            _objectAttach.SetActive(false);

            AppPlayerPrefs.AR = true;
            AugmentedRealityActivity.instance.toggleMode("AR");

			ClickPlayActivity.instance.init();
            ClickPlayActivity.instance.OnARSelected += onAROptionSelect;
            ARenabled = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unsubscribes even when no object is set. With destroyObject false, the object is shown,
    /// detached and reset to local origin, zero rotation and unit scale, not to the transform saved
    /// by SetupAR.
    /// </summary>
    public virtual void FinishAR(bool destroyObject = false)
    {
        ClickPlayActivity.instance.OnARSelected -= onAROptionSelect;

        if (_objectAttach != null)
        {
            if (!destroyObject)
            {
                // Shows the marker's children again before the object leaves it.
                if(_objectAttach.transform.parent != null)
                    _objectAttach.transform.parent.gameObject.GetComponent<MyTrackableEventHandler>().showChild();

                _objectAttach.SetActive(true);
                _objectAttach.transform.parent = null;
                _objectAttach.transform.localPosition = new Vector3(0f, 0f, 0f);
                _objectAttach.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                _objectAttach.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            AppPlayerPrefs.AR = false;
            AugmentedRealityActivity.instance.toggleMode("noAR");

			ClickPlayActivity.instance.finish();
        }
        ARenabled = false;
    }

    protected virtual IEnumerator attachToMarker(GameObject markerAttach, float offset, float scale)
    {    
        // Reparenting runs only after the current frame has finished.
        yield return new WaitForEndOfFrame();

        if (_objectAttach != null && markerAttach)
        {
            _objectAttach.transform.parent = markerAttach.transform;

			// Deactivates a child named lights, if present, while the object sits on a marker.
			Transform lightObjectAttach = _objectAttach.transform.FindChild("lights");
			if(lightObjectAttach != null)
				lightObjectAttach.gameObject.SetActive(false);

            // For example, scale 0.5 sets the local scale to (0.5, 0.5, 0.5), while scale 1 keeps
            // the existing scale.
            if (scale != 1)
            {
                _objectAttach.transform.localScale = new Vector3(scale, scale, scale);
            }

            // For example, offset 0.2 places the object at local (0, 0.2, 0) relative to the
            // marker.
            _objectAttach.transform.localPosition = new Vector3(0f, offset, 0f);
            _objectAttach.SetActive (true);

            // Matches child visibility to the marker's warper_visible flag, so an object attached
            // while that flag is off stays hidden.
            if (markerAttach.GetComponent<MyTrackableEventHandler>().warper_visible)
            {
                markerAttach.GetComponent<MyTrackableEventHandler>().showChild();
            }
            else
            {
                markerAttach.GetComponent<MyTrackableEventHandler>().hideChild();
            }
        }
    }

    public void onAROptionSelect(bool isUDT)
    {
        // false selects the card marker; true selects the user-defined marker and is ignored until
        // one has been captured.
        if (!isUDT)
        {
            StartCoroutine(attachToMarker(CardMarker, _offsetCardMarker, _scaleObjectCard));
        }
        else if(_udtMarker != null)
        {
            StartCoroutine(attachToMarker(_udtMarker, _offsetUDTMarker, _scaleObjectUDT));
        }
    }

    void onCaptureMarker()
    {
        // Finds the captured target by its root-level name marker1.
        _udtMarker = GameObject.Find("/marker1");
        StartCoroutine(attachToMarker(_udtMarker, _offsetUDTMarker, _scaleObjectUDT));
    }

    void onReleaseMarker()
    {
        // Restores the world position, rotation and scale recorded by SetupAR and clears the
        // marker, so onAROptionSelect will not reattach until the next capture.
        if(_objectAttach != null)
        {
            _objectAttach.transform.parent = null;
            _objectAttach.transform.position = _origPosition;
            _objectAttach.transform.localScale = _origScale;
            _objectAttach.transform.rotation = _origRotation;
            _udtMarker = null;
        }
    }

    public void setIOSARPermission()
    {
        // A stored value of 1 denies and 2 grants; any other value keeps the previous flag, which
        // starts false.
        if (AppPlayerPrefs.iOSARPermision == 1) {
            _IOSARPermissions = false;
        } else if (AppPlayerPrefs.iOSARPermision == 2) {
            _IOSARPermissions = true;
        }
    }

    public bool getIOSARPermission()
    {
        // Re-reads the stored preference on each query.
        setIOSARPermission();
        return _IOSARPermissions;
    }

    /* Test if there is an internet connection before running AR */
    public virtual IEnumerator CoroutineCheckARBlock(GameObject obj, string nameMethod)
    {
        // When checkConnectionAR is set, a test request runs. Success clears the flag so later
        // calls skip the test, and an error shows a popup and blocks the call to nameMethod.
        bool isBlockAR = false;

        /// Test if we have connection
        if (AppPlayerPrefs.checkConnectionAR && !isBlockAR)
        {        
            string _internet_Test_Connectivity_Url = "http://www.google.com";
            WWW _internet_Test_Connectivity_Web = new WWW(_internet_Test_Connectivity_Url);
            // Restarts the five-second timeout alongside the request and stops it once the request
            // returns.
            StopCoroutine("timeoutRAConnection");
            StartCoroutine("timeoutRAConnection");

            yield return _internet_Test_Connectivity_Web;

            StopCoroutine("timeoutRAConnection");

            if (_internet_Test_Connectivity_Web.error != null)
            {
                isBlockAR = true;
                PopupActivity.instance.ShowPopupOneButton(Language.Get("popup_internetRA", "General").ToString(), gameObject, "popupNotifyRA", true);
            }
            else
            {
                AppPlayerPrefs.checkConnectionAR = false;
            }
        }

        if(!isBlockAR)
        {
            // Invokes nameMethod on obj by SendMessage only when the check did not block.
            obj.SendMessage(nameMethod);
        }

        yield return 0;
    }

    /* Check timeout */
    private IEnumerator timeoutRAConnection()
    {
        // After five seconds, stops the check and shows the same connectivity popup.
        yield return new WaitForSeconds(5f);
        StopCoroutine("CoroutineCheckARBlock");
        PopupActivity.instance.ShowPopupOneButton(Language.Get("popup_internetRA", "General").ToString(), gameObject, "popupNotifyRA", true);
    }

    /// <summary>
    /// Named as the popup's button callback; closes the popup.
    /// </summary>
    private void popupNotifyRA()
    {
        PopupActivity.instance.ClosePopup();
    }
}
