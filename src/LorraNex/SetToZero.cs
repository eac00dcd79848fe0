using UnityEngine;


namespace LorraNex {
	public class SetToZero : MonoBehaviour {

		// Use this for initialization
		void Start () 
		{
			// Runs once at Start. Later moves are kept.
			this.transform.localPosition = Vector3.zero;
		}
		
	}
}
