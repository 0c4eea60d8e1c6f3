/*
 * Drives a three-button toolbar: setButtonsFunctions routes each button's click by message name to
 * a parent object, and Awake caches the label, icons and their starting colors before hiding the
 * toolbar. notHighlightButtons restores those cached colors and is called from show and freeze.
 * _condition is set by show, freeze and unfreeze, and refresh reads it a few frames later to
 * redraw the first button.
 */
using UnityEngine;
using System.Collections;

public class MainToolbarGUI : Gui
{

	#region VARIABLES

	//========================== VARIABLES ==========================================

	private Activity.Condition _condition;

	private UILabel _label_1;
	
	public GameObject button_1;
	public GameObject button_options;
	public GameObject button_quit;
	
	private UISprite _icon_1;
	private UISprite _icon_options;
	private UISprite _icon_quit;
	
	/// <summary>
	/// Filled in Awake from ButtonToolbar.pressed, not from the icon's own color, and written back
	/// to _icon_1 by notHighlightButtons.
	/// </summary>
	private Color _color_1 = new Color ();
	
	private Color _color_options = new Color ();
	private Color _color_quit = new Color ();
	
	#endregion VARIABLES
	
	//=======================================================================
	//=======================================================================
	
	#region PUBLIC METHODS
	
	//========================== PUBLIC METHODS =============================

	public void notHighlightButtons () {
		// Keeps the sprite's RGB and sets alpha to 0, so button_1's background becomes fully
		// transparent.
		button_1.GetComponent<UISprite> ().color = new Color (button_1.GetComponent<UISprite> ().color.r, button_1.GetComponent<UISprite> ().color.g, button_1.GetComponent<UISprite> ().color.b, 0);
		
		_label_1.color = Colors.black;
		
		_icon_1.color = _color_1;
		
		_icon_options.color = _color_options;
		_icon_quit.color = _color_quit;
	}
	
	/// <summary>
	/// Each button sends the named message to parent when clicked; Awake adds a UIButtonMessage to
	/// button_1 if it has none.
	/// </summary>
	public void setButtonsFunctions (GameObject parent, string function_1, string function_config, string function_quit) {
		button_1.GetComponent<UIButtonMessage> ().target = parent;
		button_1.GetComponent<UIButtonMessage> ().functionName = function_1;
		
		button_options.GetComponent<UIButtonMessage> ().target = parent;
		button_options.GetComponent<UIButtonMessage> ().functionName = function_config;
		
		button_quit.GetComponent<UIButtonMessage> ().target = parent;
		button_quit.GetComponent<UIButtonMessage> ().functionName = function_quit;
	}
	
	#endregion PUBLIC METHODS
	
	//=======================================================================
	//=======================================================================
	
	#region PRIVATE METHODS
	
	//========================== PRIVATE METHODS ============================

	public override void refresh () {
		_label_1.text = Language.Get ("learn", Gui.languageSheetGeneral).ToUpper ();
		
		StartCoroutine (refreshBackgrounds ());
	}
	
	IEnumerator refreshBackgrounds () {
		// Seven end-of-frame yields pass before the first button is refreshed.
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		
		// Passes false only when frozen and true for any other condition.
		button_1.GetComponent<ButtonToolbar> ().refresh (_condition == Activity.Condition.FROZEN ? false : true);
	}
	
	protected override void Awake () 
	{
		base.Awake ();
		
		if (button_1.GetComponent<UIButtonMessage> () == null) {
			button_1.AddComponent<UIButtonMessage> ();
		}
		
		// These lookups must run before show or freeze, because notHighlightButtons uses the
		// cached references.
		_label_1 = button_1.GetComponent<ButtonToolbar> ().Text.GetComponent<UILabel> ();
		
		_color_1 = button_1.GetComponent<ButtonToolbar> ().pressed;
		_color_options = button_options.GetComponent<UISprite> ().color;
		_color_quit = button_quit.GetComponent<UISprite> ().color;
		
		// The first icon is found by child name, while the options and quit buttons use their own
		// sprites as icons.
		_icon_1 = getComponentInChildren<UISprite> ("APRENDE_Icon");
		_icon_options = button_options.GetComponent<UISprite> ();
		_icon_quit = button_quit.GetComponent<UISprite> ();
		
		hide ();
	}
	
	public override void show ()
	{
		base.show ();
		
		notHighlightButtons ();
		
		_condition = Activity.Condition.RUNNING;
	}

	public override void freeze ()
	{
		base.freeze ();
		
		notHighlightButtons ();
		
		// Runs after base.freeze, so this setting is what remains for the quit button's collider.
		button_quit.GetComponent<BoxCollider> ().enabled = true;

		_condition = Activity.Condition.FROZEN;
	}
	
	public override void unfreeze ()
	{
		base.unfreeze ();
		
		_condition = Activity.Condition.RUNNING;
	}
	
	#endregion PRIVATE METHODS
}
