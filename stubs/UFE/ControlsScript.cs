// Stand-in for the fighting engine's (UFE's) per-fighter script, as the game modified it
// (static Share = player 2, Share1 = player 1; PinUp / DontPinUp for the pinned-down fighter).
// UFE.StartGame puts one on "Player1" and one on "Player2"; its state is data that the host or a
// test sets as the engine would. Also the touch-controls bridge base that ControlFreak2's
// UFEBridge extends.
using UnityEngine;

public class ControlsScript : MonoBehaviour
{
	/// <summary>Player 2's fighter.</summary>
	public static ControlsScript Share;
	/// <summary>Player 1's fighter.</summary>
	public static ControlsScript Share1;

	public CharacterInfoEditor.CharacterInfo myInfo;
	public ControlsScript opControlsScript;
	/// <summary>The character model (child 0 of this object).</summary>
	public GameObject character;
	public int playerNum;
	/// <summary>-1 while facing right (player 1's start), 1 while facing left.</summary>
	public int mirror;
	public MoveInfo currentMove;
	public PossibleStates currentState;
	public SubStates currentSubState;
	public BasicMoveReference currentBasicMove;
	public bool isDead;
	/// <summary>True while the fighter is pinned down (set by the host as the engine would).</summary>
	public bool isPinned;

	/// <summary>Starts the move (replacing the current one when overrideCurrentMove) and reports it through UFE.OnMove.</summary>
	public void CastMove(MoveInfo move, bool overrideCurrentMove)
	{
		if (move == null || (currentMove != null && !overrideCurrentMove)) return;
		currentMove = move;
		if (UFE.OnMove != null) UFE.OnMove(move, myInfo);
	}

	public void KillCurrentMove() { currentMove = null; }

	/// <summary>The pinned fighter kicks out and gets up.</summary>
	public void PinUp()
	{
		isPinned = false;
		isDead = false;
		currentSubState = SubStates.Resting;
	}

	/// <summary>The pinned fighter stays down: it loses the match.</summary>
	public void DontPinUp()
	{
		isPinned = false;
		if (myInfo != null) myInfo.currentLifePoints = 0;
		UFE.EndGame(opControlsScript, this);
	}

	/// <summary>Ends the match now; the fighter with more life left wins (this one on a tie).</summary>
	public void EndGame()
	{
		if (opControlsScript == null || myInfo == null || opControlsScript.myInfo == null) return;
		if (myInfo.currentLifePoints >= opControlsScript.myInfo.currentLifePoints) UFE.EndGame(this, opControlsScript);
		else UFE.EndGame(opControlsScript, this);
	}
}

/// <summary>Base of a touch-controls device bridge: UFE reads axes and buttons through it and shows it in battle.</summary>
public abstract class InputTouchControllerBridge : MonoBehaviour
{
	public virtual void Init() { }
	public abstract float GetAxis(string axisName);
	public abstract float GetAxisRaw(string axisName);
	public abstract bool GetButton(string axisName);
	public virtual void ShowBattleControls(bool visible, bool animate) { }
}
