/*
 * Toolbar button data, its text object and pressed colour. refresh switches its collider, so the
 * button can be hit only while active.
 */
using UnityEngine;

public class ButtonToolbar : MonoBehaviour
{
    public GameObject Text;
    public Color pressed;

    public void refresh(bool active)
    {
        GetComponent<Collider>().enabled = active;
    }
}
