using UnityEngine;
using System.Collections;

public class AccelerometerActivity : Activity {

	const float _threshold = 0.05f;			//threshold to block the value of the accelerometer to be concidered as bumped

	#region Atributes
		// Singleton instance
	protected static Activity _instance;

	public delegate void OnTilt();
	public delegate void OnUnTilt();
	public OnTilt OnTiltOn;
	public OnUnTilt OnTiltOff;

	/// <summary>
	/// Acelerometro blocked, because of big movements
	/// </summary>
	private bool _isBlocked = false;

	/// <summary>
	/// Accelerometer values for the previous frame to compare threshold.
	/// </summary>
	private Vector3 _accelerometerPrevValues;

		// Getter for the singleton instance
	public static AccelerometerActivity instance {
		get {
			return (AccelerometerActivity)getInstanceFromParent("AccelerometerActivity", ref _instance);
		}
	}

	public bool isTilted;

	#endregion

	#region Functions
		/// <summary>
		/// Initialize the activity
		/// </summary>
		/// <returns>False if already running or re-initializing, otherwise True</returns>
	public override bool init() {
		if( !base.init() ) {
			return false;
		}
		resetValues();
		
		setState = State.OPENED;
		return true;
	}

		/// <summary>
		/// Close the activity
		/// </summary>
		/// <returns>False if already closed or in the closing process, otherwise True</returns>
	public override bool finish() {
		if( !base.finish() ) {
			return false;
		}
		
		setState = State.CLOSED;
		return true;
	}

		/// <summary>
		/// Raises the initialize event.
		/// </summary>
	void Awake() {
		_accelerometerPrevValues = new Vector3();

		ActivityManager.getInstance().addActivityToExceptionList(this);
	}

		/// <summary>
		/// Raises the update event.
		/// </summary>
	void Update() {
		if(_state == State.OPENED) {
			Vector3 accelerometerCurValues = new Vector3( Input.acceleration.x , Input.acceleration.y , Input.acceleration.z );
			
			if( !_isBlocked ) {
					// Calculate the difference for each axis between the current values and the previous one
				float diffX = System.Math.Abs( accelerometerCurValues.x - _accelerometerPrevValues.x );
				float diffY = System.Math.Abs( accelerometerCurValues.y - _accelerometerPrevValues.y );
				float diffZ = System.Math.Abs( accelerometerCurValues.z - _accelerometerPrevValues.z );
					// If difference in any axis is greater than the threshold, block activitys
				if( diffX > _threshold || diffY > _threshold || diffZ > _threshold ) {
						// Need to reset by counter, the inputs comes fast
					_isBlocked = true;
					StartCoroutine( CounterBlockFeedback() );
				}
			}
			if( _isBlocked ) { _accelerometerPrevValues = accelerometerCurValues; return; }
			float absZ = System.Math.Abs(System.Math.Abs(accelerometerCurValues.z) - 1f);
			if ( absZ < 0.1f || absZ > 0.75f ) {
					// Horizontal movement
				if (isTilted && OnTiltOff != null)
					OnTiltOff();
				isTilted = false;
			}
			else {
					// Vertical movement
				if (!isTilted && OnTiltOn != null)
					OnTiltOn();
				isTilted = true;
			}
				
				// Make current value the previous for next time comparison			
			_accelerometerPrevValues = accelerometerCurValues;
		}
	}

		/// <summary>
		/// Counter the movement timimg
		/// </summary>
		/// <returns>The block feedback.</returns>
	IEnumerator CounterBlockFeedback() {
		yield return new WaitForSeconds(0.5f);
		_isBlocked = false;
	}

	private void resetValues() {
		isTilted = false;
		_isBlocked = false;
	}
	#endregion
}
