using UnityEngine;

public class FightingWidget : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// The fighting banner removes itself after 5 seconds.
		Destroy (this.gameObject, 5f);
	}
}
