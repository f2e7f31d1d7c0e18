/*
 * Drives a tank along the same random waypoint chain as the cars while its turret tracks the
 * player and fires alternating shots on a timer. Movement waits for the first CarWaypoint trigger,
 * whereas aiming and firing run from the first frame. Damage lowers Health and, at zero, updates
 * the mission counters, grants XP and destroys the tank.
 */
using UnityEngine;

public class BotTank : MonoBehaviour {

	public GameObject ExplodeFX;
	public float Speed = 10f;
	public int Health = 100;
    public int CarType;
	public GameObject Bullet;
	public float AttackTimer;
	public Transform target;
	public float DeathTimer = 4f;
	private Transform AttackTarget;
	public float RangeDistance = 5f;
	private Rigidbody rb;
	private Vector3 fr;
	private CarWaypointsDrawLines cwps;
	public Transform FireTrL, FireTrR;
	public AudioSource SoundAttack;
	public float d;
	public GameObject Turret;
	private float at;
	public float dt;
	private bool flr, isdead;

	private void Awake()
	{
		fr = new Vector3 (0, 0, 1);
		rb = GetComponent<Rigidbody> ();
		cwps = GameObject.Find ("CarWaypoints").GetComponent <CarWaypointsDrawLines> ();
		dt = DeathTimer;
		// The first shot comes after twice AttackTimer, and later ones every AttackTimer.
		at = AttackTimer * 2;
		AttackTarget = cwps.GM.PLC.PlayerTransform;

	}

	private void Update()
	{
		if (target != null && Health > 0) {
			transform.LookAt (target);
			transform.Translate (fr * Speed * Time.deltaTime);

		}

		// Runs every frame regardless of target or health, so the turret keeps facing the player.
		Turret.transform.LookAt (AttackTarget);
		// Keeping only the yaw makes the turret swivel flat instead of tilting toward the player's
		// height.
		Turret.transform.eulerAngles = new Vector3 (0, Turret.transform.eulerAngles.y, 0);
		//attack
		if (!isdead) {
			if (Health > 0) {
				d = Vector3.Distance (transform.position, AttackTarget.position);

				at -= Time.deltaTime;

				if (at < 0) {
					flr = !flr;
					at = AttackTimer;

					if (flr) {
						Instantiate (Bullet, FireTrL.position, FireTrL.rotation);
					} else {
						Instantiate (Bullet, FireTrR.position, FireTrR.rotation);
					}

					// d is measured from the hull to the player, and here it only gates the attack
					// sound: shots fire at any range.
					if (d < RangeDistance + 5) {
						SoundAttack.Play ();

					}

				}
			}
		} else {
			
			dt -= Time.deltaTime;

			rb.AddTorque (0, 30, 0);

			if (dt < 0) {

				Instantiate (ExplodeFX,transform.position + new Vector3 (0, 0, 0),Quaternion.identity);
				Destroy (gameObject);

			}

		}

	}

	public void Damage(int d)
	{
		Health -= d;
		if (Health <= 0) {
			Health = 0;
			Instantiate (ExplodeFX, transform.position + new Vector3 (0, 1, 0), Quaternion.identity);
			// A tank frees its place among CurrentTanks and counts in MissionTankCounter. CarType
			// also picks a colour counter as for cars; values outside 1 to 4 update none.
			cwps.CurrentTanks--;
			cwps.MissionTankCounter++;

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

			// Same random pick as the cars: one of this CarWaypoint's Ways, with the upper bound
			// excluded.
			target = col.GetComponent <CarWaypoint> ().Ways [Random.Range (0, col.GetComponent<CarWaypoint> ().Ways.Length)];

		}
	}
}
