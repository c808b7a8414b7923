using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script of SubMenus/KnockoutEndSummary. Share is set in Awake, so it can be read right after
/// Instantiate.
/// </summary>
public class KnockoutSummaryManager : MonoBehaviour
{
	public static string descriptionText;
	public static KnockoutSummaryManager Share;
	public Text descriptionLabel;

	void Awake()
	{
		Share = this;
	}

	void Start()
	{
		descriptionLabel.text = descriptionText;
	}
}
