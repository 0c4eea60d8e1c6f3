/*
 * Spins the object about its z axis at -175 degrees per second.
 */
using UnityEngine;

public class LoadImageRotation : MonoBehaviour {
	
	float angleToRotate = -175f;

	void Update () {
		transform.Rotate(new Vector3(0, 0, angleToRotate * Time.deltaTime));		
	}
}
