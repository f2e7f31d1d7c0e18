/*
 * Flies a projectile toward where the player stood at spawn and removes it after Timer seconds. On
 * touching the Player tag it subtracts Power from the player's health and starts the red fade.
 */
using UnityEngine;

public class BulletHeli : MonoBehaviour {

	public GameObject ExplosionFX;

	public float Speed = 20f;
	public int Power = 100;
	public float Timer = 4f;
	private float t;
	private Vector3 fw;


	private void Awake ()
	{
		t = Timer;
		fw = new Vector3 (0, 0, 1);
		// Aiming here replaces the rotation passed to Instantiate, so the shot heads for the
		// player's spawn-time position.
		transform.LookAt (GameObject.Find ("Player").transform);
	}

	private void Update()
	{
		t -= Time.deltaTime;

		if (t < 0) {
			Destroy (gameObject);

		}
		transform.Translate (fw * Speed * Time.deltaTime);
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag ("Player")) {

			GameObject.Find ("GameManager").GetComponent<GameManager> ().PLC.healthCurrent -= Power;
			GameObject.Find ("GameManager").GetComponent<GameManager> ().PLC.FadeRed.GetComponent<FadeRed>().StartFade();

			Instantiate (ExplosionFX, transform.position, Quaternion.identity);		
			Destroy (gameObject);
		
		}
	}
}
