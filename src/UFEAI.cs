using System;
using UnityEngine;

/// <summary>
/// Groups the named thresholds the CPU rules are tuned with. Serializable so they can be edited in
/// the Inspector.
/// </summary>
[Serializable()]
public class AIDefinitions{
    public DamageDefinitions    damage;
    public DistanceDefinitions  distance;
    public DesirabilityDefinitions  desirability;
    public HealthDefinitions    health;
    public SpeedDefinitions     speed;
}

[Serializable()]
public class DamageDefinitions{
    /// <summary>
    /// Values rise from veryWeak to veryStrong in steps of 0.05.
    /// </summary>
    public float veryWeak = 0.05f;
    public float weak = 0.1f;
    public float medium = 0.15f;
    public float strong = 0.2f;
    public float veryStrong = 0.25f;
}

[Serializable()]
public class DistanceDefinitions{
    /// <summary>
    /// Values rise between 0 and 1, from veryClose at 0.05 to veryFar at 0.95.
    /// </summary>
    public float veryClose = 0.05f;
    public float close = 0.25f;
    public float mid = 0.5f;
    public float far = 0.75f;
    public float veryFar = 0.95f;
}

[Serializable()]
public class DesirabilityDefinitions{
    /// <summary>
    /// Desirability spans 0 for theWorstOption to 1 for theBestOption.
    /// </summary>
    public float theWorstOption = 0f;
    public float veryUndesirable = 0.15f;
    public float undesirable = 0.3f;
    public float notBad = 0.45f;
    public float desirable = 0.6f;
    public float veryDesirable = 0.8f;
    public float theBestOption = 1f;
}

[Serializable()]
public class HealthDefinitions{
    /// <summary>
    /// The levels are listed out of order but fall from healthy at 1 to dead at 0.
    /// </summary>
    public float dead = 0f;
    public float healthy = 1f;
    public float scratched = 0.9f;
    public float lightlyWounded = 0.8f;
    public float moderatelyWounded = 0.6f;
    public float seriouslyWounded = 0.4f;
    public float criticallyWounded = 0.2f;
    public float almostDead = 0.1f;
}

[Serializable()]
public class AIAdvancedOptions {
    public float timeBetweenActions = 0.05f;			// How long to wait between actions
    /// <summary>
    /// This has no initialiser, so it defaults to 0.
    /// </summary>
    public float timeBetweenDecisions;					// How long to wait between AI analyses
    public float aggressiveness = 0.5f;					// How often should this AI attack
    public float ruleCompliance = 0.9f;					// How well does this AI comply with the defined rules
    public float comboEfficiency = 1f;					// How often should this AI use a combo when possible
    public float movementDuration = 0.1f;				// How long should the movement inputs be held before releasing them
    /// <summary>
    /// This is counted in frames, not seconds.
    /// </summary>
    public int buttonSequenceInterval = 1;				// How many frames to wait when a button sequence is created
    public bool playRandomMoves = false;				// Should this character ignore the AI moves list and always execute a random move
    public AIAttackDesirabilityCalculation attackDesirabilityCalculation = AIAttackDesirabilityCalculation.Max;
    /// <summary>
    /// Initialised so a newly created options object always has reaction parameters.
    /// </summary>
    public AIReactionParameters reactionParameters = new AIReactionParameters();
    public AIDesirability defaultDesirability;			// This moveDesirability details are used when a move isn't found on the AIMove list
}

/// <summary>
/// This struct contains parameters that change how the CPU reacts
/// to different situations.
/// </summary>
[Serializable()]
public class AIReactionParameters {
    // Attack Filter section
    public bool enableAttackTypeFilter = true;          // The type of the attack (Normal, Special, Hyper, etc...)
    public bool enableGaugeFilter = true;               // Any gauge-related info, such as when the gauge is full
    public bool enableDistanceFilter = true;			// The distance between characters
    /// <summary>
    /// This has no initialiser, so it defaults to false.
    /// </summary>
    public bool enableAttackSpeedFilter;				// The speed of the attack
    public bool enableDamageFilter = true;              // The amount of damage done
    public bool attackWhenEnemyIsBlocking = true;       // Attack when enemy is blocking
    public bool attackWhenEnemyIsDown;					// Attack when enemy is down

    // Reactions filter section
    public bool enableHitConfirmTypeFilter = true;      // Type of attack when Hit Confirming
    public bool enableHitTypeFilter = true;				// Type of attack when Punishing, Counter Hit, Blocking
    public bool inputWhenStunned = true;				// React when enemy is stunned
    public bool stopBlockingWhenEnemyIsStunned = true;  // Stop blocking when enemy is stunned
    public bool inputWhenDown = false;                  // React when self is down
    public bool inputWhenBlocking = true;               // React when self is blocking
}

[Serializable()]
public class SpeedDefinitions{
    /// <summary>
    /// Unlike the other definitions, speeds are not limited to 0 to 1.
    /// </summary>
    public float verySlow = 0.5f;
    public float slow = 1f;
    public float normal = 3f;
    public float fast = 5f;
    public float veryFast = 7f;
}

[Serializable()]
public class AIEvent : System.ICloneable {
    public AIBoolean boolean;
    public bool enabled = true;
    /// <summary>
    /// Stays serialized but is hidden from the Inspector.
    /// </summary>
    [HideInInspector]public bool conditionsToggle;
    /// <summary>
    /// Starts as an empty array rather than null.
    /// </summary>
    public AICondition[] conditions = new AICondition[0];
    public object Clone(){return CloneObject.Clone(this, true);}
}
