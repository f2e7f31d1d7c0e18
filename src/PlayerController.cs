/*
 * Runs one player-controlled animal for a level. It reads joystick input from a GameManager, turns
 * and moves the player transform in a way that depends on the animal type, updates health, energy,
 * food and air, picks an animation clip, and checks the level's lose and win conditions. Awake
 * picks the mesh from PlayerPrefs, then calls LoadPlayer and LoadMission, and LateUpdate runs the
 * per-frame chain while the game is in Play. The eatf and attackf timers are shared across
 * methods: PlayerFood and PlayerAttack set them, AnimUpd counts them down, and while either is
 * running most input-driven animation and ground movement is held. Health, energy, food, XP and
 * level carry between loads through gm.playerInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Animation state for the current frame. AnimUpd maps it to a clip; birds and fish play one
	/// clip for most values and change only its speed.
	/// </summary>
	public enum AnimType {
		IDLE,
		WALK,
		WALKBACK,
		RUN,
		ATTACK,
		SWIM,
		FLY,
		JUMP,
		EAT
	};
	/// <summary>
	/// Animal type decides gravity, which movement branch runs, whether air is tracked, and which
	/// animation set plays.
	/// </summary>
	public enum AnimalType {
		GROUNDANIMAL,
		GROUNDWATERANIMAL,
		BIRD,
		FISH,
		FISHMAMMAL
	};
	[Header ("Player Type")]
	public AnimalType animalType;
	/// <summary>
	/// Only the base speed. LoadPlayer copies it into maxspeed, and PlayerMoveUpd then overwrites
	/// runSpeed every frame as maxspeed + energy/16. For example, 4 + 50/16 gives 7.125, and ground
	/// animals halve that to 3.5625.
	/// </summary>
	[Range(0, 50)]
	[Header ("Speed Settings")]
	public float runSpeed = 4f;
	/// <summary>
	/// Above water the yaw per frame is JoyPos.x * turnSpeed * 60 * deltaTime, so x = 1 at 60 fps
	/// turns 2.2° a frame (132°/s). Below water deltaTime is not applied, so the turn is 2.2° per
	/// frame at any frame rate.
	/// </summary>
	[Range(0, 4)]
	public float turnSpeed = 2.2f;
	[Range(0, 10)]
	public float attackSpeed = 7f;
	/// <summary>
	/// LoadPlayer replaces healthMax and energyMax from PlayerPrefs and falls back to 100 when a
	/// key is missing or 0.
	/// </summary>
	public int healthMax = 100;
	public int healthCurrent = 100;
	public int energyMax = 100;
	public int energyCurrent = 50;
	public int foodMax = 100;
	public int foodCurrent = 50;
	/// <summary>
	/// Air runs from 0 to 100 and changes only for FISH, FISHMAMMAL and GROUNDWATERANIMAL.
	/// </summary>
	public int airCurrent = 100;
	public GameObject player;
	public GameObject playerMesh;
	[HideInInspector]
	public GameObject[] animals;
	/// <summary>
	/// Awake indexes this array with the PlayerPrefs key idSelected, which gives 0 when the key is
	/// missing.
	/// </summary>
	public GameObject[] playerMeshs;
	[Header ("Animation")]
	public AnimType animType;
	/// <summary>
	/// Clip names passed to Animation.CrossFade. Each must match a clip on the selected mesh's
	/// Animation.
	/// </summary>
	public string sAnimIdle = "IDLE";
	public string sAnimWalk = "WALK";
	public string sAnimWalkBack = "WALKBACK";
	public string sAnimRun = "RUN";
	public string sAnimAttack = "ATTACK";
	public string sAnimEat = "EAT";
	public string sAnimSwim = "SWIM";
	public string sAnimFly = "FLY";
	public string sAnimJump = "JUMP";
	[Header ("Transform Settings")]
	public Transform PlayerTransform;
	public Transform trForward;
	public Transform trCenter;
	public Transform trJump;
	/// <summary>
	/// The surface line. A y at or below waterHeight - 0.5 counts as submerged in rotation,
	/// movement, swimming and animation alike.
	/// </summary>
	public float waterHeight;
	public Vector3 forst;
	/// <summary>
	/// Read from PlayerPrefs in Awake and added to health every 2 s, for birds only.
	/// </summary>
	public int Regeneration;

	[Header ("Bars")]
	public Bar barHealth;
	public Bar barEnergy;
	public Bar barFood;
	public Bar barOO;
	[Header ("Faders")]
	public GameObject FadeRed;
	public GameObject FadeRedOO;
	public SmoothFollow smth;
	[Header ("XP and LEVEL")]
	public Text counterXP;
	public Text counterXP1;
	public Text counterLEVEL;
	public Text winXP;
	public Text evolveXP;
	[Header ("Buttons")]
	public GameObject swimBtn;
	public GameObject jumpBtn;
	public GameObject flyBtn;
	public GameObject eatBtn;
	public GameObject btnUp;
	public GameObject AtakaGRND;
	public GameObject AtakaFire;
	[Header ("Mission Text")]
	public GameObject textMissionMain;
	public Text textMissionDetail;
	[Header ("Counters")]
	public int counterCrocodile;
	public int counterHippo;
	public int counterRhino;
	public int counterZebra;
	public int counterFish;
	public int counterFem;
	public int counterMale;
	public int counterHouses;
	/// <summary>
	/// Set through PlayerSetFly. While true a bird drifts forward and up and loses 1 energy every 2
	/// s instead of gaining 4.
	/// </summary>
	public bool bFly;
	public GameObject[] magetokill;
	public GameObject FireBall;
	public GameObject FireBallGround;
	public Ground ground;
	public GameObject Town;
	public GameObject Strelka;
	public GameObject destroyd;
	public Transform dv;
	public Transform targetPip;
	public GameObject TargetEnem;
	private Animation anim;
	private GameObject goBarOO;
	/// <summary>
	/// trForward's starting scale, which UpdateStats puts back every frame.
	/// </summary>
	private Vector3 trforlocalscale;
	private PlayerTriggerCollider PTC;
	private GameManager gm;
	private float maxspeed;
	/// <summary>
	/// Seconds of eating left, where 0 means not eating. PlayerFood sets it to eattimer (1 s).
	/// </summary>
	private float eatf;
	private float eattimer = 1f;
	/// <summary>
	/// Seconds of attack lockout left. PlayerAttack sets it to attacktimer (2 s), and while it is
	/// above 0 AnimUpd forces ATTACK.
	/// </summary>
	private float attackf;
	private float attacktimer = 2f;
	/// <summary>
	/// Accumulates time for the energy regen and drain ticks in UpdateStats.
	/// </summary>
	private float tenergy;
	private bool swimbool;
	private float t;
	private int lvl;
	private float trft;
	/// <summary>
	/// Air tick accumulator. Once it passes 0.75 s it is set to 0, and that same frame's oot == 0
	/// check applies the tick.
	/// </summary>
	private float oot;
	/// <summary>
	/// Dive delay. Surfacing sets it to 1, and it counts down while submerged. Its starting value
	/// of 0 makes the first dive immediate.
	/// </summary>
	private float tswmt;
	private Rigidbody rbpl;
	private Transform trcam;
	private Vector3 vel;
	private GUITexture joyGUI;
	private EnemyTrig ET;
	/// <summary>
	/// Bird bank angles: rotz rolls the player transform and rotz2 rolls rottr. rotdz and rotdz2
	/// are set to 5 and 50 in LoadPlayer.
	/// </summary>
	private float rotz;
	private float rotdz = 0.1f;
	private float rotz2;
	private float rotdz2 = 0.2f;
	private Transform rottr;
	
	private void LoadMission ()
	{
		// LoadMission runs after LoadPlayer, so this replaces the gm that LoadPlayer found by name
		// with the GameManager on this object.
		gm = GetComponent<GameManager>();
	
		animals = GameObject.FindGameObjectsWithTag ("Animal");
	
		// On the first run only the Tut key is stored; on every later run the TUTOR1 object is
		// hidden.
		if (PlayerPrefs.HasKey("Tut")) 
		{
		GameObject.Find ("TUTOR1").SetActive(false);
		} else 
		{
		PlayerPrefs.SetInt("Tut", 1);
		}
	}
	
	private void UpdateMissionCheck ()
	{
		
		// A death resets health, energy and food to 25 both in playerInfo and locally, then calls
		// gm.Lose. The win check below still runs in the same frame.
		if (healthCurrent <= 0) 
		{
		
		gm.playerInfo.PHEALTH = 25 ;
		gm.playerInfo.PENERGY = 25 ;
		gm.playerInfo.PFOOD = 25 ;
		
		healthCurrent = 25 ;
		foodCurrent = 25 ;
		energyCurrent = 25 ;
		SoundPlay("soundPlayerDamage");
		GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
		GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("User Lose");
		gm.Lose ();
		}
		// The win threshold is the zebra count required for gm.playerInfo.LevelCurrent; level 3,
		// for example, needs 4. Levels outside 1–8 have no win condition here.
		if (gm.playerInfo.LevelCurrent == 1) {
			if (counterZebra >= 1) {
				Win ();
			}
		} else if (gm.playerInfo.LevelCurrent == 2) {
			if (counterZebra >= 2) {
				Win ();
			}
		} else if (gm.playerInfo.LevelCurrent == 3) {
			if (counterZebra >= 4) {
				Win ();
			}
		} else if (gm.playerInfo.LevelCurrent == 4) {
			if (counterZebra >= 7) {
				Win ();
			}
		} else if (gm.playerInfo.LevelCurrent == 5) {
			if (counterZebra >= 10) {
				Win ();
			}
		} else if (gm.playerInfo.LevelCurrent == 6) {
			if (counterZebra >= 20) {
				Win ();
			}
		} else if (gm.playerInfo.LevelCurrent == 7) {
			if (counterZebra >= 25) {
				Win ();
			}
		} else if (gm.playerInfo.LevelCurrent == 8) {
			if (counterZebra >= 1000) {
				Win ();
			}
		}
		
	}
	
	public void Win ()
	{
		// Copies each bar's pcur into playerInfo so the next LoadPlayer starts from these values.
		gm.playerInfo.PHEALTH = barHealth.pcur ;
		gm.playerInfo.PENERGY = barEnergy.pcur ;
		gm.playerInfo.PFOOD = barFood.pcur ;
		SoundPlay("soundWin");
		
		GameObject.Find ("GameMenu").SetActive (false);
		winXP.text = "" + gm.playerInfo.XP.ToString ();
		evolveXP.text = "" + gm.playerInfo.XP.ToString ();
		gm.Win ();
	}
	
	public void TargetUpd ()
	{
	}
	
	public void SoundPlay(string s ){
	
			// Finds the sound object by name on every call, so an object with exactly that name
			// and an AudioSource must exist in the scene.
			AudioSource audio = GameObject.Find(s).GetComponent<AudioSource>();
			audio.Play ();
	}
	
	private void LoadPlayer ()
	{
		rotdz = 5f;
		rotdz2 = 50f;
		
		rottr = playerMesh.transform;
		// rottr, which PlayerRotateUpd banks, is the transform of the scene object named DragonTr.
		rottr =  GameObject.Find("DragonTr").transform;
	
		maxspeed = runSpeed;
		trforlocalscale = trForward.localScale;
		anim = playerMesh.GetComponent<Animation> ();
		rbpl = player.GetComponent<Rigidbody> ();
		PTC = trForward.GetComponent<PlayerTriggerCollider> ();
		ET = GameObject.Find ("Cap").GetComponent<EnemyTrig> ();
		goBarOO = barOO.gameObject;
	
		// Flying and fish types start with gravity off. PlayerMoveUpd later switches it per frame
		// for every type except birds.
		if (animalType == AnimalType.BIRD || animalType == AnimalType.FISH || animalType == AnimalType.FISHMAMMAL) {
			trcam = GameObject.Find ("Camera").transform;
			rbpl.useGravity = false;
		} else {
			rbpl.useGravity = true;
		}
	
		healthMax = PlayerPrefs.GetInt ("healthMax");
		energyMax = PlayerPrefs.GetInt ("energyMax");
	
		// PlayerPrefs.GetInt returns 0 for a missing key, so 0 is treated as "never upgraded".
		if (healthMax == 0) {
			healthMax = 100;
		}
		if (energyMax == 0) {
			energyMax = 100;
		}
	
		barHealth.SetMax (healthMax);
		barEnergy.SetMax (energyMax);
		barFood.SetMax (foodMax);
		barOO.SetMax (100);
	
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		gm.LoadPlayerData ();
	
		// Health, energy and food go on from playerInfo, as Win, a death or the last save left them.
		healthCurrent = gm.playerInfo.PHEALTH;
		energyCurrent = gm.playerInfo.PENERGY;
		foodCurrent = gm.playerInfo.PFOOD;
		airCurrent = 100;
	
		if (gm.playerInfo.PLEVEL < 1) {
			gm.playerInfo.PLEVEL = 1;
		}
	
		// Starting with health at or below 0 restores 25 of each stat and drops the level by one,
		// not below 1; level 3 becomes 2.
		if (healthCurrent <= 0) {
			gm.playerInfo.PHEALTH = 25;
			gm.playerInfo.PENERGY = 25;
			gm.playerInfo.PFOOD = 25;

			healthCurrent = gm.playerInfo.PHEALTH;
			energyCurrent = gm.playerInfo.PENERGY;
			foodCurrent = gm.playerInfo.PFOOD;

			gm.playerInfo.PLEVEL--;
			if (gm.playerInfo.PLEVEL < 1) {
				gm.playerInfo.PLEVEL = 1;
			}
		}
	
		// Only the food and air bars are filled here. UpdateStats fills all four on every frame.
		barFood.SetCurrent (foodCurrent);
		barOO.SetCurrent (airCurrent);
	
		// XP starts at 0 on every load, so the counter shows what this session has earned.
		gm.playerInfo.XP = 0;
		joyGUI = GameObject.Find ("SingleJoyBack").GetComponent<GUITexture> ();
	}
	
	private void UpdateMovement ()
	{
	
		// Order matters because later steps can overwrite the animType that earlier steps chose,
		// and swimming adds its own translation after the move.
		PlayerRotateUpd ();
		PlayerFlyUpd ();
		PlayerMoveUpd ();
		PlayerSwimUpd ();
		
	}
	
	/// <summary>
	/// There are two price tiers, judged on the stored max. At 500 or less, +5 costs 500 XP for
	/// health or 300 for energy; above that and up to 1000 it costs 1000 or 750. Buying also
	/// refills the current value. Example: healthMax 100 with 600 XP becomes 105/105 with 100 XP.
	/// Any other string only refreshes the XP text.
	/// </summary>
	public void BuyXP (string s)
	{
		if (s == "health") {
			if (PlayerPrefs.GetInt ("healthMax") <= 500) {
				if (gm.playerInfo.XP >= 500) {
					gm.playerInfo.XP -= 500;
					PlayerPrefs.SetInt ("healthMax", healthMax + 5);
					healthMax = PlayerPrefs.GetInt ("healthMax");
					healthCurrent = PlayerPrefs.GetInt ("healthMax");
					barHealth.SetMax (healthMax);
					GameObject.Find ("TextHealthPercent").GetComponent<Text>().text = healthMax.ToString () + "%";
				}
			} else {
				if ((PlayerPrefs.GetInt ("healthMax") <= 1000) && (gm.playerInfo.XP >= 1000)) {
					gm.playerInfo.XP -= 1000;
					PlayerPrefs.SetInt ("healthMax", healthMax + 5);
					healthMax = PlayerPrefs.GetInt ("healthMax");
					healthCurrent = PlayerPrefs.GetInt ("healthMax");
					barHealth.SetMax (healthMax);
					GameObject.Find ("TextHealthPercent").GetComponent<Text>().text = healthMax.ToString () + "%";
				}
			}
		} else if (s == "energy") {
			if (PlayerPrefs.GetInt ("energyMax") <= 500) {
				if (gm.playerInfo.XP >= 300) {
					gm.playerInfo.XP -= 300;
					PlayerPrefs.SetInt ("energyMax", energyMax + 5);
					energyMax = PlayerPrefs.GetInt ("energyMax");
					energyCurrent = PlayerPrefs.GetInt ("energyMax");
					barEnergy.SetMax (energyMax);
					GameObject.Find ("TextEnergyPercent").GetComponent<Text>().text = energyMax.ToString () + "%";
				}
			} else {
				if ((PlayerPrefs.GetInt ("energyMax") <= 1000) && (gm.playerInfo.XP >= 750)) {
					gm.playerInfo.XP -= 750;
					PlayerPrefs.SetInt ("energyMax", energyMax + 5);
					energyMax = PlayerPrefs.GetInt ("energyMax");
					energyCurrent = PlayerPrefs.GetInt ("energyMax");
					barEnergy.SetMax (energyMax);
					GameObject.Find ("TextEnergyPercent").GetComponent<Text>().text = energyMax.ToString () + "%";
				}
			}
		}
		evolveXP.text = "" + gm.playerInfo.XP.ToString ();
	}
	
	public void PlayerAttack ()
	{
		// Needs no active eat or attack and more than 15 energy. It costs 2, and a bird that still
		// has more than 10 pays 2 more and spawns FireBall at dv, so 16 becomes 12.
		if (eatf == 0 && attackf == 0 && energyCurrent > 15) {
			SoundPlay("soundPlayerAttack");
			energyCurrent -= 2;
			if (animalType == AnimalType.BIRD && energyCurrent > 10) {
				Instantiate (FireBall, dv.position, dv.rotation);
				energyCurrent -= 2;
			} else {
				Debug.Log ("ATTACK IN GROUND");
			}
			if (energyCurrent < 0) {
				energyCurrent = 0;
			}
			attackf = attacktimer;

			// Deals 100 damage to whatever the forward trigger last touched, chosen by its tag: a
			// car, helicopter or building.
			if (PTC.colobj != null) {
				if (PTC.coltag == "Car") {
					PTC.colobj.GetComponent<BotCar> ().Damage (100);
					SoundPlay("soundPunch");
				} else if (PTC.coltag == "Heli") {
					PTC.colobj.GetComponent<BotHeli> ().Damage (100);
					SoundPlay("soundPunch");
				} else if (PTC.coltag == "Building") {
					PTC.colobj.GetComponent<Building> ().Damage (100);
					SoundPlay("soundPunch");
				}
			}

		    animType = AnimType.ATTACK;
		    player.GetComponent<Rigidbody>().velocity = -player.transform.forward * attackSpeed;

		}
	}

	public void PlayerFood ()
	{
		// The eat button only appears while AnimalEvents sees food in the forward trigger.
		if (eatBtn.activeSelf) {
			if (eatf == 0 && attackf == 0) {	
				animType = AnimType.EAT;
				eatf = eattimer;

			}
		}
	}

	public void Up ()
	{

		// A single push of 3000 along this object's up axis, in the default force mode.
		rbpl.AddForce (transform.up * 3000);
	}
	
	public void PlayerSetFly (bool b)
	{
		bFly = b;
	
	}
	
	public void PlayerSetSwim (bool b)
	{
		swimbool = b;
		
	}
	
	
	public void PlayerRotateUpd ()
	{
		if (eatf == 0 && attackf == 0) {
			// Only picks IDLE or WALK when there is no forward or back input; PlayerMoveUpd
			// handles the y cases.
			if (Mathf.Abs (gm.JoyPos.y) < 0.1f) {
				if (Mathf.Abs (gm.JoyPos.x) < 0.2f) {
					animType = AnimType.IDLE;
		
				} else {
					animType = AnimType.WALK;
				}
			}
		}

		if (player.transform.position.y > waterHeight - 0.5f) {
			player.transform.Rotate (new Vector3 (0, gm.JoyPos.x * turnSpeed * 60 * Time.deltaTime, 0));
			if ((gm.JoyPos.x != 0) && (animalType == AnimalType.BIRD)) {
				// While turning, the roll moves against the stick direction at rotdz°/s until
				// |rotz| reaches 20. After release it decays by /1.04 per frame, so 10 becomes
				// about 9.62.
				if (Mathf.Abs (rotz) < 20) {
					rotz -= Time.deltaTime * rotdz * Mathf.Sign (gm.JoyPos.x);
				}
			} else {
				rotz = rotz / 1.04f;
			}
			if ((gm.JoyPos.x != 0) && (animalType == AnimalType.BIRD)) {
				if (Mathf.Abs (rotz2) < 30) {
					rotz2 -= Time.deltaTime * rotdz2 * Mathf.Sign (gm.JoyPos.x);
				}
			} else {
				rotz2 = rotz2 / 1.1f;
			}
			// Rebuilds the rotation from yaw plus roll, which discards any pitch.
			player.transform.rotation = Quaternion.Euler (0, player.transform.rotation.eulerAngles.y, rotz);
			rottr.rotation = Quaternion.Euler (0, rottr.rotation.eulerAngles.y, rotz2);
		} else {
			player.transform.Rotate (new Vector3 (0, gm.JoyPos.x * turnSpeed, 0));
		}
	}
	
	public void PlayerFlyUpd ()
	{

		if (animalType == AnimalType.BIRD) {
			if (bFly) {
				// While flying, a bird drifts forward at half runSpeed and upward at 5% of it on
				// top of PlayerMoveUpd's motion.
				player.transform.Translate (transform.forward * runSpeed * Time.deltaTime * 0.5f);
				player.transform.Translate (Vector3.up * runSpeed * Time.deltaTime * 0.05f);
			}
		}
	}
	
	public void PlayerSwimUpd ()
	{

		if (animalType == AnimalType.FISH || animalType == AnimalType.FISHMAMMAL || animalType == AnimalType.GROUNDWATERANIMAL) {
			oot += Time.deltaTime;
			// At the 0.75 s tick a submerged animal loses 2 air. From 100, air drops below 20 (to
			// 18) on the 41st tick, and on the 51st it goes below 0, is clamped to 0, and health
			// starts losing 2 per tick.
			if (oot > 0.75f) {
				oot = 0;
			}
			if (player.transform.position.y <= waterHeight - 0.5f) {
				if (oot == 0) {
					airCurrent -= 2;
					if (airCurrent < 20) {
						FadeRedOO.GetComponent<FadeRed> ().StartFade ();
						FadeRed.GetComponent<FadeRed> ().StartFade ();
					}
					if (airCurrent < 0) {
						airCurrent = 0;
						healthCurrent -= 2;
					}
				}
				if (swimbool) {
					if (player.transform.position.y <= waterHeight - 0.5f) {
						player.transform.Translate (transform.forward * runSpeed * Time.deltaTime);
					} else {
						swimbool = false;
					}
				} else {
					swimbool = false;
				}
				if (eatf == 0 && attackf == 0) {
					animType = AnimType.RUN;
				}
				// While submerged and the swim button is hidden, tswmt counts down. When it
				// reaches 0, the air bar and swim button appear and underwater steering is
				// enabled.
				if (swimBtn.activeSelf == false) {
					tswmt -= Time.deltaTime;
					if (tswmt < 0) {
						tswmt = 0;
						goBarOO.SetActive (true);
						swimBtn.SetActive (true);
					}
				}
			} else {
				// Above water the animal regains 10 air per tick, up to 100, and surfacing hides
				// the air bar and swim button again.
				if (oot == 0) {
					airCurrent += 10;
					if (airCurrent > 100) {
						airCurrent = 100;
					}
				}
				if (swimBtn.activeSelf == true) {
					tswmt = 1;
					goBarOO.SetActive (false);
					swimBtn.SetActive (false);
				}
			}
		}
	}
	
	public void PlayerMoveUpd ()
	{

		runSpeed = (energyCurrent / 16f) + maxspeed;

		// Ground animals move at half speed, and their buttons are re-set on every frame.
		if (animalType == AnimalType.GROUNDANIMAL) {
		runSpeed = runSpeed/2;
			btnUp.SetActive (true);
			AtakaFire.SetActive (false);
			AtakaGRND.SetActive (true);
		}

        if (animalType == AnimalType.BIRD)
        {
            rbpl.useGravity = false;
            btnUp.SetActive(false);
            AtakaFire.SetActive(true);
            AtakaGRND.SetActive(false);
            // Birds always drift forward 2 units/s, whatever the input.
            player.transform.Translate(transform.forward * 2 * Time.deltaTime);

            if (eatf == 0 && attackf == 0)
            {
                if (gm.JoyPos.y > 0.6f)
                {
                    animType = AnimType.RUN;
                }
                else
                {
                    if (gm.JoyPos.y > 0.1f)
                    {
                        animType = AnimType.WALK;
                    }
                }
                if (gm.JoyPos.y > 0)
                {
                    player.transform.Translate(Vector3.up * runSpeed * 1 * Time.deltaTime * gm.JoyPos.y);
                    player.transform.Translate(transform.forward * runSpeed * Time.deltaTime * gm.JoyPos.y * 0.2f);


                }
                else
                {
                    // Diving needs the stick below -0.2. Besides the translation, it sets the
                    // vertical velocity to -0.17 × runSpeed, so 7.125 gives about -1.21.
                    if (gm.JoyPos.y < -0.2f)
                    {
                        animType = AnimType.RUN;
                        player.transform.Translate(Vector3.down * runSpeed * 1 * Time.deltaTime * (-gm.JoyPos.y));
						rbpl.velocity = new Vector3(rbpl.velocity.x, runSpeed * -0.17f, rbpl.velocity.z);
                        player.transform.Translate(transform.forward * runSpeed * Time.deltaTime * (-gm.JoyPos.y) * 0.2f);
					}
				}
			}

		} else {

			// This branch also handles fish types, so above the surface they get gravity back even
			// though LoadPlayer turned it off.
			if (eatf == 0 && attackf == 0) {
				vel = Vector3.zero;
				if (player.transform.position.y > waterHeight - 0.5f) {
					rbpl.useGravity = true;
					// There is a 0.2 dead zone, and backward movement runs at half speed.
					if (gm.JoyPos.y > 0.2f) {
						player.transform.Translate (transform.forward * runSpeed * Time.deltaTime * gm.JoyPos.y);
					} else {
						if (gm.JoyPos.y < -0.2f) {
							animType = AnimType.WALK;
							player.transform.Translate (transform.forward * runSpeed * Time.deltaTime * gm.JoyPos.y / 2);
						}
					}
					if (gm.JoyPos.y > 0.6f) {
						animType = AnimType.RUN;
					} else if ((gm.JoyPos.y > 0.2f) || (gm.JoyPos.y < -0.2f)) {
						animType = AnimType.WALK;
					}
				} else {
					// Steering under water stays disabled until the dive delay from tswmt has run
					// out. Sinking is 2 units/s when there is no upward input.
					if (tswmt == 0) {
						player.transform.Translate (transform.forward * Mathf.Abs (gm.JoyPos.y) * Time.deltaTime * 5);
						player.transform.Translate (Vector3.up * runSpeed * gm.JoyPos.y * Time.deltaTime * 1);
						player.transform.Translate (Vector3.down * Time.deltaTime * 2);
					}
					rbpl.useGravity = false;
				}
			}
		}
	}
	
	public void AnimUpd ()
	{

		// A centred stick forces IDLE unless eating. The attack override below still wins.
		if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0 && eatf == 0) {
			animType = AnimType.IDLE;
		}

		
		// The timers only count down here, so they pause whenever the game is not in Play.
		eatf -= Time.deltaTime;
		if (eatf < 0) {
			eatf = 0;
		}
		
		attackf -= Time.deltaTime;
		if (attackf < 0) {
			attackf = 0;
		} else {
			animType = AnimType.ATTACK;
		}

				
		// Birds always cross-fade the fly clip and vary only its speed: 1 normally, 1.3 running,
		// 2.5 eating and 3 attacking. WALK leaves the current fade in place.
		if (animalType == AnimalType.BIRD) {
			foreach (AnimationState state in anim) {
				state.speed = 1;
			}
			if (animType == AnimType.IDLE) {
				anim.CrossFade (sAnimFly);
			} else if (animType == AnimType.RUN) {
				anim.CrossFade (sAnimFly);
				foreach (AnimationState state in anim) {
					state.speed = 1.3f;
				}
			} else if (animType == AnimType.JUMP) {
				anim.CrossFade (sAnimFly);
			} else if (animType == AnimType.EAT) {
				foreach (AnimationState state in anim) {
					state.speed = 2.5f;
				}
				anim.CrossFade (sAnimFly);
			
			} else if (animType == AnimType.ATTACK) {
					foreach (AnimationState state in anim) {
						state.speed = 3;
					}
					anim.CrossFade (sAnimFly);
			
			} else if (animType == AnimType.WALKBACK) {
				anim.CrossFade (sAnimFly);
			}
		} else if (animalType == AnimalType.FISH || animalType == AnimalType.FISHMAMMAL) {
			foreach (AnimationState state in anim) {
				state.speed = 1;
			}
			if (animType == AnimType.IDLE) {
				anim.CrossFade (sAnimSwim);
			} else if (animType == AnimType.RUN) {
				anim.CrossFade (sAnimSwim);
				foreach (AnimationState state in anim) {
					state.speed = 1.3f;
				}
			} else if (animType == AnimType.JUMP) {
				anim.CrossFade (sAnimSwim);
			} else if (animType == AnimType.EAT) {
				foreach (AnimationState state in anim) {
					state.speed = 2.5f;
				}
				anim.CrossFade (sAnimSwim);
			
			} else if (animType == AnimType.ATTACK) {
					foreach (AnimationState state in anim) {
						state.speed = 2;
					}
					anim.CrossFade (sAnimSwim);
			
			} else if (animType == AnimType.WALKBACK) {
				anim.CrossFade (sAnimSwim);
			}
		} else {
			// Other types play the swim clip whenever submerged, whatever the animType.
			if (player.transform.position.y <= waterHeight - 0.5f) {
				anim.CrossFade (sAnimSwim);
			} else {

				if (animType == AnimType.IDLE) {
					anim.CrossFade (sAnimIdle);
				} else if (animType == AnimType.RUN) {
					anim.CrossFade (sAnimRun);
				} else if (animType == AnimType.JUMP) {
					anim.CrossFade (sAnimJump);
				} else if (animType == AnimType.WALK) {
					anim.CrossFade (sAnimWalk);
				} else if (animType == AnimType.EAT) {
					anim.CrossFade (sAnimEat);
				} else if (animType == AnimType.ATTACK) {
						anim.CrossFade (sAnimAttack);
				} else if (animType == AnimType.WALKBACK) {
					anim.CrossFade (sAnimWalkBack);
				}
			}
		}

		// Runs last, so whenever ground.count is above 0 the swim clip overrides every choice made
		// above.
		if (ground.count > 0) {
			anim.CrossFade (sAnimSwim);
		}

	}
	
	public void AnimalEvents ()
	{
		if (PTC.coltag == "food" && PTC.colobj != null) {
			eatBtn.SetActive (true);
			// A meal needs eatf above 0.2, meaning the first 0.8 s of the 1 s eat timer. It grants
			// +8 health, +8 energy, +10 food and +20 XP, then destroys the food.
			if (eatf > 0.2f) {
				healthCurrent += 8;
				energyCurrent += 8;
				foodCurrent += 10;

				if (PTC.colobj.name == "BotFish") {
					counterFish++;
				}
				gm.playerInfo.XP+=20;

				Destroy (PTC.colobj);
				
				eatBtn.SetActive (false);

				SoundPlay("soundEat");
			}
		} else {
			eatBtn.SetActive (false);
		}
	}
	
	private void UpdateStats ()
	{
		// Health is capped at max here; values at or below 0 are handled in UpdateMissionCheck.
		if (healthCurrent >= healthMax) {
			healthCurrent = healthMax;
		}
		trForward.localScale = trforlocalscale;
		trft += Time.deltaTime;
		// For a single frame each second, the forward trigger's depth is flattened to 0.01. The
		// next frame restores it.
		if (trft > 1) {
			trft = 0;
			trForward.localScale = new Vector3 (trforlocalscale.x, trforlocalscale.y, 0.01f);
		}
		// Every 2 s, birds gain Regeneration health, and their energy drops by 1 while flying or
		// rises by 4 otherwise.
		t += Time.deltaTime;
		if (t > 2) {
			t = 0;
			
			if (animalType == AnimalType.BIRD) {
				healthCurrent += Regeneration;
				if (bFly) {
					energyCurrent--;
				} else {
					energyCurrent += 4;
				}
			}
			if (foodCurrent <= 0) {
				foodCurrent = 0;
			}
		}
		
		tenergy += Time.deltaTime;

		// With the stick centred, a tick fires every 0.15 s: ground animals gain 2 energy, and
		// energy is capped at max for all types only in this tick. With y above 0.5, energy drops
		// by 1 every 0.3 s. Input in between lets tenergy keep growing, so the next idle frame
		// ticks at once.
		if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0) {
			if (tenergy > 0.15f) {
				tenergy = 0;
				if (animalType == AnimalType.GROUNDANIMAL) {
					energyCurrent += 2;
				}
				if (energyCurrent >= energyMax) {
					energyCurrent = energyMax;
				}
			}
		} else {
			if (gm.JoyPos.y > 0.5f) {
				if (tenergy > 0.3f) {
					tenergy = 0;
					energyCurrent--;
					if (energyCurrent <= 0) {
						energyCurrent = 0;
					}
				}
			}
		}
		barHealth.SetCurrent (healthCurrent);
		barEnergy.SetCurrent (energyCurrent);
		barFood.SetCurrent (foodCurrent);
		barOO.SetCurrent (airCurrent);
		counterXP.text = "" + gm.playerInfo.XP.ToString ();
		counterLEVEL.text = "" + gm.playerInfo.PLEVEL.ToString ();
		// The joystick background is invisible while idle and shows at 10% alpha while in use.
		if (gm.JoyPos.x == 0 && gm.JoyPos.y == 0) {
			joyGUI.color = new Color (1, 1, 1, 0f);
		} else {
			joyGUI.color = new Color (1, 1, 1, 0.1f);
		}
	}

	private void UpdateDebug ()
	{
	}
	//===================Functions===============

	void Awake ()
	{
		// The mesh has to be chosen before LoadPlayer, which reads its Animation component.
		Regeneration = PlayerPrefs.GetInt("Regeneration");
		playerMeshs[PlayerPrefs.GetInt("idSelected")].SetActive(true);
		playerMesh = playerMeshs[PlayerPrefs.GetInt("idSelected")];
		
		LoadPlayer ();
		LoadMission ();
	}
	
	void Start ()
	{
	}
	
	/// <summary>
	/// All per-frame work is done in LateUpdate.
	/// </summary>
	void Update ()
	{
	}
	
	void LateUpdate ()
	{
		// Runs the whole per-frame pass only while the game state is Play. Order matters:
		// AnimalEvents reads eatf before AnimUpd counts it down, and AnimUpd comes after movement
		// so its ATTACK and idle overrides decide the final animation for the frame.
		if (gm.gameState == GameManager.GameState.Play) {
			// Joystick input is updated first, so every later step reads this frame's JoyPos.
			gm.JoyUpdate ();
			UpdateStats ();
			AnimalEvents ();
			UpdateMovement ();
			AnimUpd ();
			UpdateMissionCheck ();
			UpdateDebug ();
			TargetUpd ();
			{
				// After all of this frame's movement, y is snapped back up to 48 whenever it falls
				// below that.
				if (player.transform.position.y < 48) {
					player.transform.position = new Vector3 (player.transform.position.x,48,player.transform.position.z) ;
				}
			}
		}
	}
}
