// Stand-in for Unity UI (UnityEngine.UI) and its pointer event data: only the members the scripts use.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;

        public virtual void OnDrag(PointerEventData eventData)
        {
            content.localPosition = content.localPosition + new Vector3(eventData.delta.x, 0f, 0f);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }
}
