using UnityEngine;

public class AlertWindowActivity : Activity {
		// Singleton instance
	protected static AlertWindowActivity _instance;
	public static AlertWindowActivity getInstance() {
		if (_instance == null) {
			_instance = new GameObject("AlertWindow").gameObject.AddComponent<AlertWindowActivity>();
			ActivityManager.getInstance().register(_instance);
			moveToActivitiesGroup(_instance);
			ActivityManager.getInstance().addActivityToExceptionList(_instance);
		}

		return _instance;
	}

	/// <summary>
	/// Alerts the window. VERSION FOR MONOBEHAVIOUR CHILDREN
	/// DONT FORGET TO CALL 'closeAlertWindow' TO UNFREEZE THIS PARENT ACT AGAIN.
	/// </summary>
	/// <param name="act">The parent act.</param>
	/// <param name="windowText">The Text Body of the alert window.</param>
	/// <param name="acceptBtnFunction">Function executed if the player clicks on Accept.</param>
	/// <param name="cancelBtnFunction">Function executed if the player clicks on Cancel.</param>
	/// <param name="rel_position">Relative position of the window home area.</param>
	public static void showAlertWindow(Activity act, string windowText, bool showAcceptBtn, 
	                                          bool showCancelBtn, string acceptBtnFunction, 
	                                          string cancelBtnFunction, Vector2 rel_position = new Vector2()) {
		getInstance().configureAlertWindow(act, windowText, (showAcceptBtn) ? acceptBtnFunction : null, (showCancelBtn) ? cancelBtnFunction : null, rel_position);
		getInstance().init();
	}

	/// <summary>
	/// Alerts the window. NO FUNCTIONS TO EXECUTE ON EACH BUTTON!
	/// VERSION FOR MONOBEHAVIOUR CHILDREN
	/// DONT FORGET TO CALL 'closeAlertWindow' TO UNFREEZE THIS PARENT ACT AGAIN.
	/// </summary>
	/// <param name="act">The parent act.</param>
	/// <param name="windowText">The Text Body of the alert window.</param>
	/// <param name="rel_position">Relative position of the window home area.</param>
	public static void showAlertWindow(Activity act, string windowText, Vector2 rel_position = new Vector2()) {
		getInstance().configureAlertWindow(act, windowText, rel_position);
		getInstance().init();
	}

	public static void closeAlertWindow(Activity act) {
		if (getInstance().lastActivity != act) {
			Debug.LogError("La ventana de alertas esta siendo cerrada por una actividad diferente a la que la abrió");
		}

		act.unfreeze();
		getInstance().finish();
	}

	public static void setAcceptBtnText(string text) {
		getInstance().acceptBtnText = text;
	}

	public static void setCancelBtnText(string text) {
		getInstance().cancelBtnText = text;
	}

	#region Variables
	private AlertWindowGUI GUI_Alert;

	private Activity _lastActivity;

	#endregion
	#region Properties
	public Vector2 Relative_Offset {
		get {
			return GUI_Alert.Relative_Offset;
		}
		set {
			GUI_Alert.Relative_Offset = value;
		}
	}

	public Activity lastActivity {
		get {
			return _lastActivity;
		}
	}

	public string acceptBtnText {
		set {
			GUI_Alert.acceptText.text = value;
		}
	}

	public string cancelBtnText {
		set {
			GUI_Alert.cancelText.text = value;
		}
	}
	#endregion
	#region Functions
	public override bool init() {
		if(!base.init())
			return false;

		GUI_Alert.show();

		setState = State.OPENED;
		return true;
	}

	public override bool finish() {
		if(!base.finish())
			return false;

		GUI_Alert.hide();

		setState = State.CLOSED;
		return true;
	}

	public void configureAlertWindow(Activity act, string windowText, Vector2 rel_position = new Vector2()) {
		configureAlertWindow(act, windowText, null, null, rel_position);
	}

	public void configureAlertWindow(Activity act, string windowText, 
	                                 string acceptBtnFunction = null, string cancelBtnFunction = null, 
	                                 Vector2 rel_position = new Vector2()) {
		_lastActivity = act;

		GUI_Alert.showAcceptBtn(acceptBtnFunction == null ? false : true);
		GUI_Alert.showCancelBtn(cancelBtnFunction == null ? false : true);
		GUI_Alert.setAcceptBtnFunction(act, acceptBtnFunction);
		GUI_Alert.setCancelBtnFunction(act, cancelBtnFunction);
		GUI_Alert.text = windowText;
		GUI_Alert.Relative_Offset = rel_position;
		GUI_Alert.resize();
	}

	void Awake() {
		if (Platform.PC()) {
			this.GUI_Alert = GameObject.Find("AlertWindowGUI").GetComponent<AlertWindowGUI>();
		}
		else {
			this.GUI_Alert = GameObject.Find("AlertWindowTabletGUI").GetComponent<AlertWindowGUI>();
		}
	}
	#endregion
}
