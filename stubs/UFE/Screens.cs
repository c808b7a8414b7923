// Stand-in for the fighting engine's (UFE's) menu screens: the UFEScreen base that UFE.Start*Screen
// shows and hides, the versus and after-battle screens with their navigation helpers, and the
// character and stage selection screens (the game puts the latter two on its "UFE Bridge" prefab
// and drives them by hand).
using System;
using UnityEngine;
using UnityEngine.UI;

public class UFEScreen : MonoBehaviour
{
	/// <summary>The option that HighlightOption last gave the focus.</summary>
	public Selectable highlightedOption;

	/// <summary>Called by UFE once a frame while this is the current screen.</summary>
	public virtual void DoFixedUpdate() { }
	/// <summary>Called by UFE right after the screen's prefab is instantiated.</summary>
	public virtual void OnShow() { }
	/// <summary>Called by UFE before the screen is destroyed for the next one.</summary>
	public virtual void OnHide() { }

	/// <summary>Keyboard / gamepad menu navigation. The stand-in has no such input device, so it does nothing.</summary>
	public virtual void DefaultNavigationSystem(AudioClip moveCursorSound, AudioClip confirmSound, AudioClip cancelSound, Action cancelAction) { }

	public virtual Selectable FindFirstSelectable()
	{
		foreach (Selectable s in GetComponentsInChildren<Selectable>())
			if (s.gameObject.activeInHierarchy && s.interactable) return s;
		return null;
	}

	public virtual void HighlightOption(Selectable option, object pointerData)
	{
		highlightedOption = option;
	}
}

public class VersusModeScreen : UFEScreen
{
	public virtual void GoToMainMenu() { UFE.StartMainMenuScreen(); }
}

public class VersusModeAfterBattleScreen : UFEScreen
{
	public virtual void GoToMainMenu() { UFE.StartMainMenuScreen(); }
	/// <summary>The same fighters again.</summary>
}

public class CharacterSelectionScreen : UFEScreen
{
	/// <summary>Indexed by the character's place in UFE.config.characters; defaults to that list.</summary>
	public CharacterInfoEditor.CharacterInfo[] selectableCharacters;

	void Awake()
	{
		if (selectableCharacters == null || selectableCharacters.Length == 0) selectableCharacters = UFE.GetVersusModeSelectableCharacters();
	}

	/// <summary>
	/// Picks selectableCharacters[characterIndex] for the player whose turn it is: player 1 first,
	/// then player 2; once both are picked, a new pick starts over with player 1.
	/// </summary>
	public virtual void TrySelectCharacter(int characterIndex)
	{
		if (selectableCharacters == null || selectableCharacters.Length == 0) selectableCharacters = UFE.GetVersusModeSelectableCharacters();
		if (characterIndex < 0 || characterIndex >= selectableCharacters.Length) return;
		CharacterInfoEditor.CharacterInfo character = selectableCharacters[characterIndex];
		if (UFE.config.player1Character == null || UFE.config.player2Character != null)
		{
			UFE.SetPlayer1(character);
			UFE.config.player2Character = null;
		}
		else
		{
			UFE.SetPlayer2(character);
		}
	}
}

public class StageSelectionScreen : UFEScreen
{
	public int stageIndex;

	/// <summary>Picks UFE.config.stages[stageIndex] (a blank stage when there are none) and starts the match.</summary>
	public virtual void TrySelectStage()
	{
		StageOptions[] stages = UFE.config.stages;
		UFE.config.selectedStage = stages != null && stageIndex >= 0 && stageIndex < stages.Length ? stages[stageIndex] : new StageOptions();
		UFE.StartGame();
	}
}
