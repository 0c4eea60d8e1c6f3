/*
 * Turns mouse or touch drags into one-shot swipe callbacks on a single component created on
 * demand. The Subscribe methods arm directions, store callbacks and set one threshold shared by
 * all directions. Update records the press position; on release it takes the dominant axis of the
 * width-normalized drag and fires that direction's callback, disarming it. The static helpers read
 * button state and pointer position.
 */
using System;
using UnityEngine;

public class InputBase : MonoBehaviour
{
	
	public delegate void Delegate();
	
	public enum Normalize     {NO, ABSOLUTE, ASPECT_RATIO_X_AXIS, ASPECT_RATIO_Y_AXIS };
	
	
	private static InputBase _instance = null;

	/// <summary>
	/// Only this getter assigns _instance, so it creates a new InputBase object on first use, and
	/// again after that object is destroyed, since Unity compares a destroyed object equal to null.
	/// </summary>
	public static InputBase instance {
		get{ 
			if( _instance != null ) return _instance;
			GameObject g = new GameObject("InputBase");
			_instance = g.AddComponent<InputBase>();
			return _instance;
		}
		
	}
	


	public Delegate SwipeUp;
	public Delegate SwipeDown;
	public Delegate SwipeRight;
	public Delegate SwipeLeft;
	
	public enum SwipeType {UP, DOWN, LEFT, RIGHT};
	
	
	/// <summary>
	/// True while any direction is armed; assigning arms or disarms all four at once and leaves the
	/// callbacks as they are.
	/// </summary>
	public bool swipeDetect {
		
		get { return 
				this.SwipeDetectUp || this.SwipeDetectDown || this.SwipeDetectLeft || this.SwipeDetectRight;
		}
		set {
			this.SwipeDetectUp    = value;
			this.SwipeDetectDown  = value;
			this.SwipeDetectLeft  = value;
			this.SwipeDetectRight = value;
		}
	}
	
	
	private Vector2 startPosition;
	private bool SwipeDetectUp = false;
	private bool SwipeDetectDown = false;
	private bool SwipeDetectLeft = false;
	private bool SwipeDetectRight = false;
	/// <summary>
	/// Compared with drag lengths divided by the screen width, so 0.1 on a 1000-pixel-wide screen
	/// means 100 pixels on either axis.
	/// </summary>
	private float minSwipeDist = 0.1f;
		
	void Update ()
	{
		if( this.swipeDetect && GetTouchPress() )
		{

			this.startPosition = InputBase.GetTouchPosition( InputBase.Normalize.ASPECT_RATIO_X_AXIS);

		} 
		else if( this.swipeDetect && GetTouchRelease() )
		{
		
			Vector2 end = InputBase.GetTouchPosition( InputBase.Normalize.ASPECT_RATIO_X_AXIS);
			float dx  = end.x - this.startPosition.x;
			float dy  = end.y - this.startPosition.y;
			
			if( Mathf.Abs(dy) > this.minSwipeDist || Mathf.Abs(dx) > this.minSwipeDist )
			{
				
				// Example: dx 0.05 and dy -0.2 pass the threshold and take the vertical branch,
				// firing SwipeDown if it is armed; equal magnitudes go horizontal. A disarmed
				// direction fires nothing and does not fall back to the other axis.
				if( Mathf.Abs(dx) < Mathf.Abs(dy) )
				{
					
					if( dy > 0 && this.SwipeDetectUp){
						// Clearing the flag before invoking makes each swipe one-shot; subscribe
						// again to detect it again.
						this.SwipeDetectUp = false;
						if( this.SwipeUp != null) this.SwipeUp();
					} else if( dy < 0 && this.SwipeDetectDown ) {
						this.SwipeDetectDown = false;
						if( this.SwipeDown != null) this.SwipeDown();
					}
					
				} else {
					
					if( dx > 0 && this.SwipeDetectRight )
					{
						this.SwipeDetectRight = false;
						if( this.SwipeRight != null) this.SwipeRight();
					} else if ( dx < 0 && this.SwipeDetectLeft ) {
						this.SwipeDetectLeft = false;
						if( this.SwipeLeft != null) this.SwipeLeft();
					}
					
				}
			}
	
		}
		
	}
	
	public void SubscribeSwipeUpDown( float minSwipeDistY, Delegate swipeUp, Delegate swipeDown)
	{
		this.SwipeDetectUp   = true;
		this.SwipeDetectDown = true;
		this.minSwipeDist    = minSwipeDistY;
		
		this.SwipeUp   = swipeUp;
		this.SwipeDown = swipeDown;
	}
	
	/// <summary>
	/// Each call replaces its direction's callback and overwrites the threshold used by every
	/// direction.
	/// </summary>
	public void SubscribeSwipe( float minSwipeDistY, SwipeType type, Delegate swipeFunc)
	{
		switch( type )
		{
			case SwipeType.UP:
				this.SwipeDetectUp = true;
				this.SwipeUp = swipeFunc;
				break;
			case SwipeType.DOWN:
				this.SwipeDetectDown = true;
				this.SwipeDown = swipeFunc;
				break;
			case SwipeType.LEFT:
				this.SwipeDetectLeft = true;
				this.SwipeLeft = swipeFunc;
				break;
			case SwipeType.RIGHT:
				this.SwipeDetectRight = true;
				this.SwipeRight = swipeFunc;
				break;
		}
		
		this.minSwipeDist = minSwipeDistY;
	}
	
	/// <summary>
	/// ABSOLUTE maps each axis to 0..1; ASPECT_RATIO_X_AXIS divides both axes by the width, so on
	/// 1920x1080 the point (960,540) becomes (0.5,0.28125); NO leaves pixels.
	/// </summary>
	private static void NormalizePosition( ref Vector2 pos, Normalize norm)
	{
		switch( norm ) {
		case Normalize.ABSOLUTE:
			pos.x /= Screen.width;
			pos.y /= Screen.height;
			break;
		case Normalize.ASPECT_RATIO_X_AXIS:
			pos.x /= Screen.width;
			pos.y /= Screen.width;
			break;
		case Normalize.ASPECT_RATIO_Y_AXIS:
			pos.x /= Screen.height;
			pos.y /= Screen.height;
			break;
		default: break;
		}
	}
	
	public static bool GetTouchPress()
	{
		return Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2);
	}
	
	public static bool GetTouchRelease()
	{
		return Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2);
	}
	
	public static bool GetTouchHeld()
	{
		return Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2);
	}
	
	public static Vector2 GetTouchPosition(Normalize norm=Normalize.ASPECT_RATIO_X_AXIS)
	{
		Vector2 pos = Input.mousePosition;

		if( GetTouchHeld() )
		{
			pos = Input.mousePosition;
		} 
		if( Input.touchCount > 0 )
		{
			pos = Input.GetTouch(0).position;
			
		}
		
		NormalizePosition( ref pos, norm );
			
		return pos;
	}
	
	/// <summary>
	/// With touches present, id must be a valid touch index; without touches only id 0 falls back
	/// to the mouse, and any other id gives (0,0).
	/// </summary>
	public static Vector2 GetTouchPosition(int id=0, Normalize norm=Normalize.ASPECT_RATIO_X_AXIS)
	{
		Vector2 pos = default(Vector2);		
		if( Input.touchCount > 0 )
		{
			pos = Input.GetTouch(id).position;
			
		} else if( id == 0 ) {
			pos = Input.mousePosition;
		}
		
		NormalizePosition( ref pos, norm);
		
		return pos;
	}
}
