// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): drag handler and pointer data.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
