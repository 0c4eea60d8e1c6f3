/*
 * Fetches ad campaigns from a web service, picks one whose stored state allows it to be shown, and
 * downloads its image into adtexture. CommonData.Update reads isLoadingAd, imageAdLoaded and
 * loadingTimeOut to decide how long to hold the launch. Campaign state and the last view day live
 * in PlayerPrefs through Launcher_PlayerPrefsManager.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using System;
public class Launcher_PreloadAd : MonoBehaviour {
    public static Launcher_PreloadAd instance;
    [HideInInspector]
    public Texture adtexture= null;

    public bool imageAdLoaded=false;
    public bool isLoadingAd =false;
    public bool loadingTimeOut = false;

    public AdCampaign currentCampaign;

    private List<AdCampaign> adCampaigns = new List<AdCampaign>();
    
    public enum CampaignState
    {
        ENABLED = 0,
        WAITING,
        DISABLED,
    }

    // Use this for initialization
    void Awake () {
	    instance =this;	
	}
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
    bool firstTime = true;
    void LateUpdate()
    {
        // Waits until the first-launch flag has been stored, then fetches once. On a brand-new
        // install that happens only after CommonData.launchGameScene calls EnterFirstTime.
        if (firstTime  && !Launcher_PlayerPrefsManager.IsFirstTime())
        {
            firstTime = false;
			StartCoroutine(InitializeWebServiceTimer());
        }
    }

    IEnumerator InitializeWebServiceTimer()
    {
        WWWForm _form_To_Send = new WWWForm();//formulario que envío al servidor

		// Example: platform 1 and ApplicationID 12 with a language string "en" give "112en",
		// followed by the encryption key.
		string key = (int)CommonData.instance.platform + CommonData.instance.ApplicationID.ToString() + Language.CurrentLanguage().ToString().ToLower() + WebServices._encrypt_Key;

		string hash = StringFunctions.Md5Sum(key);
		_form_To_Send.AddField("hash", hash);

		_form_To_Send.AddField("idApp", CommonData.instance.ApplicationID);
		_form_To_Send.AddField("idPlatform",  Mathf.Clamp((int)CommonData.instance.platform,0,4));
		_form_To_Send.AddField("language", Language.CurrentLanguage().ToString().ToLower());
        //formulario que se envía al servidor

        WWW _downloaded_Web = new WWW(WebServices._communication, _form_To_Send);

        yield return _downloaded_Web;

        string reply = _downloaded_Web.text;

        if (_downloaded_Web.error == null)
        {
            try
            {
                var tableContent = JSON.Parse(reply);
                Debug.Log(tableContent);
                string status = tableContent["status"];

                if (status == "200")
                {
					// The response field holds a JSON string that is parsed a second time into an
					// array.
					var tableContentResponse = JSON.Parse(tableContent["response"]);

					for (int i=0; i< tableContentResponse.Count; i++ ){
						adCampaigns.Add(
							new AdCampaign(
								int.Parse( tableContentResponse[i]["id"])
								,tableContentResponse[i]["text"]
								,tableContentResponse[i]["link"]
								,tableContentResponse[i]["image"]
							)
						);					
					}

					if (0 < adCampaigns.Count) {
						Debug.Log("Hay campañas disponibles desde el servidor");
					} else {
						Debug.Log ("NO hay campañas disponibles desde el servidor");

					}

					currentCampaign = GetAdCampaign();
					if(currentCampaign!=null){
						// isLoadingAd is set only when a campaign was picked. Otherwise CommonData
						// launches without waiting.
						isLoadingAd = true;
						StartCoroutine(LoadImage(currentCampaign.urlImage));
					}
                }
                else
                {
                    Debug.Log("Status no correcto en la carga de communication. Status: " + status);
                    
                }
            }
            catch
            {
                Debug.LogError("Error en el Parse de la respuesta:" + reply);
            }

        }
        else
        {
            Debug.LogError("(Cargando campañas) Error en la conexion cliente->WebService ERROR:" + _downloaded_Web.error);
        }           
        _downloaded_Web.Dispose();
    }

	IEnumerator LoadImage(string url){		
		WWW www = new WWW(url);

		Debug.Log("Cargando imagen de la url: " + www.url);
		
		yield return www;

		Debug.Log("image cargada");

		try
		{		
			Texture2D loaded = www.texture;
			// Copies the download into a DXT1 texture and destroys the intermediate one.
			adtexture = new Texture2D(loaded.width, loaded.height, TextureFormat.DXT1, false);

			www.LoadImageIntoTexture(adtexture as Texture2D);	
			Destroy(loaded);
			
			// If anything above throws, this flag stays false and CommonData waits until
			// maxWaitTimeLoadAd has elapsed.
			imageAdLoaded = true;
		}
		catch{
		}
	
		www.Dispose();
		www = null;
	}
	/// <summary>
	/// Prefers ENABLED campaigns. If none are enabled, it takes WAITING campaigns last viewed more
	/// than seven days ago and picks one at random, or returns null when no campaign qualifies.
	/// </summary>
	public AdCampaign GetAdCampaign(){
		List<AdCampaign> enabledCampaigns = new List<AdCampaign>();
		for (int i = 0; i < adCampaigns.Count; i++) {
			if ( adCampaigns[i].currentCampaignState == CampaignState.ENABLED ) {
				enabledCampaigns.Add(adCampaigns[i]);
			}
		}

		if (0 < enabledCampaigns.Count) {
			Debug.Log("Campañas sin visualizar disponibles");
		} else {
			Debug.Log ("NO Campañas sin visualizar disponibles");

		}

		if (enabledCampaigns.Count == 0) {
			int days = 365;

			if(DateTime.IsLeapYear(DateTime.Now.Year)){
				days = 366;
			}

			int dayOfYear = DateTime.Now.DayOfYear;

			for (int i = 0; i < adCampaigns.Count; i++) {
				if ( adCampaigns[i].currentCampaignState ==CampaignState.WAITING ) {
					// Same year: a stored day of 10 qualifies from day 18 (17 < 18) but not on day
					// 17. A stored day later than today means the year wrapped: with day 360 in a
					// 365-day year, 7 + 360 - 365 = 2 < 5, so day 5 qualifies.
					if(adCampaigns[i].dayOfYear <= dayOfYear){
						if( 7+ adCampaigns[i].dayOfYear < dayOfYear){
							enabledCampaigns.Add(adCampaigns[i]);
						}
					}else{
						if(7+ adCampaigns[i].dayOfYear - days < dayOfYear){
							enabledCampaigns.Add(adCampaigns[i]);
						}
					}
				}
			}
			if (0 < enabledCampaigns.Count) {
				Debug.Log("Campañas visualizadas disponibles");
			} else {
				Debug.Log ("NO Campañas visualizadas disponibles");
				
			}
		}

		// The upper bound is exclusive, so the result is always a valid index when the list is not
		// empty.
		int rand = UnityEngine.Random.Range (0, enabledCampaigns.Count);
		if (0 < enabledCampaigns.Count) {
			return enabledCampaigns[rand];
		} else {
			return null;
		}
	}

    [Serializable]
    public class AdCampaign
    {
        public int id;
		public CampaignState currentCampaignState;

		public string text;
		public string link;
		public string urlImage;

		public int dayOfYear;

        public AdCampaign(int id, string text, string link,  string urlImage)
        {
            this.id = id;
			currentCampaignState = Launcher_PlayerPrefsManager.GetCampaignState (id);
			this.text = text;
			this.link = link;
			this.urlImage = urlImage;

			// An ENABLED campaign has its stored view day reset to today each time it is
			// constructed.
			if (currentCampaignState == Launcher_PreloadAd.CampaignState.ENABLED) {
				Launcher_PlayerPrefsManager.SetViewDayOfYear (id, DateTime.Now.DayOfYear);
				dayOfYear = DateTime.Now.DayOfYear;
			}else{
				dayOfYear = Launcher_PlayerPrefsManager.GetViewDayOfYear (id);
			}
        }

		/// <summary>
		/// Disables the campaign given by the argument, which need not be this object's id.
		/// </summary>
		public void UseAdCampaign(int id){
			Launcher_PlayerPrefsManager.SetCampaignState (id, Launcher_PreloadAd.CampaignState.DISABLED);
		}
    }
}
