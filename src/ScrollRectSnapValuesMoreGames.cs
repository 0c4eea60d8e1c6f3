/*
 * Snaps a horizontal scroll view to whole cover widths when a drag ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnapValuesMoreGames : MonoBehaviour
{
    public float coverWidth = 1110f;

    public void OnDrag()
    {
    }

    public void DragEnd()
    {
        Transform content = GetComponent<ScrollRect>().content;
        Vector3 position = content.localPosition;
        // Rounds to the nearest multiple: with 1110, x = -1700 gives -1.53, rounded to -2, so
        // -2220.
        content.localPosition = new Vector3(Mathf.Round(position.x / coverWidth) * coverWidth, position.y, position.z);
    }
}
