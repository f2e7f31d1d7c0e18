/*
 * Seeds prefs, loads the game scene, runs frames, clicks handlers by name and then compares the
 * resulting fields, pref values and tagged object counts with exact numbers. Each test starts from
 * Load or LoadGame. The ground height of 48 recurs in several tests as the height the player lands
 * at and as a spawn height.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game scene's jobs, G1 to G20, and the rules they rest on.</summary>
public class GameTests : SceneTest
{
    [Fact]
    public void G1_LevelStartsFromPrefsWithSeededTraffic()
    {
        // healthMax 150 is seeded without PHEALTH or PENERGY, so health starts at 40 and energy at
        // 80 while energy max stays at 100. The health bar's fillAmount is 40 / 150, about 0.267.
        Load("game", ("healthMax", 150), ("PFOOD", 30), ("idSelected", 1), ("Regeneration", 2));
        Host.Frame(1f / 60);
        // A first run starts from the loader's health 40 and energy 80.
        Assert.Equal((150, 40, 100, 80, 30), (pc.healthMax, pc.healthCurrent, pc.energyMax, pc.energyCurrent, pc.foodCurrent));
        Assert.Equal((0, 2, 40f / 150), (gm.playerInfo.XP, pc.Regeneration, pc.barHealth.fill.fillAmount));
        // idSelected 1 picks the mesh at index 1 and leaves index 0 hidden.
        Assert.True(pc.playerMeshs[1].activeSelf && !pc.playerMeshs[0].activeSelf);
        Assert.NotNull(GameObject.Find("TUTOR1"));
        // Four cars seeded on waypoints 0, 2, 4 and 6, one more on the first tick.
        Assert.Equal(5, cw.CurrentCars);
        GameObject[] cars = GameObject.FindGameObjectsWithTag("Car");
        // Each seeded car must lie within 0.5 of its waypoint, so the check also fails if a car
        // has moved off its waypoint during the first frame.
        foreach (int i in new[] { 0, 2, 4, 6 })
            Assert.Contains(cars, c => Vector3.Distance(c.transform.position, GameObject.Find("Waypoint" + i).transform.position) < 0.5f);

        // A second load of the same scene no longer shows the tutorial object.
        Application.LoadLevel("game");
        Assert.Null(GameObject.Find("TUTOR1"));
    }

    [Fact]
    public void G1_NoSavedMaxStillStartsFromTheSavedHealth()
    {
        // With no saved healthMax, health max falls back to 100, but current health and energy
        // still come from PHEALTH 60 and PENERGY 90.
        Load("game", ("PLEVEL", 3), ("PHEALTH", 60), ("PENERGY", 90));
        Assert.Equal((100, 60, 90, 3), (pc.healthMax, pc.healthCurrent, pc.energyCurrent, gm.playerInfo.PLEVEL));
    }

    [Fact]
    public void G2_JoystickTurnsClimbsDivesAndWalks()
    {
        LoadGame();
        Run(0.1f);
        // Holding the stick right for half a second must turn the yaw to between 30 and 90
        // degrees. While the stick is held, the joystick backdrop shows at alpha 0.1.
        Joy(1, 0);
        Run(0.5f);
        Assert.InRange(player.eulerAngles.y, 30, 90);
        Assert.Equal(0.1f, GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color.a);

        // Stick forward while airborne climbs above 55 and spends energy, and the energy bar's
        // pcur must track energyCurrent. Stick back then dives until the player rests on the
        // ground at 48.
        Joy(0, 1);
        Run(1);
        Assert.True(player.position.y > 55);
        Assert.True(pc.energyCurrent < 100 && pc.barEnergy.pcur == pc.energyCurrent);
        Joy(0, -1);
        Run(3);
        Assert.Equal(48, player.position.y);

        // On the ground, out of the way of the town.
        player.position = new Vector3(-100, 48, 150);
        Run(0.1f);
        Vector3 start = player.position;
        Joy(0, 1);
        Run(1);
        Vector3 walked = player.position - start;
        Joy(0, -1);
        Run(1);
        Vector3 back = player.position - start - walked;
        // Walked distance is projected onto the horizontal forward direction. Forward must cover
        // more than 1, and back must come out below -0.5 measured from the end of the forward
        // walk.
        Assert.True(walked.x * player.forward.x + walked.z * player.forward.z > 1);
        Assert.True(back.x * player.forward.x + back.z * player.forward.z < -0.5f);
        Joy(0, 0);
        Run(0.1f);
        // Releasing the stick hides the backdrop again, so its alpha returns to 0.
        Assert.Equal(0f, GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color.a);
    }

    [Fact]
    public void G3_FlyingSpendsEnergyAndRestingRefillsIt()
    {
        LoadGame(("Regeneration", 3));
        pc.energyCurrent = 50;
        pc.healthCurrent = 50;
        player.position = new Vector3(0, 55, -40);
        // The string argument is passed to the handler as its parameter, here switching flight on.
        Click("PlayerController.PlayerSetFly", "true");
        Run(2.1f);
        Assert.True(player.position.z > -40 + 10);
        // Worked numbers with Regeneration 3: after 2.1 s of flight, energy drops from 50 to 49
        // and health rises from 50 to 53. After 2 s of rest, energy reaches 53 and health reaches
        // 56.
        Assert.Equal((49, 53), (pc.energyCurrent, pc.healthCurrent));
        Click("PlayerController.PlayerSetFly", "false");
        Run(2);
        Assert.Equal((53, 56), (pc.energyCurrent, pc.healthCurrent));
    }

    [Fact]
    public void G4_UpPushesThePlayerUp()
    {
        LoadGame();
        Run(0.1f);
        Click("PlayerController.Up");
        // The upward push must show at once as a rigidbody y velocity above 20, before any frame
        // runs.
        Assert.True(pc.player.GetComponent<Rigidbody>().velocity.y > 20);
        Run(0.5f);
        Assert.True(player.position.y > 50);
    }

    [Fact]
    public void G5_GroundMakesAGroundAnimalAndZonesSwitchSpawning()
    {
        LoadGame();
        Run(6);
        // Six seconds are enough to land from the start height. Landing switches to the ground
        // form, which shows the Up button and the ground attack and hides the fire attack.
        Assert.Equal(PlayerController.AnimalType.GROUNDANIMAL, pc.animalType);
        Assert.True(pc.btnUp.activeSelf && pc.AtakaGRND.activeSelf && !pc.AtakaFire.activeSelf);
        Click("PlayerController.Up");
        Run(0.5f);
        Assert.Equal(PlayerController.AnimalType.BIRD, pc.animalType);
        Assert.True(!pc.btnUp.activeSelf && pc.AtakaFire.activeSelf);

        // The zone flags do not follow position alone. At z -20 after the heli zone, TankHave
        // stays set and only HeliHave clears, while the same z at height 55 straight after the
        // tank zone clears TankHave.
        player.position = new Vector3(0, 55, 10);
        Run(0.1f);
        Assert.Equal((true, false), (cw.TankHave, cw.HeliHave));
        player.position = new Vector3(0, 55, -20);
        Run(0.1f);
        Assert.False(cw.TankHave);
        player.position = new Vector3(0, 60, 70);
        Run(0.1f);
        Assert.Equal((true, true), (cw.TankHave, cw.HeliHave));
        player.position = new Vector3(0, 60, -20);
        Run(0.1f);
        Assert.Equal((true, false), (cw.TankHave, cw.HeliHave));
    }

    [Fact]
    public void G6_AttackFiresABirdsFireballAndBitesOnTheGround()
    {
        LoadGame();
        Run(0.1f);
        Click("PlayerController.PlayerAttack");
        GameObject ball = GameObject.Find("FireBall(Clone)");
        // A fireball attack costs 4 energy and spawns the ball at the dv transform's position. It
        // also pushes the player back along z. A second click straight away fires nothing and
        // costs nothing.
        Assert.Equal(96, pc.energyCurrent);
        Assert.True(Vector3.Distance(ball.transform.position, pc.dv.position) < 0.01f);
        Assert.True(pc.player.GetComponent<Rigidbody>().velocity.z < -6);
        Click("PlayerController.PlayerAttack");
        Assert.Equal(96, pc.energyCurrent);

        Run(2.1f);
        // After the lock has passed, forcing the ground form turns the attack into a bite on a car
        // placed at trForward. The bite costs 2 energy, gives 5 XP, counts one grey car and spawns
        // no bullet.
        pc.animalType = PlayerController.AnimalType.GROUNDANIMAL;
        Vector3 ahead = pc.trForward.position;
        GameObject car = Spawn(cw.Cars[1], ahead.x, ahead.y, ahead.z);
        Run(0.1f);
        var before = (pc.energyCurrent - 2, gm.playerInfo.XP + 5, cw.MissionGreyCarCounter + 1, Tagged("Bullet"));
        Click("PlayerController.PlayerAttack");
        Assert.True(car == null);
        Assert.Equal(before, (pc.energyCurrent, gm.playerInfo.XP, cw.MissionGreyCarCounter, Tagged("Bullet")));
    }

    [Fact]
    public void G6_AttackNeedsEnergyAndAnIdleLock()
    {
        LoadGame();
        Run(0.1f);
        // The threshold is strict: with 15 energy nothing happens, and with 16 energy the attack
        // fires and leaves 12.
        pc.energyCurrent = 15;
        Click("PlayerController.PlayerAttack");
        Assert.Equal(15, pc.energyCurrent);
        Assert.Null(GameObject.Find("FireBall(Clone)"));
        pc.energyCurrent = 16;
        Click("PlayerController.PlayerAttack");
        Assert.Equal(12, pc.energyCurrent);
        Assert.NotNull(GameObject.Find("FireBall(Clone)"));
    }

    [Fact]
    public void G7_FireballsHitEachTargetForPowerAndExpire()
    {
        LoadGame();
        Run(0.1f);
        GameObject car = Spawn(cw.Cars[0], 0, 49, -8);
        Click("PlayerController.PlayerAttack");
        Run(1);
        // The fireball destroys the white car, gives 5 XP and removes itself on the hit.
        Assert.True(car == null);
        Assert.Equal((5, 1), (gm.playerInfo.XP, cw.MissionWhiteCarCounter));
        Assert.Null(GameObject.Find("FireBall(Clone)"));

        BotHeli heli = Spawn(cw.Heli, 0, 200, 10).GetComponent<BotHeli>();
        BotTank tank = Spawn(cw.Tanks[0], 20, 200, 10).GetComponent<BotTank>();
        // CurrentTanks is set by hand because Spawn bypasses the spawner's count. The tank kill
        // must bring it back to 0 and count one tank.
        cw.CurrentTanks = 1;
        Spawn(pc.FireBall, 0, 200, 0);
        Spawn(pc.FireBall, 20, 200, 0);
        Run(1);
        // The heli hit by the other fireball must still report Health 100 afterwards, while the
        // tank hit at the same time is gone.
        Assert.Equal(100, heli.Health);
        Assert.True(tank == null);
        Assert.Equal((0, 1), (cw.CurrentTanks, cw.MissionTankCounter));
        Assert.Null(GameObject.Find("FireBall(Clone)"));

        // A fireball that hits nothing lasts between 3.9 and 4.1 seconds.
        Spawn(pc.FireBall, 0, 48, -30, 180);
        Run(3.9f);
        Assert.NotNull(GameObject.Find("FireBall(Clone)"));
        Run(0.2f);
        Assert.Null(GameObject.Find("FireBall(Clone)"));
    }

    [Fact]
    public void G8_TrafficFillsTheRoadDrivesAndCountsKills()
    {
        LoadGame();
        Run(12);
        // Traffic tops out at 12 cars, and the spawner's count must match the number of Car-tagged
        // objects.
        Assert.Equal((12, 12), (cw.CurrentCars, Tagged("Car")));
        BotCar car = GameObject.FindGameObjectsWithTag("Car")[0].GetComponent<BotCar>();
        Vector3 before = car.transform.position;
        Run(1);
        Assert.True(Vector3.Distance(before, car.transform.position) > 5);

        // Killing a car with CarType 4 counts a red car, gives 5 XP, plays the explosion sound and
        // spawns an explosion. The count drops to 11 and refills to 12 within 1.1 s.
        car.CarType = 4;
        car.Damage(100);
        Assert.Equal((11, 1, 5), (cw.CurrentCars, cw.MissionRedCarCounter, gm.playerInfo.XP));
        Assert.True(cw.SoundExplodeFX.isPlaying);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Run(1.1f);
        Assert.Equal((12, 12), (cw.CurrentCars, Tagged("Car")));
    }

    [Fact]
    public void G9_HelisComeInTheHeliZoneChaseFireAndFall()
    {
        // healthMax 300 gives MaxHelis 15, and PHEALTH 300 lets the player survive the barrage.
        // After 11 s in the heli zone, two helis are present.
        LoadGame(("healthMax", 300), ("PHEALTH", 300));
        player.position = new Vector3(0, 48, 70);
        Run(11);
        Assert.Equal((15, 2, 2), (cw.MaxHelis, cw.CurrentHelis, Tagged("Heli")));
        // The helis fire their first volleys before the tanks of the zone fire theirs.
        Run(4.5f);
        Assert.True(Tagged("Bullet") > 0 || pc.healthCurrent < 300);
        Run(10);
        BotHeli heli = GameObject.FindGameObjectsWithTag("Heli")[0].GetComponent<BotHeli>();
        // A chasing heli settles between 4.5 and 7.5 above the player.
        Assert.InRange(heli.transform.position.y - player.position.y, 4.5f, 7.5f);

        int helis = cw.CurrentHelis;
        // A heli kill counts one heli, gives 15 XP and drops CurrentHelis at once. The falling
        // heli object is gone within 4.1 s.
        heli.Damage(200);
        Assert.Equal((helis - 1, 1, 15), (cw.CurrentHelis, cw.MissionHeliCounter, gm.playerInfo.XP));
        Run(4.1f);
        Assert.True(heli == null);
    }

    [Fact]
    public void G9_MaxHelisGrowsWithHealthMax()
    {
        // Worked bands: healthMax 200 gives 10 helis, 500 gives 15, and 501 jumps to 25.
        foreach (var (health, max) in new[] { (200, 10), (500, 15), (501, 25) })
        {
            LoadGame(("healthMax", health));
            Run(0.1f);
            Assert.Equal(max, cw.MaxHelis);
        }
    }

    [Fact]
    public void G10_TanksComeInTheTankZoneTrackAndFire()
    {
        LoadGame();
        player.position = new Vector3(0, 48, 5);
        Run(11);
        Assert.Equal((2, 2), (cw.CurrentTanks, Tagged("Tank")));
        BotTank tank = GameObject.FindGameObjectsWithTag("Tank")[0].GetComponent<BotTank>();
        Vector3 start = tank.transform.position;
        Run(6);
        Assert.True(Vector3.Distance(start, tank.transform.position) > 10);
        Vector3 toPlayer = player.position - tank.Turret.transform.position, aim = tank.Turret.transform.forward;
        // The turret's forward, projected onto the horizontal plane, must point at the player with
        // a cosine above 0.999. Height difference is ignored.
        Assert.True((aim.x * toPlayer.x + aim.z * toPlayer.z) / new Vector3(toPlayer.x, 0, toPlayer.z).magnitude > 0.999f);
        Assert.True(Tagged("Bullet") > 0 || pc.healthCurrent < 100);

        // A tank kill gives 5 XP. Leaving the tank zone stops new tanks, so the count stays at 1
        // for the next 11 s.
        tank.Damage(100);
        Assert.Equal((1, 1, 5), (cw.CurrentTanks, cw.MissionTankCounter, gm.playerInfo.XP));
        player.position = new Vector3(0, 48, -20);
        Run(11);
        Assert.Equal(1, cw.CurrentTanks);
    }

    [Fact]
    public void G11_EnemyBulletsHitThePlayerOrExpire()
    {
        LoadGame();
        Run(0.1f);
        GameObject bullet = cw.Heli.GetComponent<BotHeli>().Bullet;
        Spawn(bullet, 0, 60, 0);
        Run(1.5f);
        // One enemy bullet takes 5 health. It tints the red fade to a partial alpha and is removed
        // on the hit.
        Assert.Equal(95, pc.healthCurrent);
        Assert.InRange(pc.FadeRed.GetComponent<FadeRed>().image.color.a, 0.1f, 0.99f);
        Assert.Equal(0, Tagged("Bullet"));

        // A bullet fired away from the player does no damage and expires within 4.1 s.
        Spawn(bullet, 0, 48, 100);
        player.position = new Vector3(0, 48, -200);
        Run(4.1f);
        Assert.Equal((95, 0), (pc.healthCurrent, Tagged("Bullet")));
    }

    [Fact]
    public void G12_BuildingsSinkWithEachHitAndGo()
    {
        LoadGame();
        Run(0.1f);
        Building building = Find<Building>("Building");
        Spawn(pc.FireBall, -20, 58, -5);
        Run(1);
        // One fireball hit halves the building's health to 50, sinks it to y 48 and gives 10 XP.
        // The second hit removes it, counts one building and brings XP to 20.
        Assert.Equal((50, 48f, 10), (building.Health, building.transform.position.y, gm.playerInfo.XP));
        Spawn(pc.FireBall, -20, 48, -5);
        Run(1);
        Assert.True(building == null);
        Assert.Equal((1, 20), (cw.MissionBuildingCounter, gm.playerInfo.XP));
    }

    [Fact]
    public void G13_EatingTheFishFeedsThePlayer()
    {
        LoadGame();
        pc.healthCurrent = 50;
        // Eating with no fish in reach does nothing. The eat button only appears once a frame has
        // run near the fish.
        Click("PlayerController.PlayerFood");
        Assert.Equal(0, pc.counterFish);
        Run(0.1f);
        Assert.True(pc.eatBtn.activeSelf);
        Click("PlayerController.PlayerFood");
        Host.Frame(1f / 60);
        // Worked numbers: health 50 becomes 58 and energy reads 108. Food reads 50, XP 20 and one
        // fish is counted, and the fish object and eat button are both gone.
        Assert.Equal((58, 108, 50, 20, 1), (pc.healthCurrent, pc.energyCurrent, pc.foodCurrent, gm.playerInfo.XP, pc.counterFish));
        Assert.Null(GameObject.Find("BotFish"));
        Assert.False(pc.eatBtn.activeSelf);
    }

    [Fact]
    public void G14_UnderWaterAirRunsOutAndSurfacingRefillsIt()
    {
        LoadGame();
        pc.animalType = PlayerController.AnimalType.FISH;
        pc.waterHeight = 50;
        // Under water at waterHeight 50, air falls to 96 within 1.6 s, and the swim button and air
        // bar appear.
        Run(1.6f);
        Assert.Equal(96, pc.airCurrent);
        Assert.True(pc.swimBtn.activeSelf && pc.barOO.gameObject.activeSelf);
        Click("PlayerController.PlayerSetSwim", "true");
        float z = player.position.z;
        Run(0.5f);
        Assert.True(player.position.z > z + 2);
        Click("PlayerController.PlayerSetSwim", "false");

        pc.airCurrent = 20;
        Run(0.8f);
        // Low air tints the red fade. At zero air, 0.8 s costs 2 health.
        Assert.True(pc.FadeRed.GetComponent<FadeRed>().image.color.a > 0);
        pc.airCurrent = 0;
        Run(0.8f);
        Assert.Equal(98, pc.healthCurrent);

        // Surfacing lifts air from 0 to 10 within 0.8 s and hides the swim button and air bar.
        player.position = new Vector3(0, 55, -20);
        Run(0.8f);
        Assert.Equal(10, pc.airCurrent);
        Assert.False(pc.swimBtn.activeSelf || pc.barOO.gameObject.activeSelf);
    }

    [Fact]
    public void G15_LosingResetsStatsAndStopsTime()
    {
        LoadGame();
        Run(0.1f);
        // With 5 health, one 5-point bullet is fatal.
        pc.healthCurrent = 5;
        Spawn(cw.Heli.GetComponent<BotHeli>().Bullet, 0, 48, 0);
        Run(1.5f);
        Assert.Equal((GameManager.GameState.Lose, 0f), (gm.gameState, Time.timeScale));
        // Losing resets saved health and current health, energy and food to 25 each. It stops
        // time, swaps to the lose screen, shows the GBNHZshow item twice and logs the "User Lose"
        // event.
        Assert.Equal((25, 25, 25, 25), (gm.playerInfo.PHEALTH, pc.healthCurrent, pc.energyCurrent, pc.foodCurrent));
        Assert.True(gm.screenLose.activeSelf && !gm.screenGame.activeSelf);
        Assert.Equal(2, Find<GBNHZshow>("GBNHZshow").shown);
        Assert.Contains("User Lose", Find<LANRIDORFlurry>("LANRIDORFlurry").events);
        Assert.True(Find<AudioSource>("soundPlayerDamage").isPlaying);
    }

    [Fact]
    public void G16_WinningCarriesTheBarsAndSavesStars()
    {
        LoadGame(("LevelCurrent", 3), ("LevelEnded", 1));
        pc.foodCurrent = 70;
        Run(0.1f);
        gm.playerInfo.XP = 42;
        Click("PlayerController.Win");
        // Winning stores the current bars: full health and energy, and food 70. LevelEnded is
        // raised to LevelCurrent 3, and the pref lvl3 is saved as 3.
        Assert.Equal((100, 100, 70), (gm.playerInfo.PHEALTH, gm.playerInfo.PENERGY, gm.playerInfo.PFOOD));
        Assert.Equal((GameManager.GameState.Win, 0f, 3), (gm.gameState, Time.timeScale, gm.playerInfo.LevelEnded));
        // The game menu is hidden on the win screen, so Find returns null for it.
        Assert.True(gm.screenWin.activeSelf && !gm.screenGame.activeSelf && GameObject.Find("GameMenu") == null);
        Assert.Equal(("42", "42", 3), (pc.winXP.text, pc.evolveXP.text, PlayerPrefs.GetInt("lvl3")));
        Assert.True(Find<AudioSource>("soundWin").isPlaying);
    }

    [Fact]
    public void G16_ZebraGoalPerLevel()
    {
        // Levels 0 and 9 have no goal: 1000 zebras don't win there.
        int[] goals = { 1001, 1, 2, 4, 7, 10, 20, 25, 1000, 1001 };
        for (int level = 0; level <= 9; level++)
            foreach (int zebras in new[] { goals[level] - 1, goals[level] }.Where(z => z <= 1000))
            {
                LoadGame(("LevelCurrent", level));
                pc.counterZebra = zebras;
                Run(0.1f);
                Assert.Equal(zebras == goals[level], gm.gameState == GameManager.GameState.Win);
            }
    }

    [Fact]
    public void G17_EvolveSpendsXPOnMax()
    {
        LoadGame();
        Run(0.1f);
        gm.playerInfo.XP = 499;
        // Each purchase adds 5 to a max. At max 100, 499 XP is not enough for health, while 800 XP
        // buys one health and one energy step and leaves 0. The new maxes are saved to prefs and
        // shown in the percent texts.
        Click("PlayerController.BuyXP", "health");
        Assert.Equal((100, 499), (pc.healthMax, gm.playerInfo.XP));
        gm.playerInfo.XP = 800;
        Click("PlayerController.BuyXP", "health");
        Click("PlayerController.BuyXP", "energy");
        Assert.Equal((105, 105, 105, 0), (pc.healthMax, PlayerPrefs.GetInt("healthMax"), PlayerPrefs.GetInt("energyMax"), gm.playerInfo.XP));
        Assert.Equal(("105%", "105%", "0", 105), (Find<UnityEngine.UI.Text>("TextHealthPercent").text, Find<UnityEngine.UI.Text>("TextEnergyPercent").text, pc.evolveXP.text, pc.barHealth.pmax));
    }

    [Fact]
    public void G17_PriceBandsAndCap()
    {
        // At max 505, a health step costs 1000, since 1749 leaves 749, and the 749 left cannot buy
        // the energy step. At 1005 no purchase is made, even with 5000 XP.
        LoadGame(("healthMax", 505), ("energyMax", 505));
        gm.playerInfo.XP = 1749;
        Click("PlayerController.BuyXP", "health");
        Click("PlayerController.BuyXP", "energy");
        Assert.Equal((510, 505, 749), (pc.healthMax, pc.energyMax, gm.playerInfo.XP));
        LoadGame(("healthMax", 1005));
        gm.playerInfo.XP = 5000;
        Click("PlayerController.BuyXP", "health");
        Assert.Equal((1005, 5000), (pc.healthMax, gm.playerInfo.XP));
    }

    [Fact]
    public void G18_PauseStopsThePlayAndAnUnknownStateOnlyWarns()
    {
        LoadGame();
        Run(0.1f);
        // Pausing sets timeScale to 0, so the player's z must not change during a second of
        // frames.
        Click("GameManager.ChangeState", "Pause");
        Vector3 paused = player.position;
        Run(1);
        Assert.Equal((GameManager.GameState.Pause, 0f, paused.z), (gm.gameState, Time.timeScale, player.position.z));
        // An unknown state name only logs the warning, and the pause stays in force.
        Assert.Contains("STATE NOT FOUND!", Output(() => Click("GameManager.ChangeState", "Fly")));
        Assert.Equal((GameManager.GameState.Pause, 0f), (gm.gameState, Time.timeScale));
        Click("GameManager.ChangeState", "Play");
        Run(1);
        Assert.True(player.position.z > paused.z + 1);
    }

    [Fact]
    public void G19_LevelFlowSavesAndLoadsThePlayer()
    {
        LoadGame(("LevelCurrent", 1));
        (pc.healthCurrent, pc.energyCurrent, pc.foodCurrent) = (60, 85, 70);
        Run(0.1f);
        gm.playerInfo.XP = 40;
        Click("PlayerController.Win");
        // LevelNext reloads the game scene, restores timeScale 1, advances LevelCurrent from 1 to
        // 2 and carries the 60/85/70 bars over. XP starts again at 0.
        Click("GameManager.LevelNext");
        Assert.Equal(("game", 1f, 2, 2), (Host.Scene, Time.timeScale, PlayerPrefs.GetInt("LevelCurrent"), gm.playerInfo.LevelCurrent));
        Assert.Equal((60, 85, 70, 0), (pc.healthCurrent, pc.energyCurrent, pc.foodCurrent, gm.playerInfo.XP));

        gm.playerInfo.XP = 30;
        Click("GameManager.LevelRestart");
        Assert.Equal(("game", 2, 30), (Host.Scene, gm.playerInfo.LevelCurrent, PlayerPrefs.GetInt("XP")));
        gm.playerInfo.XP = 25;
        PlayerPrefs.SetInt("MONEY", 100);
        // Leaving for the menu adds XP to MONEY: 100 + 25 = 125. It sets param_level 1, while
        // LoadMenu sets param_level 0.
        Click("GameManager.LoadMenulLevel");
        Assert.Equal(("menu", 125, 1), (Host.Scene, PlayerPrefs.GetInt("MONEY"), PlayerPrefs.GetInt("param_level")));
        Application.LoadLevel("game");
        Click("GameManager.LoadMenu");
        Assert.Equal(("menu", 0), (Host.Scene, PlayerPrefs.GetInt("param_level")));
    }

    [Fact]
    public void G20_OpenGameURL()
    {
        LoadGame();
        // OpenGameURL hands its string to Application.OpenURL, which logs it with the "Open URL"
        // prefix.
        Assert.Contains("Open URL https://example.com/dragon", Output(() => Click("GameManager.OpenGameURL", "https://example.com/dragon")));
    }
}
