// Stand-in for the fighting engine's (UFE's) data holders, as modified by the game: the
// character sheet (CharacterInfoEditor.CharacterInfo), moves (MoveInfo, with the game-added
// movenumber), stages, game modes (with the game-added MapMode, KnockoutMode, DailyChallenge,
// MultiEnimies) and the enums that the engine's events carry. Plain data, no behaviour.
using System;
using UnityEngine;

public enum GameMode { StoryMode, VersusMode, TrainingRoom, NetworkGame, MapMode, KnockoutMode, DailyChallenge, MultiEnimies }

public enum SubStates { Resting, MovingForward, MovingBack, Blocking, Stunned }

public enum PossibleStates { Stand, Crouch, StraightJump, ForwardJump, BackJump, Down }

public enum BasicMoveReference { Idle, MoveForward, MoveBack, Crouching, JumpStraight, BlockingHighPose, BlockingLowPose, GettingHit, Fall }

public enum ButtonPress { Forward, Back, Up, Down, Button1, Button2, Button3, Button4, Button5, Button6, Button7, Button8, Button9, Button10, Button11, Button12, Start, TagButton }

public enum StorageMode { Referenced, ResourcesFolder }

public static class CharacterInfoEditor
{
	public enum AnimationType { Mecanim, Legacy }

	/// <summary>One fighter's sheet. The engine gives the selected copy to its ControlsScript as myInfo.</summary>
	[Serializable]
	public class CharacterInfo
	{
		public string characterName;
		public string characterDescription;
		public GameObject characterPrefab;
		public AnimationClip selectionAnimation;
		public AnimationType animationType;
		public Avatar avatar;
		public bool applyRootMotion;
		public MoveSetData[] moves = { new MoveSetData() };
		public int lifePoints = 1000;
		public float maxGaugePoints = 100f;
		// Set by the engine for the fighter in a match.
		public int playerNum;
		public float currentLifePoints;
		public float currentGaugePoints;
		public float currentGaugePoints1;
		public float currentGaugePoints2;
	}
}

[Serializable]
public class MoveSetData
{
	public BasicMoves basicMoves = new BasicMoves();
}

[Serializable]
public class BasicMoves
{
	public BasicMoveInfo idle = new BasicMoveInfo();
}

[Serializable]
public class BasicMoveInfo
{
	public AnimationClip clip1;
}

/// <summary>A move asset; the engine reports it by name (e.g. "Combo1", "DashBackTag").</summary>
public class MoveInfo : ScriptableObject
{
	public int movenumber;
	public AnimationClip animationClip;
	/// <summary>The moves the opponent plays in reaction (empty when none).</summary>
	public OpponentOverride[] opponentOverride = new OpponentOverride[0];
}

[Serializable] public class OpponentOverride { public MoveInfo move; }

[Serializable]
public class StageOptions
{
	public GameObject prefab;
	public AudioClip music;
	public string musicResourcePath;
}

[Serializable] public class HitBox { public Transform position; }
[Serializable] public class BodyPartVisibilityChange { public bool visible; }
[Serializable] public class MoveParticleEffect { public GameObject prefab; }
[Serializable] public class InputReferences { }
