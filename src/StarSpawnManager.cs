using UnityEngine;

/// <summary>
/// The result screen's stars: its children are the stars, and when enabled the first StarsToSpawn
/// of them are shown.
/// </summary>
public class StarSpawnManager : MonoBehaviour
{
	public int StarsToSpawn;

	void OnEnable()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(i < StarsToSpawn);
		}
	}
}
