/*
 * Owns at most one user-defined marker object. CreateTarget always removes the old marker first,
 * then makes "marker1" with tracking components and raises the create trigger. RemoveTarget does
 * nothing when there is no marker.
 */
using UnityEngine;
using Vuforia;

public class MyUserDefinedTargetEventHandler : MonoBehaviour
{
    public delegate void onCreateMarker1();
    public onCreateMarker1 onCreateMarker1Trigger;
    public delegate void onRemoveMarker1();
    public onRemoveMarker1 onRemoveMarker1Trigger;

    private GameObject _marker;

    public void CreateTarget()
    {
        RemoveTarget();
        _marker = new GameObject("marker1");
        _marker.AddComponent<TrackableBehaviour>();
        _marker.AddComponent<MyTrackableEventHandler>();
        if (onCreateMarker1Trigger != null)
        {
            onCreateMarker1Trigger();
        }
    }

    public void RemoveTarget()
    {
        if (_marker == null)
        {
            return;
        }
        // Raised before the destruction: the listener takes its object off the marker first.
        if (onRemoveMarker1Trigger != null)
        {
            onRemoveMarker1Trigger();
        }
        Destroy(_marker);
        // Cleared so that a second RemoveTarget returns early and raises no remove trigger.
        _marker = null;
    }
}
