using UnityEngine;

/// <summary>
/// Finds the bone a picked-up prop is attached to; stop is set to 1 once the prop is in the hand.
/// </summary>
public class CatchAndStabObject : MonoBehaviour
{
	public static CatchAndStabObject Share;
	public int stop;

	void Awake()
	{
		Share = this;
	}

	/// <summary>The first transform named boneName at or below root, depth first; null if none.</summary>
	public Transform SearchHierarchyForBone(Transform root, string boneName)
	{
		if (root.name == boneName)
		{
			return root;
		}
		for (int i = 0; i < root.childCount; i++)
		{
			Transform found = SearchHierarchyForBone(root.GetChild(i), boneName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
