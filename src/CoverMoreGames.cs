/*
 * Wraps this one cover: when its world x leaves the -5140 to 5140 band, its local x shifts 11100
 * toward the opposite side, and the right-edge case also logs the world x.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoverMoreGames : MonoBehaviour {

    void Update()
    {
        if ((transform.position.x) > 5140f)
        {
            Debug.LogWarning(transform.position.x);
            transform.localPosition = new Vector3(transform.localPosition.x - 11100, transform.localPosition.y, transform.localPosition.z);
        }
        else if ((transform.position.x) < -5140f)
        {
            transform.localPosition = new Vector3(transform.localPosition.x + 11100, transform.localPosition.y, transform.localPosition.z);
        }     
    }
}
