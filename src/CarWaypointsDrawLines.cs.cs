/*
 * Spawns traffic and enemy units at waypoints. Start gathers every object tagged CarWaypoint,
 * hides its mesh, places a random car prefab on every second waypoint and raises the helicopter
 * cap from the player's maximum health, read through the GameManager. Update then runs a
 * countdown. Each time it expires, one more random car appears at a random waypoint while below
 * MaxCars. Every eleventh expiry can add up to two helicopters and up to two tanks. These are
 * gated by HeliHave and TankHave, which Ground sets from trigger volumes.
 */
using UnityEngine;
 
public class CarWaypointsDrawLines : MonoBehaviour {
 
  public bool isOn = true;
  public Color color = Color.green;
  public int MaxCars = 50;
  /// <summary>
  /// Counts spawned cars, including those placed in Start, and is compared against MaxCars before
  /// each timed spawn.
  /// </summary>
  public int CurrentCars;
  public GameObject[] Cars;
  public GameObject[] Tanks;
  bool Spawning;
  public float Timer = 1f;

  public int MaxHelis = 10;
  
  public int CurrentHelis;
  public int CurrentTanks;
  public GameObject Heli;
  float t;
  public AudioSource SoundExplodeFX;
  public int MissionWhiteCarCounter;
  public int MissionGreyCarCounter;
  public int MissionYellowCarCounter;
  public int MissionRedCarCounter;
  public int MissionTankCounter;
  public int MissionHeliCounter;
  public int MissionPeopleCounter;
  public int MissionBuildingCounter;
  GameObject[] gos;
  Transform[] trs;
  CarWaypoint[] cws;
  MeshRenderer[] mrs;
  Vector3 up;
  public bool HeliHave;
  public bool TankHave;
  public int MaxTanks = 10;
 
  public GameManager GM;
  
  
  void Start() {
    GM = GameObject.Find("GameManager").GetComponent<GameManager>();

    up = new Vector3(0,2,0);
    gos = GameObject.FindGameObjectsWithTag("CarWaypoint");
    
    trs = new Transform[gos.Length];
    cws = new CarWaypoint[gos.Length];
    mrs = new MeshRenderer[gos.Length];
    for(int i=0; i < gos.Length; i++){
      
      trs[i] = gos[i].transform;
      cws[i] = gos[i].GetComponent<CarWaypoint>();
      mrs[i] = gos[i].GetComponent<MeshRenderer>();
      // The waypoint markers stay in the scene for position lookups but are made invisible.
      mrs[i].enabled = false;

    } // for i < gos.Length     

    // Stepping by two fills every other waypoint: with 7 waypoints, indices 0, 2, 4 and 6 get a
    // car, so CurrentCars starts at 4.
    for(int i=0; i < trs.Length; i+=2){
      Instantiate(Cars[Random.Range(0,Cars.Length)], trs[i].position, Quaternion.identity);
      CurrentCars++;
    }

    // Both thresholds can apply: with the default cap of 10, healthMax 300 gives 15 helicopters
    // and healthMax 600 gives 10 + 5 + 10 = 25.
    if (GM.PLC.healthMax>200)
      MaxHelis+=5;
    if (GM.PLC.healthMax>500)
      MaxHelis+=10;

  } // Start

  int k;
  void Update() {
    if(isOn){
         

      // 1 Cars up
      t -= Time.deltaTime;
      // t starts at 0, so the first frame already fires; after that it fires about every Timer
      // seconds.
      if(t < 0f){
        t = Timer;
        if(CurrentCars < MaxCars){
          Instantiate(Cars[Random.Range(0,Cars.Length)], trs[Random.Range(0,trs.Length)].position, Quaternion.identity);
		  CurrentCars++;
        } // if(CurrentCars < MaxCars){

        k = k + 1;    
        // k counts timer expiries and must pass 10, so heavy units come on every eleventh expiry,
        // about 11 seconds with Timer 1.
        if (k>10)
        {
          k = 0;

          if (HeliHave == true)
          {
            Debug.Log("LOLO");
       
            if (CurrentHelis < MaxHelis)
            {
              Debug.Log("Create Heli");
              // The integer Random.Range excludes its upper bound, so helicopters appear 20 to 39
              // units above the chosen waypoint.
              Instantiate(Heli, trs[Random.Range(0,trs.Length)].position+new Vector3(0,Random.Range(20, 40),0), Quaternion.identity);
              CurrentHelis ++;
            }
            // The repeated check lets one cycle add two helicopters, or only one if the first
            // already reached the cap.
            if (CurrentHelis < MaxHelis) // 2 heli for level
            {
              Debug.Log("Create Heli");
              Instantiate(Heli, trs[Random.Range(0,trs.Length)].position+new Vector3(0,Random.Range(20, 40),0), Quaternion.identity);
              CurrentHelis ++;
            }
          }

          if (TankHave == true)
          {
              Debug.Log("LOLO1");
       
            if (CurrentTanks < MaxTanks)
            {
              Debug.Log("Create Tank");
              Instantiate(Tanks[Random.Range(0,Tanks.Length)], trs[Random.Range(0,trs.Length)].position, Quaternion.identity);
              CurrentTanks ++;
            }
            
            if (CurrentTanks < MaxTanks) // 2 tank
            {
              Debug.Log("Create Tank");
              Instantiate(Tanks[Random.Range(0,Tanks.Length)], trs[Random.Range(0,trs.Length)].position, Quaternion.identity);
              CurrentTanks ++;
            }
          }

        } // if k > 10
      }  // if t < 0f

    } // if isOn
  } // Update()
} // CarWaypointsDrawLines class
