// Stands in for Unity's engine API: UnityEngine.EventSystems (the base of the UI components).
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}
