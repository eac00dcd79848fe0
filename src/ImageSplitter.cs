using UnityEngine;

/// <summary>
/// Settings only: the number of pieces and the transform the fragments move toward.
/// </summary>
public class ImageSplitter : MonoBehaviour {
	public int splitCount;				   //The number of pieces the image should be split into
	public Transform destination;		   //What is the transform of the object that all frag-ments should move towards
}
