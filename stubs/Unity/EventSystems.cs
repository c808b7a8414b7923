// Stands in for Unity's engine API: UnityEngine.EventSystems (the base of the UI components and
// the pointer / drag event interfaces). No input module runs: the host or a test calls the handlers.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public GameObject pointerDrag { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
}
