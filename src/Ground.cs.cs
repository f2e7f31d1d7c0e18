/*
 * Tracks whether this trigger overlaps ground and which enemy zones it is in. Entering any
 * collider that is not a bullet or zone marks it grounded and switches the PlayerController to
 * GROUNDANIMAL; leaving one switches it back to BIRD. Zone triggers toggle the spawner's HeliHave
 * and TankHave flags.
 */
using UnityEngine;

public class Ground : MonoBehaviour {

	public PlayerController plc;
	public bool IsGround;
	public float count;
	public CarWaypointsDrawLines CW;
	
	void Update () {
		count-=Time.deltaTime;
		if ( count<0 )
		  count = 0;
	}

public void OnTriggerEnter(Collider col){
  // A helicopter zone enables both flags on entry, but leaving it clears only HeliHave.
  if(col.CompareTag("HeliTrigger")){
    CW.HeliHave = true;
    CW.TankHave = true;
  }

  if(col.CompareTag("TankTrigger")){
    CW.TankHave = true;
  }

  if((!col.CompareTag("Bullet"))&&(!col.CompareTag("TankTrigger"))&&(!col.CompareTag("HeliTrigger"))) // HeliTrigger
  {
    // count opens a 1.5 second window on landing; Update counts it down and stops at 0.
    if (count==0)
      count = 1.5f;
	IsGround = true;
	plc.animalType = PlayerController.AnimalType.GROUNDANIMAL;
  }
} 


public void OnTriggerExit(Collider col){
  if(col.CompareTag("HeliTrigger")){
    CW.HeliHave = false;
  }
  if(col.CompareTag("TankTrigger")){
    CW.TankHave = false;
  }

  if((!col.CompareTag("Bullet"))&&(!col.CompareTag("TankTrigger"))&&(!col.CompareTag("HeliTrigger"))) // HeliTrigger
  {
	IsGround = false;
	plc.animalType = PlayerController.AnimalType.BIRD;
  }
}
}
