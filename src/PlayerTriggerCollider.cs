using UnityEngine;

/// <summary>
/// Sits on the player's forward trigger and holds the object that last entered it, with its tag, until
/// that object leaves.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour {

	public GameObject colobj;
	public string coltag;

	void OnTriggerEnter (Collider col)
	{
		colobj = col.gameObject;
		coltag = col.tag;
	}

	void OnTriggerExit (Collider col)
	{
		if (col.gameObject == colobj) {
			colobj = null;
			coltag = "";
		}
	}

}
