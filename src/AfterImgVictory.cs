using UnityEngine;

public class AfterImgVictory : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void CreateResultPanel()
	{
		// Requires a BattleState on this object or an ancestor, otherwise GetComponentInParent
		// returns null.
		gameObject.GetComponentInParent<BattleState>().CreateResultPanel();
	}
}
