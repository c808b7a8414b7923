using UnityEngine;

public class InAppLoadingMenu : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}

	public void destroyMe()
	{
		// Destroys the whole root hierarchy, not just this object.
		Destroy (transform.root.gameObject);
	}
	
}
