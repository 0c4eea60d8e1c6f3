/*
 * Wraps covers around endlessly: each frame, a cover whose x plus this container's x leaves the
 * -3000 to 3000 band is moved 11100 the other way.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ControllerCovers : MonoBehaviour {
	
	public List <RectTransform> covers = new List<RectTransform>();

	void Update () {
		for(int i = 0 ; i < covers.Count ; i ++){
			// Example: a cover at 2500 under a container at 600 sums to 3100, so it moves to -8600
			// with y and z kept.
			if(covers[i].transform.localPosition.x + transform.localPosition.x > 3000){
				covers[i].transform.localPosition = new Vector3(covers[i].transform.localPosition.x - 11100,covers[i].transform.localPosition.y,covers[i].transform.localPosition.z);
			}else if(covers[i].transform.localPosition.x + transform.localPosition.x < -3000){
				covers[i].transform.localPosition = new Vector3(covers[i].transform.localPosition.x + 11100,covers[i].transform.localPosition.y,covers[i].transform.localPosition.z);
			}
		}
	}

}
