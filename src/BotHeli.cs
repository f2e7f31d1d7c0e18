/*
 * Flies an attack helicopter at the player, firing from alternating muzzles and holding a band of
 * height above the target. Once Damage sets isdead, the Rigidbody is freed so the wreck spins and
 * falls. Update then runs a countdown that ends in a second explosion and removal.
 */
using UnityEngine;

public class BotHeli : MonoBehaviour {

	public GameObject ExplodeFX;
	public float Speed = 5f;
	public int Health = 200;
	public float RangeDistance = 5f;
	public GameObject Bullet;
	public float AttackTimer;
	public Transform FireTrL, FireTrR;
	public float DeathTimer = 4f;
	public AudioSource SoundAttack;

	private Transform target;
	private Rigidbody rb;
	private Vector3 fr, up;
	private CarWaypointsDrawLines cwps;
	public float d, dt;
	private float at;
	private bool flr, isdead;

	private void Awake()
	{
		dt = DeathTimer;
		// Doubling the first wait delays the opening shot: with AttackTimer 1, the first bullet
		// comes after 2 seconds and then one each second.
		at = AttackTimer * 2;
		fr = new Vector3 (0, 0, 1);
		up = new Vector3 (0, 1, 0);
		rb = GetComponent<Rigidbody> ();
		cwps = GameObject.Find ("CarWaypoints").GetComponent <CarWaypointsDrawLines> ();
		target = cwps.GM.PLC.PlayerTransform;

		SoundAttack = GameObject.Find ("soundHeliAttack").GetComponent<AudioSource> ();
	}

	public void Damage(int d)
	{
		if (!isdead) {
			Health -= d;
			if (Health <= 0) {
			
				Health = 0;
				Instantiate (ExplodeFX, transform.position + new Vector3 (0, 1, 0), Quaternion.identity);
				cwps.CurrentHelis--;
			

				cwps.MissionHeliCounter++;
			

				cwps.GM.playerInfo.XP += 15;

				cwps.SoundExplodeFX.Play ();

				rb.constraints = RigidbodyConstraints.None;
				rb.AddTorque (0, 1500, 0);
				rb.useGravity = true;

				isdead = true;
			
			}
		}

	}

	private void Update()
	{


		if (!isdead) {

			if (Health > 0) {
				d = Vector3.Distance (transform.position, target.position);

				at -= Time.deltaTime;

				if (at < 0) {
					// flr starts false, so the left muzzle fires first and the sides alternate
					// after that.
					flr = !flr;
					at = AttackTimer;


					if (flr) {
						Instantiate (Bullet, FireTrL.position, FireTrL.rotation);
					} else {
						Instantiate (Bullet, FireTrR.position, FireTrR.rotation);
					}

					if (d < RangeDistance + 5) {
						SoundAttack.Play ();

					}

				}


				if (d > RangeDistance) {


					transform.LookAt (target);
					// Keeping only the yaw makes the forward and up translations purely horizontal
					// and vertical.
					transform.rotation = Quaternion.Euler (0, transform.rotation.eulerAngles.y, 0);
					transform.Translate (fr * Speed * Time.deltaTime);

					// With the target at y 0, the heli climbs below 5, descends above 7 and holds
					// its height in between.
					if (transform.position.y < target.position.y + 5) {

						transform.Translate (up * Speed / 2 * Time.deltaTime);

					} else if (transform.position.y > target.position.y + 7) {

						transform.Translate (up * Speed / -2 * Time.deltaTime);
					}
				}


			}
		} else {
			
			dt -= Time.deltaTime;

			rb.AddTorque (0, 30, 0);

			if (dt < 0) {
			
				Instantiate (ExplodeFX, transform.position + new Vector3 (0, 0, 0), Quaternion.identity);
				Destroy (gameObject);
			
			}

		}

	}

}
