using UnityEngine;

/// <summary>
/// Follow camera driven by a shared static state; PLAYING switches to OWN_FOCUS on the next
/// LateUpdate.
/// </summary>
public class CutSceneCamera : MonoBehaviour
{
	public enum GameCameraState
	{
		PLAYING,
		OPPONENT_RECIEVING_UPPER_CUT_RIGHT,
		OPPONENT_RECIEVING_UPPER_CUT_LEFT,
		ENEMY_DEATH,
		OWN_DEATH,
		ENEMY_FOCUS,
		OWN_FOCUS,
		ROUND_BREAK,
		FAR_FOCUS,
		NEAR_FOCUS,

	}

	public Transform target;
	float timeSpan;

	public float distance = 10f;
	public float height = 5f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	public bool shouldTrack;

	float countTimer = 100f;
	public Transform enemyPlayer;
	public Transform ownPlayer;

	public Transform centralPath;


	/// <summary>
	/// Last instance to wake wins; a new camera replaces the reference.
	/// </summary>
	public static CutSceneCamera Share;
	public static GameCameraState cameraState;

	void Awake()
	{
		Share = this;
	}

	void Start ()
	{

	}

	/// <summary>
	/// Runs after all Update calls so the camera uses the target's final position for the frame.
	/// </summary>
	void LateUpdate()
	{
		switch (cameraState) 
		{
		case GameCameraState.PLAYING:
			cameraState = GameCameraState.OWN_FOCUS;
			break;

		case GameCameraState.OWN_FOCUS:
			smoothFollow (target, distance, height, heightDamping, rotationDamping);
			break;
		}
	}


	void smoothFollow( Transform target, float distance, float height, float heightDamping, float rotationDamping)
	{
		if(target != null)
		{
			// Adding 180 degrees places the camera on the side facing the target.
			float wantedRotationAngle = target.eulerAngles.y + 180 ;
			float wantedHeight = target.position.y + height;
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight =  transform.position.y ;

			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0f);

			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = target.position;


			// Step Back the camera
			if (timeSpan < distance) 
			{
				// timeSpan moves toward distance at 50 units per second but is not used to place
				// the camera.
				timeSpan += Time.deltaTime * 50f;
			} 
			else if (timeSpan > distance + 0.5f) 
			{
				timeSpan -= Time.deltaTime * 50f;
			} 
			else 
			{
				timeSpan = distance;
			}

			// The camera sits exactly distance behind the target along the damped yaw.
			transform.position -= currentRotation * Vector3.forward * distance;

			// Set the height of the camera
			transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);


			transform.LookAt (target, Vector3.up);
		}
	}


	/// <summary>
	/// A damping of 20 makes the height and the swing catch up almost within a frame at normal
	/// frame rates.
	/// </summary>
	public void increaseDamping()
	{
		heightDamping = 20f;
		rotationDamping = 20f;
	}
}
