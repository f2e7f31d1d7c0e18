/*
 * Holds the game state, the player's saved progress and the screen switching. Awake loads stored
 * values from PlayerPrefs, clears the star count and enters Play. The state methods set
 * Time.timeScale to 1 for play and to 0 for pause, win and lose, so gameplay freezes behind the
 * result screens. Every scene change first writes the player data back, resets timeScale to 1 and
 * then loads a scene. Win records stars per level under a key built from the current level number.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

	public GameObject screenGame, screenPause, screenWin, screenLose;
	
	// GameState
	public enum GameState{
		Play,
		Pause,
		Win,
		Lose
	}
	/// <summary>
	/// Set by ChangeState, Win and Lose; JoyUpdate checks it for Play.
	/// </summary>
	public GameState gameState;

  public GameObject PL;
	// ~GameState

	// Player data	
	[System.Serializable]
	public struct PlayerData{
		public int LevelCurrent;
		public int LevelEnded;
		public int LevelMax;
		public int Score;
		public int Star;
		public int XP;

		public int PLEVEL;
		public int PHEALTH;
		public int PENERGY;
		public int PFOOD;

		public int GAMEMODE;
	}
	public string gameURL;

	public Vector2 JoyPos;
	public PlayerController PLC;
	public PlayerData playerInfo;
	// ~Player data
	
	// GUI
	public Sprite[] star;
	// ~GUI

	
	static private Dictionary<string, int> ai;
	
	// FUNCTIONS
	
	void Awake () 
	{
		LoadPlayerData();
		playerInfo.Star = 0;
		// Entering Play also sets Time.timeScale to 1, so each scene load starts unpaused.
		ChangeState("Play");
	}
	
	public void SetJoy(Vector2 v) {
		JoyPos = v;
	}
	
	public void JoyUpdate() {
		if(gameState == GameState.Play){
		}
	} // JoyUpdate()

	/// <summary>
	/// Maps a state name to a GameState and a time scale. Names are case-sensitive, and an unknown
	/// name only logs a warning, leaving both the state and timeScale as they were.
	/// </summary>
	public void ChangeState(string state) {
		Debug.Log("Switch game state to " + state);
		switch(state){
			case "Play":
				gameState = GameState.Play;
				Time.timeScale = 1f;
				break;
			case "Pause":
				gameState = GameState.Pause;
				Time.timeScale = 0f;
				break;
			case "Win":
				gameState = GameState.Win;
				Time.timeScale = 0f;
				break;
			case "Lose":
				gameState = GameState.Lose;
				Time.timeScale = 0f;
				break;

			default:
				Debug.LogWarning("STATE NOT FOUND!");
				break;
		}
	} // ChangeState

	public void LevelRestart(){
		SavePlayerData();
		Time.timeScale = 1f;
		Application.LoadLevel("game");
	}

	public void LevelNext(){
		SavePlayerData();
		// Saving both before and after the increment leaves the stored LevelCurrent one higher
		// than when this was called, for example 3 becomes 4.
		playerInfo.LevelCurrent ++;
		SavePlayerData();
		Time.timeScale = 1f;
		Application.LoadLevel("game");
	}

	public void LoadMenu(){
		PlayerPrefs.SetInt("param_level",0);
		SavePlayerData();
		Time.timeScale = 1f;
		Application.LoadLevel("menu");
	}

	public void LoadMenulLevel(){
		PlayerPrefs.SetInt("param_level",1);
		SavePlayerData();
		Time.timeScale = 1f;
		// This runs after SavePlayerData, so the XP added to MONEY is the current playerInfo.XP:
		// MONEY 100 and XP 30 store MONEY 130. XP itself stays unchanged.
		PlayerPrefs.SetInt("MONEY", PlayerPrefs.GetInt("MONEY")+PlayerPrefs.GetInt("XP"));
		Application.LoadLevel(0);
	}

	public void Lose() {
		GameObject.Find("GBNHZshow").GetComponent<GBNHZshow>().ShowNow();
		gameState = GameState.Lose;
		// Time stops before the lose screen is shown, so the level freezes behind it.
		Time.timeScale = 0f;
		Debug.Log("Lose");
		screenGame.SetActive(false);
		screenLose.SetActive(true);
	}

	public void Win() {
		// Every win awards 3 stars; the later clamp to 0..3 keeps the value in range before it is
		// stored.
		playerInfo.Star = 3;
		gameState = GameState.Win;
		Time.timeScale = 0f;
		
		Debug.Log("Win " + playerInfo.Star + " stars");
		screenGame.SetActive(false);
		screenWin.SetActive(true);

		playerInfo.Star = Mathf.Clamp(playerInfo.Star, 0, 3);
		SetLevelStar(playerInfo.Star);
		
		// LevelEnded only grows here, and it reaches PlayerPrefs on the next save from a restart,
		// next level or menu call.
		if(playerInfo.LevelCurrent>playerInfo.LevelEnded){
			playerInfo.LevelEnded = playerInfo.LevelCurrent;
		}
	}


	
	public void LoadPlayerData(){
		if(PlayerPrefs.HasKey("LevelCurrent")){
			playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
		}
		
		if(PlayerPrefs.HasKey("LevelEnded")){
			playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
		}
		
		if(PlayerPrefs.HasKey("Score")){
			playerInfo.Score = PlayerPrefs.GetInt("Score");
		}
		
		// Unlike the level and score fields, XP, PLEVEL, PHEALTH, PENERGY and PFOOD get defaults
		// when absent: 0, 1, 40, 80 and 40.
		if(PlayerPrefs.HasKey("XP")){
			playerInfo.XP = PlayerPrefs.GetInt("XP");
		} else {
			playerInfo.XP = 0;
		}
		
		if(PlayerPrefs.HasKey("PLEVEL")){
			playerInfo.PLEVEL = PlayerPrefs.GetInt("PLEVEL");
		} else {
			playerInfo.PLEVEL = 1;
		}
		
		if(PlayerPrefs.HasKey("PHEALTH")){
			playerInfo.PHEALTH = PlayerPrefs.GetInt("PHEALTH");
		} else {
			playerInfo.PHEALTH = 40;
		}
		if(PlayerPrefs.HasKey("PENERGY")){
			playerInfo.PENERGY = PlayerPrefs.GetInt("PENERGY");
		} else {
			playerInfo.PENERGY = 80;
		}
		if(PlayerPrefs.HasKey("PFOOD")){
			playerInfo.PFOOD = PlayerPrefs.GetInt("PFOOD");
		} else {
			playerInfo.PFOOD = 40;
		}
		
		
	} // LoadPlayerData

	private void SavePlayerData(){
		PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
		PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
		PlayerPrefs.SetInt("Score", playerInfo.Score);
		// Stats are raised to floors before writing: health and food to at least 50, energy to at
		// least 75. A default health of 40 is therefore stored as 50. The floors also change the
		// live playerInfo.
		if(playerInfo.PHEALTH<50)
			playerInfo.PHEALTH = 50;
		PlayerPrefs.SetInt("PHEALTH", playerInfo.PHEALTH);
		if(playerInfo.PENERGY<75)
			playerInfo.PENERGY = 75;
		PlayerPrefs.SetInt("PENERGY", playerInfo.PENERGY);
		if(playerInfo.PFOOD<50)
			playerInfo.PFOOD = 50;
		PlayerPrefs.SetInt("PFOOD", playerInfo.PFOOD);
		//Сохраняем данные игры
		PlayerPrefs.SetInt("XP", playerInfo.XP);
		PlayerPrefs.SetInt("PLEVEL", playerInfo.PLEVEL);
		Debug.Log("L"+playerInfo.PLEVEL+" XP"+playerInfo.XP+"  H"+playerInfo.PHEALTH+" E"+playerInfo.PENERGY+" F"+playerInfo.PFOOD);
	} // SavePlayerData
	
	private int GetLevelStar(){
		int stars = 0;
		// Stars are keyed per level, for example LevelCurrent 4 uses key lvl4; a missing key reads
		// as 0.
		string nameLvl = "lvl" + playerInfo.LevelCurrent;
		if(PlayerPrefs.HasKey(nameLvl)){
			stars = PlayerPrefs.GetInt(nameLvl);
		}
		return stars;
	} // GetLevelStar

	private void SetLevelStar(int stars){
		int starsCurrent = 0;
		string nameLvl = "lvl" + playerInfo.LevelCurrent;
		
		// Only a higher count overwrites a stored one, so replaying a level never lowers its best.
		if(PlayerPrefs.HasKey(nameLvl)){
			starsCurrent = PlayerPrefs.GetInt(nameLvl);
			if(starsCurrent < stars){
				PlayerPrefs.SetInt(nameLvl, stars);
				Debug.Log("saved stars: ");
				Debug.Log(stars);
			}
		} else {
			PlayerPrefs.SetInt(nameLvl, stars);
			Debug.Log("saved stars: ");
			Debug.Log(stars);
		}
	} // SetLevelStar

	
	public void OpenGameURL(string sURL){
		Application.OpenURL(sURL);
	}

} // GameManager class
