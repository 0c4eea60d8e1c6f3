using UnityEngine;

public abstract class Activity : MonoBehaviour {

	public enum State {
		OPENING = 0,
		OPENED = 1,
		CLOSING = 2,
		CLOSED = 3
	}

	public enum Condition {
		RUNNING = 0,
		FROZEN = 1
	}

		// Activity states, and properties getters and setters
	#region State
	//Property
	protected State _state = State.CLOSED;

		// Representation of activity state in inspector
	public string iState = "CLOSED";

	public State state {
		get {
			return _state;
		}
	}

	protected State setState {
		get {
			return _state;
		}
		set {
			_state = value;
			iState = _state.ToString();
		}
	}
	#endregion
	#region Condition
	//Property
	protected Condition _condition;

		// Representation of activity condiciton in inspector
	public string iCondition = "RUNNING";

	public Condition condition {
		get {
			return _condition;
		}
	}

	protected Condition setCondition {
		get {
			return _condition;
		}
		set {
			_condition = value;
			iCondition = _condition.ToString();
		}
	}
	#endregion

		// Unique ID on project. Where there is no Id, should set to 0
	protected static int count = 0;

	protected int _id = count++;

	public int id { 
		get {
			return _id;
		}
	}

	public string name {
		get {
			return this.GetType().ToString();
		}
	}

		/// <summary>
		/// Moves the activity to activities group.
		/// </summary>
		/// <param name="activity">Activity.</param>
	protected static void moveToActivitiesGroup(Activity activity) {
		GameObject activitiesGroup = GameObject.Find("Activities");
		if (activitiesGroup == null) {
			activitiesGroup = new GameObject("Activities");
		}
		
		activity.transform.parent = activitiesGroup.transform;
	}

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <returns>The instance.</returns>
		/// <param name="className">Class name.</param>
	protected static Activity getInstanceFromParent(string className, ref Activity _instance) {
		if (_instance == null) {
			_instance = (Activity)new GameObject(className).gameObject.AddComponent(System.Type.GetType(className));
			ActivityManager.getInstance().register(_instance);
			moveToActivitiesGroup(_instance);	
		}
		
		return _instance;
	}

	/// <summary>
	/// Initialize the activity. This should just be called by it self or its childers.
	/// </summary>
	/// <returns>If returns false, it not be initialized</returns>
	public virtual bool init() {
		if( _state == State.OPENED || _state == State.OPENING )
			return false;
		
		ActivityManager.getInstance().activate( this );
		setState = State.OPENING;
		
		return true;
    }
		/// <summary>
		/// Close the activity.
		/// </summary>
		/// <returns>If returns false, it not be closed.</returns>
    public virtual bool finish() {
		if( _state == State.CLOSING || _state == State.CLOSED )
			return false;
		
		setState = State.CLOSING;
		return true;
	}

	/// <summary>
	/// Freeze this activity. For example, don't allow to touch the buttons.
	/// </summary>
	public virtual void freeze() {
		setCondition = Condition.FROZEN;
	}

	/// <summary>
	/// Remove the frozen condition from this activity.
	/// </summary>
	public virtual void unfreeze() {
		setCondition = Condition.RUNNING;
	}

		// Overriding Equals operator
	public override bool Equals(object obj) {
		if (obj == null)
			return false;
		
		Activity p = obj as Activity;
		if ((object)p == null)
			return false;
		
		return _id.Equals(p.id);
	}
	
	public override int GetHashCode() {
		return base.GetHashCode();
	}
}
