/*
 * Drives the license key window. It wires the window's buttons and input to its own methods and
 * posts the typed key to a license web service. On success it stores the key plus a device-bound
 * hash and asks CommonData to load the game scene. CommonData.setPlatformBehaviour opens it
 * through init. Failed replies show a popup whose texts depend on an error number. It also fills
 * the language dropdown from CommonData.availableLanguages and saves the chosen language.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ArabicSupport;

public class KeyCodeWindowActivity : Activity
{
    protected static Activity _instance = null;
    public static new KeyCodeWindowActivity instance { get { return (KeyCodeWindowActivity)getInstanceFromParent("KeyCodeWindowActivity", ref _instance); } }

    private KeyCodeWindowGUI _keyCodeWindowGUI_Control;
    private LoadingWindowGUI _loadingWindowGUI_Control;
    private string _keyCode;
    /// <summary>
    /// Becomes true after the first time the input is selected, so the placeholder text is cleared
    /// only once.
    /// </summary>
    bool inputFlag = false;
    /// <summary>
    /// Cooldown in seconds before Enter is honoured. It also delays the first Enter after the
    /// window appears.
    /// </summary>
    float timeToEnter = 1f;

    string MAC = string.Empty;
    /// <summary>
    /// Makes saveLanguageOptions ignore the first dropdown change, which happens during setup
    /// rather than from the user.
    /// </summary>
    bool flagFirstLanguageCheck = true;

    
    void Awake()
    {
        ActivityManager.getInstance().addActivityToExceptionList(this);
        _loadingWindowGUI_Control = GameObject.Find("LoadingWindowGUI").GetComponent<LoadingWindowGUI>();
        _keyCodeWindowGUI_Control = GameObject.Find("KeyCodeWindowGUI").GetComponent<KeyCodeWindowGUI>();
        // The three strings are the names of methods on this class that the buttons call on this
        // gameObject. Renaming enterKeyCode, buyCode or closePopUp means updating them here.
        _keyCodeWindowGUI_Control.initButtons(gameObject, "enterKeyCode", "buyCode", "closePopUp");
        EventDelegate.Add(_keyCodeWindowGUI_Control.keyCodeInput.onChange, setCodeToUpper);

        setLanguageBox();
        // The handler is hooked before addLanguages fills the list, and the flagFirstLanguageCheck
        // flag absorbs the first change notification.
        EventDelegate.Add(_keyCodeWindowGUI_Control.languagePopUpList.onChange, updateTitlesLanguageOptions);
        addLanguages();
    }

    void Update()
    {
        timeToEnter -= Time.deltaTime;

        if (timeToEnter <= 0)
        {
            // Pressing Enter resets the cooldown even when the input is not selected, so at most
            // one submission goes out per second.
            if (Input.GetKeyDown("enter") || Input.GetKeyDown("return"))
            {
                timeToEnter = 1f;
                if (_keyCodeWindowGUI_Control.keyCodeInput.isSelected)
                {
                    Debug.Log("ENTER PULSADO");
                    enterKeyCode();
                }
            }
        }

        // refresh writes the prompt text into the input's value, so the first selection wipes it
        // before the user types.
        if (_keyCodeWindowGUI_Control.keyCodeInput.isSelected && inputFlag == false)
        {
            inputFlag = true;
            _keyCodeWindowGUI_Control.keyCodeInput.value = string.Empty;
        }
        // Escape quits on every platform type except METRO.
        if (Platform.type != Platform.Type.METRO 
            && (Input.GetKeyDown(KeyCode.Escape)))
        {
            Application.Quit();
        }
    }

    public override bool init()
    {
        if (!base.init())
        {
            return false;
        }

        // The window shows with its error popup closed, so a popup from an earlier attempt does
        // not reappear.
        _keyCodeWindowGUI_Control.show();
        _keyCodeWindowGUI_Control.popUp.SetActive(false);

        Debug.Log("PANTALLA DE CODIGO PC/MAC ABIERTA");

        return true;
    }

    public override bool finish()
    {
        if (!base.finish())
        {
            return false;
        }
        _keyCodeWindowGUI_Control.hide();
        return true;
    }

    private void SaveKeyCode()
    {
        Launcher_PlayerPrefsManager.SetKeyCode(_keyCode);
        // The stored hash uses the MAC that sendKeyCodeWebservice just filled in, so it must run
        // after that coroutine has set MAC.
        Launcher_PlayerPrefsManager.SetKeyCodeHash(StringFunctions.Md5Sum(MAC + _keyCode + WebServices._encrypt_Key));
    }

    private void buyCode()
    {
        Debug.Log("Intentado abrir link: www.fenvidex.com/product/buyForPC?slug=" + CommonData.instance.ApplicationName.ToLower());
        // Opens CommonData.contactLink.
        Application.OpenURL(CommonData.instance.contactLink);
    }

    private void setCodeToUpper()
    {
        // Only uppercases while the field is selected, so text that refresh sets while it is
        // unselected keeps its case.
        if (_keyCodeWindowGUI_Control.keyCodeInput.isSelected)
        {
            string keyCodeUpper = _keyCodeWindowGUI_Control.keyCodeInput.value.ToUpper();

            _keyCodeWindowGUI_Control.keyCodeInput.value = keyCodeUpper;

            _keyCodeWindowGUI_Control.keyCodeInput.value = keyCodeUpper;
        }
    }

    private void enterKeyCode()
    {
        // Blank input sends nothing and gives no feedback.
        if (_keyCodeWindowGUI_Control.keyCodeInput.value != string.Empty && _keyCodeWindowGUI_Control.keyCodeInput.value != null)
        {
            StartCoroutine("sendKeyCodeWebservice");
        }
    }

    IEnumerator sendKeyCodeWebservice()
    {
        // Waits for the end of the frame before showing the loading window and building the
        // request.
        yield return new WaitForEndOfFrame();
        _loadingWindowGUI_Control.show();

        WWWForm _form_To_Send = new WWWForm();;//formulario que envío al servidor

        Debug.Log("Verificando mac del mobil o PC");
        // Starts from the Android Wi-Fi MAC, which is replaced by CommonData.MAC when that field
        // is non-empty and is not the one excluded value.
        MAC = CommonData.instance.ReturnMacAddress();
        if (CommonData.instance.MAC != "00000000000000E0" && CommonData.instance.MAC != string.Empty)
        {
            MAC = CommonData.instance.MAC;
            Debug.Log("MAC:" + MAC);
        }

        Debug.Log("Verificando codigo del programa");
        _keyCode = _keyCodeWindowGUI_Control.keyCodeInput.value;

        // This request hash is built from the key and ApplicationID. The stored hash in
        // SaveKeyCode uses the MAC instead.
        var hash = StringFunctions.Md5Sum(_keyCode + CommonData.instance.ApplicationID.ToString() + WebServices._encrypt_Key);

        _form_To_Send.AddField("hash", hash);
        _form_To_Send.AddField("licenseCode", _keyCode);
        _form_To_Send.AddField("idApp", CommonData.instance.ApplicationID);
        _form_To_Send.AddField("mac", MAC);
        _form_To_Send.AddField("idPlatform", Mathf.Clamp((int)CommonData.instance.platform, 0, 4));//formulario que se envía al servidor


        WWW _downloaded_Web = new WWW(WebServices._getLicense_URL, _form_To_Send);
        yield return _downloaded_Web;

        string reply = _downloaded_Web.text;

        // Outcomes: status 200 saves and launches while the loading window stays up; 420 shows
        // popup 4; any other status shows 2; a parse exception shows 3; a transport error shows 1.
        if (_downloaded_Web.error == null)
        {
            try
            {
                //Comprobar que la licencia es correcta
                var N = SimpleJSON.JSON.Parse(reply);
                Debug.Log(N);
                reply = N["status"];
                
                if (reply == "200")//Todo correcto devolver la llave
                {
                    SaveKeyCode();
					CommonData.instance.RequestLoadLoaderScene();
                }
                else if (reply == "420")// Limite de codigos alcanzado
                {
					Debug.LogError("Limite de codigos alcanzados");
					if (_loadingWindowGUI_Control != null)
					_loadingWindowGUI_Control.hide();
					setPopUp(4);
                }
                else //Otro caso
                {
					Debug.LogError("Codigo incorrecto.");
					if (_loadingWindowGUI_Control != null)
					_loadingWindowGUI_Control.hide();
					setPopUp(2);
                }
            }
            catch
            {
                Debug.LogError("Error en el Parse de la respuesta:" + reply);
				if (_loadingWindowGUI_Control != null)
				_loadingWindowGUI_Control.hide();
				setPopUp(3);
            }

        }
        else
        {
            Debug.LogError("Error en la conexion cliente->WebService ERROR:" + _downloaded_Web.error);
			if (_loadingWindowGUI_Control != null)
			_loadingWindowGUI_Control.hide();
			setPopUp(1);

        }

    }

    //0->no error
    //1->no internet
    //2->KEY code incorrect
    //3-> Unknow
    //4->limit of codes exceeded
    private void setPopUp(int error)
    {
        // Any number other than 1 to 4 still opens the popup but leaves its texts as they were.
        _keyCodeWindowGUI_Control.popUp.SetActive(true);
        if (error == 1)
        {
            _keyCodeWindowGUI_Control.popUpTitle.text = Language.Get("keyCodePCMAC_popUp_no_internet_title", "Cloud");
            _keyCodeWindowGUI_Control.popUpButton.text = Language.Get("keyCodePCMAC_popUp_no_internet_btn", "Cloud");
        }
        else if (error == 2)
        {
            _keyCodeWindowGUI_Control.popUpTitle.text = Language.Get("keyCodePCMAC_popUp_incorrect_title", "Cloud");
            _keyCodeWindowGUI_Control.popUpButton.text = Language.Get("keyCodePCMAC_popUp_incorrect_btn", "Cloud");
        }
        else if (error == 3)
        {
            _keyCodeWindowGUI_Control.popUpTitle.text = Language.Get("keyCodePCMAC_popUp_unknow_title", "Cloud");
            _keyCodeWindowGUI_Control.popUpButton.text = Language.Get("keyCodePCMAC_popUp_unknow_btn", "Cloud");
        }
        else if (error == 4)
        {
            _keyCodeWindowGUI_Control.popUpTitle.text = Language.Get("keyCodePCMAC_popUp_limit_exceed_title", "Cloud");
            _keyCodeWindowGUI_Control.popUpButton.text = Language.Get("keyCodePCMAC_popUp_limit_exceed_btn", "Cloud");
        }

    }

    /// <summary>
    /// Called by the popup's button through the name given to initButtons.
    /// </summary>
    private void closePopUp()
    {
        _keyCodeWindowGUI_Control.popUp.SetActive(false);
    }

    public void updateTitlesLanguageOptions()
    {
        saveLanguageOptions();
        _keyCodeWindowGUI_Control.refresh();
    }

    public void setLanguageBox()
    {
    }

    public void addLanguages()
    {
        // English and Spanish are always added first. Arabic is added once for each AR entry in
        // availableLanguages.
        _keyCodeWindowGUI_Control.languagePopUpList.items.Add(Language.Get("english", "Options"));
        _keyCodeWindowGUI_Control.languagePopUpList.items.Add(Language.Get("spanish", "Options"));

        for (int i = 0; i < CommonData.instance.availableLanguages.Length; i++)
        {
            if(CommonData.instance.availableLanguages[i]== AppPlayerPrefs.Languages.AR)
            {
                string arabicTxt = Language.Get("arabic", "Options");
                // While the interface is not in Arabic, the label goes through ArabicFixer.Fix
                // before being shown.
                if (AppPlayerPrefs.language != AppPlayerPrefs.Languages.AR.ToString())
                {
                    arabicTxt = ArabicFixer.Fix(Language.Get("arabic", "Options"));
                }
                _keyCodeWindowGUI_Control.languagePopUpList.items.Add(arabicTxt);
            }
        }
    }

    private void saveLanguageOptions()
    {
        if (!flagFirstLanguageCheck)
        {
            SoundManagerActivity.instance.PlaySound(SoundManagerActivity.toggle, 0f, false, 1f);
            Debug.Log(_keyCodeWindowGUI_Control.languagePopUpList.value);

            // The dropdown position indexes availableLanguages directly, so that array must list
            // languages in dropdown order. For example, if the third entry is AR, choosing the
            // Arabic item (index 2) stores "AR".
            int selection = _keyCodeWindowGUI_Control.languagePopUpList.items.IndexOf(_keyCodeWindowGUI_Control.languagePopUpList.value);

            AppPlayerPrefs.language = CommonData.instance.availableLanguages[selection].ToString();

            _keyCodeWindowGUI_Control.languageLabel.text = Language.Get("main_language_txt", "Cloud");
            _keyCodeWindowGUI_Control.refresh();
        }
        flagFirstLanguageCheck = false;
    }
}
