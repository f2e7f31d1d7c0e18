/*
 * Sinks a building in stages as it takes damage, granting XP per hit and counting it for the
 * mission once Health goes below zero.
 */
using UnityEngine;

public class Building : MonoBehaviour {

	public GameObject ExplodeFX;
	public int Health = 150;
	public float AnimTime = 5f;
	public float Height = 10f;
	private int maxHealth;
	private CarWaypointsDrawLines cwps;

	private void Awake()
	{
		maxHealth = Health;
		cwps = GameObject.Find ("CarWaypoints").GetComponent<CarWaypointsDrawLines> ();
		
	}

	public void Damage(int d)
	{
		Health -= d;
    
		Instantiate (ExplodeFX, transform.position, Quaternion.identity);
		transform.Rotate (Random.Range(-15,15), 0, 0);
		transform.position = transform.position - new Vector3(0,Height,0);


		cwps.GM.playerInfo.XP += 10;
		// The test is strictly below zero: with Health 150 and hits of 50, the third hit leaves 0
		// and the building stays, and the fourth destroys it.
		if (Health < 0) {

            cwps.MissionBuildingCounter++;
			Destroy (gameObject);
		}
	}

}
