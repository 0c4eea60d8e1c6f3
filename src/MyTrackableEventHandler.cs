/*
 * Shows or hides this object's child renderers as a Vuforia trackable is found or lost, and tells
 * listeners. Start registers this component with the TrackableBehaviour on the same object, and
 * Vuforia then calls OnTrackableStateChanged, which sets warper_visible, toggles every child
 * renderer not tagged "noARObject" and fires the matching trigger.
 */
using UnityEngine;
using Vuforia;

public class MyTrackableEventHandler : MonoBehaviour,
ITrackableEventHandler
{
	private TrackableBehaviour mTrackableBehaviour;
	
	public delegate void onTrackableFound();
	public onTrackableFound onTrackableFoundTrigger;
	public delegate void onTrackableLost();
	public onTrackableLost onTrackableLostTrigger;
    public bool warper_visible = true;

    void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		// With no TrackableBehaviour here, nothing registers and no state changes are ever
		// received.
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}
	
	
	public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
		// Only DETECTED and TRACKED count as found; any other status is handled as lost.
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
		    newStatus == TrackableBehaviour.Status.TRACKED)
		{
            warper_visible = true;
			OnTrackingFound();
		}
		else
		{
            warper_visible = false;
			OnTrackingLost();
		}
	}

    public void showChild() {
        // Passing true also collects renderers on inactive children.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		foreach(Renderer _renderer in rendererComponents) {
	    	// Unlike OnTrackingFound, this leaves a renderer named "marker2" as it is.
	    	if( _renderer.name != "marker2" && _renderer.gameObject.tag != "noARObject")
                _renderer.enabled = true;
		}
    }

    public void hideChild() {
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		foreach(Renderer _renderer in rendererComponents) {
	    	if( _renderer.gameObject.tag != "noARObject")
                _renderer.enabled = false;
		}
    }
	
	
	private void OnTrackingFound()
	{
		// Enable rendering:
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		foreach(Renderer _renderer in rendererComponents) {
	    	if( _renderer.gameObject.tag != "noARObject")
                _renderer.enabled = true;
		}

		// The trigger is null when no listener has subscribed.
		if (onTrackableFoundTrigger != null)
			onTrackableFoundTrigger();
	}
	
	
	private void OnTrackingLost()
	{
		// Disable rendering:
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		
		foreach(Renderer _renderer in rendererComponents) {
	    	if( _renderer.gameObject.tag != "noARObject")
                _renderer.enabled = false;
		}

		if (onTrackableLostTrigger != null)
			onTrackableLostTrigger();
	}
}
