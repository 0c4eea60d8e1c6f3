/*
 * ScrollRect subclass that forwards each drag step and the drag end to the
 * ScrollRectSnapValuesMoreGames component on the same object, after the base drag handling. That
 * component must be present.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnapMoreGames : ScrollRect
{
    public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDrag(eventData);
        transform.GetComponent<ScrollRectSnapValuesMoreGames>().OnDrag();
    }
    public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        transform.GetComponent<ScrollRectSnapValuesMoreGames>().DragEnd();
    }
}
