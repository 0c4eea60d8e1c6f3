using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActivityManager {

		// Constructor of the singleton
	protected ActivityManager () {
		_activities = new List<Activity>();
		_activitiesNeverClose = new List<Activity>();
		_activitiesStack = new Stack<Activity>();
	}

		// Singleton of the class
	protected static ActivityManager _instance = null;

	public static ActivityManager getInstance() {
		if( _instance == null ) {
			_instance = new ActivityManager();
		}
		return _instance;
	}

		// All activities of the game
	protected List <Activity> _activities;

		// Activities that will not have a hole back in activitiesStack
	protected List <Activity> _activitiesNeverClose;

		// Group of activities to control backs in the game
	protected Stack <Activity> _activitiesStack;

		// Stack trigger delegate
	public delegate void onExitRequest();
	public onExitRequest OnExitRequestTrigger;

		// Stack trigger delegate
	public delegate void onBackRequest();
	public onBackRequest OnBackRequestTrigger;

		// Stack trigger delegate
	public delegate void onHomeRequest();
	public onHomeRequest OnHomeRequestTrigger;

		/// <summary>
		/// Add an activity in the activity list. This is recomended to do internaly in awake by the activity itself.
		/// The status adding to the list is just for organization and not affetcting any condition
		/// </summary>
		/// <param name="activity">Activity.</param>
	public void register(Activity activity) {
		if( !_activities.Contains(activity) ) {
			_activities.Add( activity );
		}
	}
		
		/// <summary>
		/// Activates the specified activity. It used stack control, then the last added activity goes to the top.
		/// </summary>
		/// <param name="activity">Activity.</param>
	public void activate(Activity activity) {
		if( _activities.Contains(activity) && !_activitiesNeverClose.Contains(activity) ) {
			if (_activitiesStack.Contains(activity)) {
				while (_activitiesStack.Peek() != activity) {
					_activitiesStack.Pop().finish();
				}
			}
			else {
				if (_activitiesStack.Count > 0)
					_activitiesStack.Peek().finish();
				
				_activitiesStack.Push(activity);
			}
		}
		else if( !_activities.Contains(activity) ) {
			Debug.LogError("Trying to activate an unregistered activity. Check its constructor or GetInstance method.");
		}
	}

		/// <summary>
		/// Goes back to the previous activity of the stack, or asks to exit from the last one
		/// </summary>
	public void back() {
		if(_activitiesStack.Count > 1) {
			if (OnBackRequestTrigger != null)
				OnBackRequestTrigger();
			else {
				_activitiesStack.Pop().finish();
				_activitiesStack.Peek().init();
			}
		}
		else {
			if (OnExitRequestTrigger != null)
				OnExitRequestTrigger();
		}
	}

	public void popAll() {
		if (OnHomeRequestTrigger != null)
			OnHomeRequestTrigger();
		else {
			while (_activitiesStack.Count > 1) {
				_activitiesStack.Pop().finish();
			}

			_activitiesStack.Peek().init();
		}
	}

	/// <summary>
	/// Pop last activity request of the activitiesStack.
	/// </summary>
	public void popActivityFromStack() {
		if(_activitiesStack.Count > 1) {
			_activitiesStack.Pop().finish();
		} else {
			Debug.LogError("No activities to return to, so pop can't be forced.");			
		}
	}

	/// <summary>
	/// Always used to resume activies to only one activity left on activities stack
	/// </summary>
	public void clearActivitiesStack() {
		while (_activitiesStack.Count > 1) {
			_activitiesStack.Pop().finish();
		}
	}

		/// <summary>
		/// Removes an activity instance from activity list.
		/// </summary>
		/// <param name="activity">Activity.</param>
	public void unregister(Activity activity) {
		if( _activities.Contains(activity) ) {
			_activities.Remove( activity );
		}
	}

		/// <summary>
		/// Finish all registered activities except the ones passed by parameters
		/// </summary>
		/// <param name="exceptions">Exceptions.</param>
	public void finishAll(params Activity[] exceptions) {
		List <Activity> excludedActivities = new List<Activity>(exceptions);
		foreach( Activity activity in _activities ) {
			if( !excludedActivities.Contains(activity) &&
			   !activity.state.Equals(Activity.State.CLOSED) &&
				!_activitiesNeverClose.Contains(activity) ) {
				activity.finish();
			}
		}
	}

	public void addActivityToExceptionList(Activity activity) {
		if( !_activitiesNeverClose.Contains(activity) ) {
			_activitiesNeverClose.Add(activity);
		}
	}

	public void removeActivityFromExceptionList(Activity activity) {
		if( _activitiesNeverClose.Contains(activity) ) {
			_activitiesNeverClose.Remove(activity);
		}
	}

		// Print the current stack
	public void PrintCurrentStack(string addText = "") {
		string result = string.Empty;
		foreach (Activity act in _activitiesStack) {
			result += act.name + ", ";
		}
		if (addText.Equals(string.Empty))
			result = "Current activity stack: " + result;
		else
			result = addText + result;
		
		Debug.Log(result);
	}
}
