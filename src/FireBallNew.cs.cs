using UnityEngine;
 
/// <summary>
/// Flies along its local forward axis. It is destroyed after Timer seconds or on its first hit on a
/// car, heli, building or tank.
/// </summary>
public class FireBallNew : MonoBehaviour {
 
  public float Speed = 20f;
  public int Power = 100;
  public float Timer = 4f;
  float t;
  public GameObject ExplosionFX;
  Vector3 fw;
  
  void Awake () {
	t = Timer;
	fw = new Vector3(0,0,1);
  }

  void Update () {
	t-=Time.deltaTime;
	if ( t<0 )
	  Destroy (gameObject);
  	transform.Translate(fw*Speed*Time.deltaTime);
  }

  /// <summary>
  /// Other tags are ignored and the ball keeps flying. Each tagged collider must carry the matching
  /// component.
  /// </summary>
  void OnTriggerEnter(Collider col){
    if(col.CompareTag("Car")){
      col.GetComponent<BotCar>().Damage(Power);
      Destroy(this.gameObject);
    }
    else if(col.CompareTag("Heli")){
      col.GetComponent<BotHeli>().Damage(Power);
      Destroy(this.gameObject);
    }
    else if(col.CompareTag("Building")){
	  col.GetComponent<Building>().Damage(Power);
      Destroy(this.gameObject);
    }
    else if(col.CompareTag("Tank")){
      col.GetComponent<BotTank>().Damage(Power);
      Destroy(this.gameObject);
    }

  } // OnTriggerEnter

} // FireBallNew class
