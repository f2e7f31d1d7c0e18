using UnityEngine;

/// <summary>
/// The camera follow: keeps the camera distance behind and height above the target, looking at it.
/// </summary>
public class SmoothFollow : MonoBehaviour {

	public Transform target;
	public float distance = 10f;
	public float height = 5f;

	void LateUpdate ()
	{
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt (target);
	}

}
