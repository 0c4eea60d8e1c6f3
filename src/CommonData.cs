/*
 * Keeps one persistent launcher object that checks the app version with a web service and then
 * sends the user either to the key-code window or to the game scene. LightLauncherGUIController
 * replaces the loading delegates and starts checkVersionWithServer by name. While that check runs,
 * Update counts down a five-second limit and, on timeout, stops the coroutine and falls back to
 * setPlatformBehaviour. setPlatformBehaviour either opens the key-code window or sets
 * loadLoaderSceneRequested. Update then polls that flag together with the ad state in
 * Launcher_PreloadAd before it loads scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class CommonData : MonoBehaviour {

    public delegate void Delegate();

    /// <summary>
    /// Values run from 0 to 5. Requests clamp them to 0..4, so PC_MAC goes in the form field as 4,
    /// the same as PC_WIN.
    /// </summary>
    public enum platform_Types
    {
        UNKNOWN = 0,
        ANDROID,
        IOS,
        WINDOWS_STORE,
        PC_WIN,
        PC_MAC
    };

    public string download_web = "http://fenvidex.com/downloads/Setup_XXXXX.exe";
    public string androidStore_URL = "market://details?id=com.Fenvidex.XXXXX";
    public string appStore_URL = "itms://itunes.com/apps/XXXXX";
    public string windowsStore_URL = "http://apps.microsoft.com/windows/en-us/app/XXXXXXX";

    public string buyCodePC = "http://www.fenvidex.com/product/buyForPC?slug=";
    public string contactLink = "http://www.fenvidex.com/contact";


    public platform_Types platform;
    public int ApplicationID;
    public string ApplicationName;
    public string CurrentVersion;
    private WWW _downloaded_Web;
    private LoadingWindowGUI _loadingWindowGUI_Control;
    private UpdateWindowGUI _lightUpdateWindowGUI_Control;
    protected static CommonData _instance = null;
    public static CommonData instance { get { return _instance; } }
    /// <summary>
    /// Set by the first Awake and never cleared, so any later CommonData, for example one in a
    /// reloaded scene, destroys itself.
    /// </summary>
    static bool created = false;
    /// <summary>
    /// Becomes true once a reply arrives without a transport error, and from then on Update stops
    /// counting down the timeout.
    /// </summary>
    bool _checkversionResponse = false;
    bool _stoppedCoroutine = false;
    /// <summary>
    /// Seconds left before the version check is abandoned. It only counts down while
    /// checkVersionStarted is true.
    /// </summary>
    float timeLimitVersion = 5f;
    public AppPlayerPrefs.Languages[] availableLanguages;

    public bool correctLicense = false;

    [HideInInspector]
    public string MAC = string.Empty;

    public Delegate ShowLoading;
    public Delegate HideLoading;

    /// <summary>
    /// Time.time captured in Awake. Update compares the elapsed time since then with
    /// maxWaitTimeLoadAd to stop waiting for the ad image.
    /// </summary>
    private float startTimeMaxWaitAd = -1;
    public float maxWaitTimeLoadAd = 8;

	[Header("Loader details")]
	public Texture icon144x;
	

	
	[Header("School Version")]
	public bool IsSchoolVersion = false;
	public string androidStoreSchool_URL = "market://details?id=com.Fenvidex.XXXXX";
	private bool checkVersionStarted = false;
	private bool loadLoaderSceneRequested = false;
	/// <summary>
	/// Guards Update so that launchGameScene is started only once, even though its conditions stay
	/// true on later frames.
	/// </summary>
	private bool launchingScene = false;

    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(gameObject);
            created = true;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        // Only the surviving object reaches this point, so instance always refers to the first
        // CommonData.
        _instance = this;

        // Overrides whatever platform was set in the inspector.
        platform = platform_Types.ANDROID;

        // No-op defaults, so ShowLoading and HideLoading can be called before
        // LightLauncherGUIController installs the real ones.
        ShowLoading = new Delegate(DefaultDelegateMethod);
        HideLoading = new Delegate(DefaultDelegateMethod);

        GameObject.Find("UI Root").transform.FindChildByName("Camera").GetComponent<UICamera>().useMouse = false;


        startTimeMaxWaitAd = Time.time;
    }

    void Update()
    {
		if (!_checkversionResponse) {
			if(checkVersionStarted){
			timeLimitVersion -= Time.deltaTime;
			
			// The _stoppedCoroutine flag makes the timeout fire once. For example, if the reply
			// has not arrived about five seconds after the check began, the coroutine is stopped
			// and launch continues as if the server had answered.
			if (timeLimitVersion <= 0 && !_stoppedCoroutine){
					_stoppedCoroutine = true;
					StopCoroutine("checkVersionWithServer");
		            Debug.LogError("Timeout: Lanzamos app");
					setPlatformBehaviour();
					HideLoading();
				}
			}
		}

        // Launch once a load was requested and either no ad is loading, or an ad is loading and
        // its image has arrived or the wait has run out. For example, with maxWaitTimeLoadAd 8 and
        // Awake at Time.time 0.5, a frame at 8.6 gives 8.1 > 8 and the launch proceeds.
        if (!launchingScene && ((loadLoaderSceneRequested && !Launcher_PreloadAd.instance.isLoadingAd) ||
            (loadLoaderSceneRequested && Launcher_PreloadAd.instance.isLoadingAd && 
            (Launcher_PreloadAd.instance.imageAdLoaded || maxWaitTimeLoadAd < (Time.time - startTimeMaxWaitAd))
            )))
        {
            // Tells Launcher_PreloadAd the launch went ahead without its image.
            if (!Launcher_PreloadAd.instance.imageAdLoaded)
            {
                Launcher_PreloadAd.instance.loadingTimeOut = true;
            }
            launchingScene = true;
            // Switches to fullscreen at the screen's current resolution.
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
			StartCoroutine(launchGameScene());
		}
	}
    void OnApplicationQuit()
    {

    }

	public void RequestLoadLoaderScene(){
		loadLoaderSceneRequested = true;
	}

	private IEnumerator launchGameScene(){
        yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame(); 
		yield return new WaitForSeconds(1f);
		// After this call Launcher_PlayerPrefsManager.IsFirstTime returns false. That is what lets
		// Launcher_PreloadAd start fetching campaigns on the very first run.
		Launcher_PlayerPrefsManager.EnterFirstTime();
		Application.LoadLevel(1);
	}

	public void setPlatformBehaviour()
    {
		// When Platform.PC() is true and either the stored key code or its hash is empty, the key
		// window opens instead of the game.
		if (Platform.PC() && !(Launcher_PlayerPrefsManager.HasKeyCode() && Launcher_PlayerPrefsManager.HasKeyCodeHash()))
			KeyCodeWindowActivity.instance.init();
		else
		RequestLoadLoaderScene();
        // Runs on both branches, so the loading window closes whichever way the launch goes.
        HideLoading();
    }

    public IEnumerator checkVersionWithServer()
    {
		
		checkVersionStarted = true;

		ShowLoading();
		

        WWWForm _form_To_Send = new WWWForm();//formulario que envío al servidor

        Debug.Log("Verificando version del programa");

		// Concatenates the unclamped platform number. For example, ApplicationID 12, ANDROID (1)
		// and version "1.0" give "1211.0", followed by the encryption key.
		string key = ApplicationID.ToString() + ((int)platform) + CurrentVersion + WebServices._encrypt_Key;
		
		var hash = StringFunctions.Md5Sum(key);
		
		_form_To_Send.AddField("idApplication", ApplicationID.ToString());
		_form_To_Send.AddField("idPlatform", Mathf.Clamp((int)platform,0,4));
		_form_To_Send.AddField("version", CurrentVersion);
		_form_To_Send.AddField("hash", hash);

        _downloaded_Web = new WWW(WebServices._checkversionService_URL, _form_To_Send);

        yield return _downloaded_Web;
        
		if (_downloaded_Web.error == null)
        {
            _checkversionResponse = true;
            string reply = _downloaded_Web.text;

			var N = JSON.Parse(reply);
			Debug.Log(N);
			string status = N["status"];

			if (status == "200"){
				// A response that cannot be parsed becomes 0 and is treated as up to date.
				int versionReply = -100;
				try{
					versionReply = int.Parse(N["response"].Value);
				}catch{
					Debug.LogError("Error check version en al lectura de datos");
					versionReply = 0;
				}

				// Replies -2, 0 and any unknown code continue the launch. Replies 1 and 2 open the
				// update window, as optional or mandatory, and stop there.
				if(versionReply == -2){
					Debug.LogError("invalid hash");
					setPlatformBehaviour();
				}else if(versionReply == 0){//Última versión que tenía el programa
					Debug.Log("Estas actualizado");
					setPlatformBehaviour();
				}//Nuevas actualizaciones disponibles
				else if(versionReply == 1){//Not obligatory
					Debug.Log("Actualización opcional");
					GameObject.Find("UpdateWindowGUI").GetComponent<UpdateWindowGUI>().optional=true;
					LightUpdateWindowActivity.instance.init();
					// The branches that open the update window do not call setPlatformBehaviour,
					// so they hide the loading window themselves.
					HideLoading();
				}else if(versionReply == 2){//Big obligatory
					GameObject.Find("UpdateWindowGUI").GetComponent<UpdateWindowGUI>().optional=false;
					Debug.Log("Actualización obligatoria");
					LightUpdateWindowActivity.instance.init();
					HideLoading();
				}else{
					setPlatformBehaviour();
				}
			}
			else if (status == "422")
			{
				Debug.LogError("Error check version ERROR: " + status);
				setPlatformBehaviour();
			}
			else{
				Debug.LogError("Error check version ERROR: " + status);
				setPlatformBehaviour();
			}
        }
        else
        {
            Debug.LogError("Error en la conexion cliente->WebService ERROR:" + _downloaded_Web.error + "\nWeb service: " + WebServices._checkversionService_URL);
            setPlatformBehaviour();
        }
		// Stops the timeout countdown in Update. This line is not reached when the timeout has
		// stopped the coroutine.
		checkVersionStarted = false;
    }

    /// <summary>
    /// Reads the MAC through Android Java objects. The WifiManager taken from the current activity
    /// is cached in mWiFiManager for later calls.
    /// </summary>
    public string ReturnMacAddress(){
		string macAdrress = string.Empty;
		if (mWiFiManager == null) {
			using (AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")) { 
				mWiFiManager = jo.Call<AndroidJavaObject>("getSystemService", "wifi"); 
			}
		}
		
		AndroidJavaObject connectionInfo = mWiFiManager.Call<AndroidJavaObject>("getConnectionInfo");
		macAdrress = connectionInfo.Call<string> ("getMacAddress");

		return macAdrress;

	}
	private AndroidJavaObject mWiFiManager = null;
    private void DefaultDelegateMethod()
    {

    }
}
