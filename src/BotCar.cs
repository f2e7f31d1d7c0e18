/*
 * Moves a bot car from waypoint to waypoint and handles its destruction. Each CarWaypoint trigger
 * it enters picks the next target at random, and Update steers straight at it. Damage lowers
 * Health; at zero it reports the kill to the shared CarWaypointsDrawLines counters, grants XP and
 * removes the car.
 */
using UnityEngine;

public class BotCar : MonoBehaviour {

	public GameObject ExplodeFX;
	public float Speed = 10f;
	public int Health = 100;
    public int CarType;

	/// <summary>
	/// Stays null until the first CarWaypoint trigger, so a freshly spawned car stands still.
	/// </summary>
	private Transform target;
	private Rigidbody rb;
	private Vector3 fr;
	private CarWaypointsDrawLines cwps;

    private void Awake()
	{
		fr = new Vector3 (0, 0, 1);
		rb = GetComponent<Rigidbody> ();
		cwps = GameObject.Find ("CarWaypoints").GetComponent <CarWaypointsDrawLines> ();
	}

	private void Update()
	{
		if (target != null && Health > 0) {
			transform.LookAt (target);
			transform.Translate (fr * Speed * Time.deltaTime);
		}
	}

	public void Damage(int d)
	{
		Health -= d;
		if (Health <= 0) {
			Health = 0;
			Instantiate (ExplodeFX, transform.position + new Vector3 (0, 1, 0), Quaternion.identity);
			cwps.CurrentCars--;

            if (CarType == 1)
            {
                cwps.MissionWhiteCarCounter++;
            }
            else if (CarType == 2)
            {
                cwps.MissionGreyCarCounter++;
            }
            else if (CarType == 3)
            {
                cwps.MissionYellowCarCounter++;
            }
            else if (CarType == 4)
            {
                cwps.MissionRedCarCounter++;
            }
			
			cwps.GM.playerInfo.XP += 5;


			cwps.SoundExplodeFX.Play ();
			Destroy (gameObject);
		}
	}

	private void OnTriggerEnter( Collider col )
	{
		if (col.CompareTag ("CarWaypoint")) {

			// The int overload of Random.Range excludes its upper bound, so with three Ways the
			// index is 0, 1 or 2.
			target = col.GetComponent <CarWaypoint> ().Ways [Random.Range (0, col.GetComponent<CarWaypoint> ().Ways.Length)];
		
		}
	}
}
