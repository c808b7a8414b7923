using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script of SubMenus/AlertDialog: callers set descriptionText before creating the dialog, and the
/// dialog shows it when it starts.
/// </summary>
public class AlertDialogManager : MonoBehaviour
{
	public static string descriptionText;
	public Text descriptionLabel;

	void Start()
	{
		descriptionLabel.text = descriptionText;
	}
}
