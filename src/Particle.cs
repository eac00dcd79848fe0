using UnityEngine;

public class Particle : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Removes the object 5 seconds after it starts, so spawned instances clean themselves up.
		Destroy(this.gameObject,5f);
	}
}
