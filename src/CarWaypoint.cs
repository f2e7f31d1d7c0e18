using UnityEngine;

/// <summary>
/// A road waypoint. A car or tank that touches it drives on to one of its Ways, picked at random.
/// </summary>
public class CarWaypoint : MonoBehaviour {

	public Transform[] Ways;

}
