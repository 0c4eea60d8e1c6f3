using UnityEngine;
using System.Collections;

/// <summary>
/// Clase encargada de renderizar la ventana de opciones y sus interacciones con el resto de la aplicación
/// </summary>
public abstract class OptionsActivity : Activity 
{
	//DELEGATES

	/// <summary>
	/// Delegado que se ejecuta cuando empiezo a cargar un idioma
	/// </summary>
	public delegate void OnBeginLoadingLanguage();
	/// <summary>
	/// Delegado que se ejecuta cuando termino de cargar un idioma
	/// </summary>
	public delegate void OnFinishLoadingLanguage();


	//SINGLETON
	protected static Activity		_instance;
	
	/// <summary>
	/// Instancia de la clase
	/// </summary>
	public static OptionsActivity	instance 
	{
		get{ return (OptionsActivity) Activity.getInstanceFromParent("OptionsActivity", ref _instance);}
	}
	

	//CLASS VARIABLES
	/// <summary>
	/// Objeto de tipo GUI encargado de renderizar todos los elementos de la ventana de opciones
	/// </summary>
	protected		OptionsGUI					optionsGUI_Control			= null;
	/// <summary>
	/// Indica si es la primera vez que se inicializa
	/// </summary>
	protected		bool						firstInitialization			= true;


	//PUBLIC DELEGATES
	/// <summary>
	/// Delegado de tipo OnBeginLoadingLanguage
	/// </summary>
	public			OnBeginLoadingLanguage		onBeginLoadingLanguage;
	/// <summary>
	/// Delegado de tipo OnFinishLoadingLanguage
	/// </summary>
	public			OnFinishLoadingLanguage		onFinishLoadingLanguage;

	/// <summary>
	/// Se llama al inicializarse el objeto, asigna los métodos que se ejecutaran en los distintos eventos
	/// </summary>
	private void Start()
	{
		// Assign sound change event
		EventDelegate.Add (optionsGUI_Control.toggleSound.onChange, saveSoundOptions);
		
		// Assign methods for changing language
		optionsGUI_Control.SetButtonsLanguage (
			gameObject, 
			"spanishLanguageButtonMethod", 
			"englishLanguageButtonMethod", 
			"arabicLanguageButtonMethod", 
			"greekLanguageButtonMethod",
			"portugueseBrLanguageButtonMethod"
		);
	}
	/// <summary>
	/// Se ejecuta al crearse la instancia del objeto
	/// </summary>
	private void Awake() 
	{
		// Find objects
		optionsGUI_Control	= GameObject.Find ("OptionsGUI").GetComponent<OptionsGUI>();
		
		firstInitialization = true;
	}

	/// <summary>
	/// Llamado al acceder a la actividad
	/// </summary>
	/// <returns>Devuelve true si la ejecución es correcta</returns>
	public override bool init()
	{
		if(!base.init()) return false;

		//establece los colores de los elementos de "OptionsGUI"
		optionsGUI_Control.SetColors();
		//muestra los elementos "OptionsGUI"
		optionsGUI_Control.show();
		
		this.optionsGUI_Control.SetLoadingText(false, "EN");

		setState = State.OPENED;

		return true;
	}
	/// <summary>
	/// Llamado al salir de la actividad
	/// </summary>
	/// <returns>devuelve true si la ejecución es correcta</returns>
	public override bool finish()
	{
		if(!base.finish()) return false;

		this.optionsGUI_Control.hide();
		setState = State.CLOSED;
		
		return true;
	}
	/// <summary>
	/// Congela la ventana de opciones
	/// </summary>
	public override void freeze()
	{
		optionsGUI_Control.freeze();

		base.freeze();
	}
	/// <summary>
	/// Descongela la ventana de opciones
	/// </summary>
	public override void unfreeze(){
		
		base.unfreeze();
		
		optionsGUI_Control.unfreeze();
	}
	
	/// <summary>
	/// Método llamado al pulsar el botón de lenguaje español
	/// </summary>
	void spanishLanguageButtonMethod()
	{
		if (AppPlayerPrefs.language != "ES") {
			optionsGUI_Control.SetLoadingText (true, AppPlayerPrefs.Languages.ES.ToString ());
			StartCoroutine (saveLanguageCoroutine (AppPlayerPrefs.Languages.ES));
		}
	}
	/// <summary>
	/// Método llamado al pulsar el botón de lenguaje ingles
	/// </summary>
	void englishLanguageButtonMethod()
	{
		if (AppPlayerPrefs.language != "EN") {
			optionsGUI_Control.SetLoadingText (true, AppPlayerPrefs.Languages.EN.ToString ());
			StartCoroutine (saveLanguageCoroutine (AppPlayerPrefs.Languages.EN));
		}
	}
	/// <summary>
	/// Método llamado al pulsar el botón de lenguaje árabe
	/// </summary>
	void arabicLanguageButtonMethod()
	{
		if (AppPlayerPrefs.language != "AR") {
			optionsGUI_Control.SetLoadingText (true, AppPlayerPrefs.Languages.AR.ToString ());
			StartCoroutine (saveLanguageCoroutine (AppPlayerPrefs.Languages.AR));
		}
	}
	/// <summary>
	/// Método llamado al pulsar el botón de lenguaje heleno/griego
	/// </summary>
	void greekLanguageButtonMethod()
	{
		if (AppPlayerPrefs.language != "EL") {
			optionsGUI_Control.SetLoadingText (true, AppPlayerPrefs.Languages.EL.ToString ());
			StartCoroutine (saveLanguageCoroutine (AppPlayerPrefs.Languages.EL));
		}
	}
	/// <summary>
	/// Método llamado al pulsar el botón de lenguaje Portugués (Brasil)
	/// </summary>
	void portugueseBrLanguageButtonMethod()
	{
		if (AppPlayerPrefs.language != "PT_BR") {
			optionsGUI_Control.SetLoadingText (true, AppPlayerPrefs.Languages.PT_BR.ToString ());
			StartCoroutine (saveLanguageCoroutine (AppPlayerPrefs.Languages.PT_BR));
		}
	}
	
	/// <summary>
	/// El método de guardar el idioma solicitado, se ejecuta como corrutina para poder mostrar en pantalla el texto 'Loading...'
	/// </summary>
	/// <param name="lang">Indica el lenguaje a guardar</param>
	/// <returns>Entrega generada por la corrutina</returns>
	IEnumerator saveLanguageCoroutine(AppPlayerPrefs.Languages lang)
	{
		// Play sound toggle
		SoundManagerActivity.instance.PlaySound(SoundManagerActivity.toggle);
		
		// Wait some frames for the screen to show loading text
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		switch (lang) 
		{
		case AppPlayerPrefs.Languages.ES:

			optionsGUI_Control.spanishSprite.gameObject.SetActive( true );
			optionsGUI_Control.englishSprite.gameObject.SetActive( false );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( false );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( false );
			optionsGUI_Control.greekSprite.gameObject.SetActive( false );
			
			AppPlayerPrefs.language = "ES";
			break;
			
		case AppPlayerPrefs.Languages.EN:
			
			optionsGUI_Control.spanishSprite.gameObject.SetActive( false );
			optionsGUI_Control.englishSprite.gameObject.SetActive( true );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( false );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( false );
			optionsGUI_Control.greekSprite.gameObject.SetActive( false );
			
			AppPlayerPrefs.language = "EN";
			break;
			
		case AppPlayerPrefs.Languages.AR:

			optionsGUI_Control.spanishSprite.gameObject.SetActive( false );
			optionsGUI_Control.englishSprite.gameObject.SetActive( false );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( true );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( false );
			optionsGUI_Control.greekSprite.gameObject.SetActive( false );

			AppPlayerPrefs.language = "AR";
			break;
			
		case AppPlayerPrefs.Languages.EL:
			
			optionsGUI_Control.spanishSprite.gameObject.SetActive( false );
			optionsGUI_Control.englishSprite.gameObject.SetActive( false );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( false );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( false );
			optionsGUI_Control.greekSprite.gameObject.SetActive( true );
			
			AppPlayerPrefs.language = "EL";
			break;
			
		case AppPlayerPrefs.Languages.PT_BR:
			
			optionsGUI_Control.spanishSprite.gameObject.SetActive( false );
			optionsGUI_Control.englishSprite.gameObject.SetActive( false );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( false );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( true );
			optionsGUI_Control.greekSprite.gameObject.SetActive( false );
			
			AppPlayerPrefs.language = "PT_BR";
			break;
			
		default:

			optionsGUI_Control.spanishSprite.gameObject.SetActive( false );
			optionsGUI_Control.englishSprite.gameObject.SetActive( true );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( false );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( false );
			optionsGUI_Control.greekSprite.gameObject.SetActive( false );

			AppPlayerPrefs.language = "EN";

			break;
		}
		
		optionsGUI_Control.refresh ();
		
		this.optionsGUI_Control.SetLoadingText(false, "EN");

		optionsGUI_Control.loadSavedStates ();
	}

	private void saveLanguage(AppPlayerPrefs.Languages lang)
	{
		// Play sound toggle
		SoundManagerActivity.instance.PlaySound(SoundManagerActivity.toggle);
		
		switch (lang) 
		{
		case AppPlayerPrefs.Languages.ES:

			optionsGUI_Control.spanishSprite.gameObject.SetActive( true );
			optionsGUI_Control.englishSprite.gameObject.SetActive( false );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( false );
			optionsGUI_Control.greekSprite.gameObject.SetActive( false );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( false );
			
			AppPlayerPrefs.language = "ES";
			break;
			
		case AppPlayerPrefs.Languages.EN:

			optionsGUI_Control.spanishSprite.gameObject.SetActive( false );
			optionsGUI_Control.englishSprite.gameObject.SetActive( true );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( false );
			optionsGUI_Control.greekSprite.gameObject.SetActive( false );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( false );
			
			AppPlayerPrefs.language = "EN";
			break;
			
		case AppPlayerPrefs.Languages.AR:
			
			optionsGUI_Control.spanishSprite.gameObject.SetActive( false );
			optionsGUI_Control.englishSprite.gameObject.SetActive( false );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( true );
			optionsGUI_Control.greekSprite.gameObject.SetActive( false );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( false );
			
			AppPlayerPrefs.language = "AR";
			break;
			
		case AppPlayerPrefs.Languages.EL:
			
			optionsGUI_Control.spanishSprite.gameObject.SetActive( false );
			optionsGUI_Control.englishSprite.gameObject.SetActive( false );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( false );
			optionsGUI_Control.greekSprite.gameObject.SetActive( true );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( false );
			
			AppPlayerPrefs.language = "EL";
			break;
			
		case AppPlayerPrefs.Languages.PT_BR:
			
			optionsGUI_Control.spanishSprite.gameObject.SetActive( false );
			optionsGUI_Control.englishSprite.gameObject.SetActive( false );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( false );
			optionsGUI_Control.greekSprite.gameObject.SetActive( false );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( true );
			
			AppPlayerPrefs.language = "PT_BR";
			break;
			
		default:

			optionsGUI_Control.spanishSprite.gameObject.SetActive( false );
			optionsGUI_Control.englishSprite.gameObject.SetActive( true );
			optionsGUI_Control.arabicBackground.gameObject.SetActive( false );
			optionsGUI_Control.greekSprite.gameObject.SetActive( false );
			optionsGUI_Control.portugueseBrSprite.gameObject.SetActive( false );
			
			AppPlayerPrefs.language = "EN";
			break;
		}
		
		optionsGUI_Control.refresh ();
		
		this.optionsGUI_Control.SetLoadingText(false, "EN");

		optionsGUI_Control.loadSavedStates ();
	}
	
	/// <summary>
	/// Método llamado al alternar la opción de encendido/apagado de los efectos de sonido de la aplicación, se guarda el estado en AppPlayerPrefs y se llama a SoundManagerActivity.instance.Mute()
	/// </summary>
	void saveSoundOptions()
	{
		//evita que se reproduzca el sonido al inicializarse el método
		if (firstInitialization == true) {
			firstInitialization = false;
			return;
		}

		// Play sound toggle
		SoundManagerActivity.instance.PlaySound(SoundManagerActivity.toggle);
		
		if (optionsGUI_Control.soundCheck) {
			
			AppPlayerPrefs.sound = true;
			
			SoundManagerActivity.instance.Mute( false );
		} else {
			
			AppPlayerPrefs.sound = false;
			
			SoundManagerActivity.instance.Mute( true );
		}
	}
	
	/// <summary>
	/// Asigna los colores de los elementos de la ventana de opciones
	/// </summary>
	/// <param name="colorBackgroundP">color del objeto GameObject (OptionsGUI) que comanda el fondo de la pantalla de opciones</param>
	/// <param name="colorHeaderBoxP">color del objeto GameObject que comanda (HEADER) de la pantalla de opciones</param>
	/// <param name="colorHeaderLabelP">color de los objetos GameObject que comanda los títulos del header de las opciones "HEADER"</param>
	/// <param name="colorSectionsP">color de los textos fijos (botones más importantes) de la actividad dentro del objeto del menú de opciones (OptionsGUI) </param>
	/// <param name="colorToggleP">color del objeto toggle del menú de opciones (OptionsGUI)</param>
	/// <param name="colorToggleTextP">color del texto del toggle dentro del menú de opciones (OptionsGUI)</param>
	/// <param name="colorIconsP">color de los iconos del menú de opciones (OptionsGUI)</param>
	/// <param name="colorPopupBackgroundP">color preestablecido del fondo del popup de opciones (OptionsGUI)</param>
	/// <param name="colorPopupSelectionP">color de la banda seleccionadora de opción del popup de opciones seleccionado (OptionsGUI)</param>
	/// <param name="colorPopupTextP">color del texto del popup de opciones (OptionsGUI)</param>
	/// <param name="colorBlockedOptionP">color de la opción bloqueada del popup de opciones (OptionsGUI)</param>
	public void FillColors(Color colorBackgroundP, Color colorHeaderBoxP, Color colorHeaderLabelP, Color colorSectionsP, Color colorToggleP, Color colorToggleTextP, Color colorIconsP, 
	                       Color colorPopupBackgroundP, Color colorPopupSelectionP, Color colorPopupTextP, Color colorBlockedOptionP)
	{
		optionsGUI_Control.colorBackground = colorBackgroundP;
		optionsGUI_Control.colorHeaderBox = colorHeaderBoxP;
		optionsGUI_Control.colorHeaderLabel = colorHeaderLabelP;
		optionsGUI_Control.colorSections = colorSectionsP;
		optionsGUI_Control.colorToggle = colorToggleP;
		optionsGUI_Control.colorToggleText = colorToggleTextP;
		optionsGUI_Control.colorIcons = colorIconsP;
		optionsGUI_Control.colorPopupBackground = colorPopupBackgroundP;
		optionsGUI_Control.colorPopupSelection = colorPopupSelectionP;
		optionsGUI_Control.colorPopupText = colorPopupTextP;
		optionsGUI_Control.colorBlockedOption = colorBlockedOptionP;
	}
}
