/*
 * Keeps one visor activity, made on first request on a new Visor3D object, then registered and
 * moved into the activities group. Awake runs as the component is added and records the local pose
 * of the object named Visor3DCamera, so resetCamera returns the camera to where it stood at that
 * first request.
 */
using UnityEngine;

public class Visor3DActivity : Activity
{
    protected static Visor3DActivity _instance;
    public static Visor3DActivity getInstance()
    {
        if (_instance == null)
        {
            _instance = new GameObject("Visor3D").AddComponent<Visor3DActivity>();
            ActivityManager.getInstance().register(_instance);
            moveToActivitiesGroup(_instance);
        }
        return _instance;
    }

    public GameObject visorCamera;
    public GameObject objectSelected;
    private Vector3 _startPosition;
    private Quaternion _startRotation;

    void Awake()
    {
        visorCamera = GameObject.Find("Visor3DCamera");
        _startPosition = visorCamera.transform.localPosition;
        _startRotation = visorCamera.transform.localRotation;
    }

    public void resetCamera()
    {
        visorCamera.transform.localPosition = _startPosition;
        visorCamera.transform.localRotation = _startRotation;
    }
}
