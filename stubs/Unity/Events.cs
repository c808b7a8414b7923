// Stands in for Unity's engine API: the UnityEngine.Events namespace, which a script names with
// a using; nothing in the game calls into it, so it holds only its plain callback type.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
