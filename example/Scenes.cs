/*
 * Hands a builder for each scene to Host, which runs it whenever that scene loads. Obj, Add, Box,
 * Hidden and Texts create named, tagged, positioned objects with components. Menu wires
 * ShopManager to two hidden vehicles, their upgrade stats and the shop texts and bars. Game builds
 * the player with its child triggers, the town and the road loop, and prefabs for the bullet,
 * cars, tank, helicopter and fireball, then the UI panels that GameManager and PlayerController
 * hold.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as the engine would load them from its scene files: "menu"
/// (scene 0) and "game", with the objects that the scripts find by name and tag, the fields that they
/// read, and the prefabs that they clone.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.AddScene("menu", Menu);
        // Registration order sets the index: menu is 0, which Main loads first, and game is 1.
        Host.AddScene("game", Game);
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        // With no parent the object sits at the root, so the x, y and z given are world
        // coordinates.
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// The host reports a pair only when at least one of the two boxes is a trigger and they hang
    /// under different roots, so a child trigger of the player never fires against the player's own
    /// body.
    /// </summary>
    static GameObject Box(GameObject go, float x, float y, float z, bool trigger = false)
    {
        Collider c = go.AddComponent<Collider>();
        c.size = new Vector3(x, y, z);
        c.isTrigger = trigger;
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static Text[] Texts(GameObject parent, params string[] names) => Array.ConvertAll(names, n => Add<Text>(n, parent));

    // ---------------- menu ----------------

    static void Menu()
    {
        ShopManager shop = Obj("ShopManager").AddComponent<ShopManager>();
        GameObject ui = Obj("Canvas");
        Obj("LANRIDORFlurry").AddComponent<LANRIDORFlurry>();
        shop.Box = new ShopManager.Garage[2];
        shop.Stats = new statbox[2];
        shop.Image = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Each vehicle starts hidden, and Box[i].count is i times 300: vehicle 0 has count 0,
            // vehicle 1 has 300.
            GameObject vehicle = Hidden(Obj("Vehicle" + i));
            statbox stats = vehicle.AddComponent<statbox>();
            stats.itemnames = new[] { "Health", "Stamina", "Regeneration", "Speed" };
            stats.itemlvlmax = new[] { 5, 5, 5, 5 };
            // All four upgrades start at level 0 out of 5.
            stats.itemlvl = new int[4];
            stats.costs = new[] { 150, 150, 150, 150 };
            // Each vehicle gets its own four Max texts under the canvas, eight in all.
            stats.barMax = Texts(ui, "Max1", "Max2", "Max3", "Max4");
            shop.Box[i] = new ShopManager.Garage { GlobalItem = vehicle, count = i * 300 };
            shop.Stats[i] = stats;
            shop.Image[i] = Obj("Image" + i, ui);
        }
        shop.shopButton = Obj("ShopButton", ui);
        // The order of these names fixes the indices read just below.
        Text[] texts = Texts(ui, "Cost", "MoneyShop", "Money", "ShopButtonText", "Count1", "Count2", "Count3", "Count4");
        shop.Cost = texts[0];
        shop.moneyShop = texts[1];
        shop.moneyText = texts[2];
        shop.buttonShopText = texts[3];
        shop.barFirstCount = texts[4];
        shop.barSecondCount = texts[5];
        shop.barThirdCount = texts[6];
        shop.barFourthCount = texts[7];
        shop.LOCK = Hidden(Obj("LOCK", ui));
        shop.barFirst = Add<Image>("Bar1", ui);
        shop.barSecond = Add<Image>("Bar2", ui);
        shop.barThird = Add<Image>("Bar3", ui);
        shop.barFourth = Add<Image>("Bar4", ui);
        shop.CamShop = Obj("CamShop").transform;
        shop.CarPos = Obj("CarPos").transform;
    }

    // ---------------- game ----------------

    static void Game()
    {
        GameObject manager = Obj("GameManager");
        GameManager gm = manager.AddComponent<GameManager>();
        // Both components sit on the one object that Program looks up by the name GameManager.
        PlayerController pc = manager.AddComponent<PlayerController>();
        CarWaypointsDrawLines cw = Add<CarWaypointsDrawLines>("CarWaypoints");
        gm.PLC = pc;
        gm.gameURL = "https://example.com/game";
        gm.star = new[] { new Sprite(), new Sprite(), new Sprite() };

        // The player starts as a bird at the floor height 48 over the lake (z < -10), facing the town.
        GameObject player = Box(Obj("Player", null, 0, 48, -20, "Player"), 2, 2, 4);
        // The host's step divides velocity by 1 + drag × dt each frame; at 1/60 s that is 1 +
        // 10/60, about 1.17, so the body loses roughly 14 percent of its speed per frame.
        Rigidbody body = player.AddComponent<Rigidbody>();
        body.mass = 2;
        body.drag = 10;
        gm.PL = pc.player = player;
        pc.PlayerTransform = player.transform;
        pc.playerMeshs = new[] { Hidden(Obj("Dragon0", player)), Hidden(Obj("Dragon1", player)) };
        foreach (GameObject mesh in pc.playerMeshs) mesh.AddComponent<Animation>();
        Obj("DragonTr", player);
        // The forward trigger is centred 2.5 ahead, so with the player at z = -20 it spans z -19
        // to -16 and y 47.5 to 49.5.
        pc.trForward = Box(Obj("Forward", player, 0, 0.5f, 2.5f), 2, 2, 3, true).transform;
        pc.trForward.gameObject.AddComponent<PlayerTriggerCollider>();
        // The feet span y 47.3 to 47.7. The ground box covers y 47 to 48, but only z -10 to 390,
        // so at the start, at z -20, the feet touch nothing.
        pc.ground = Box(Obj("Feet", player, 0, -0.5f, 0), 1, 0.4f, 1, true).AddComponent<Ground>();
        pc.ground.plc = pc;
        pc.ground.CW = cw;
        Add<EnemyTrig>("Cap", player);
        pc.dv = Obj("dv", player, 0, -1, 2).transform;
        // The inspector's choice of animal and water line; a water animal plays in the lake.
        pc.animalType = (PlayerController.AnimalType)Enum.Parse(typeof(PlayerController.AnimalType), Environment.GetEnvironmentVariable("PLAYER_TYPE") ?? "BIRD");
        // When unset, the water line is 0, well below the starting height of 48.
        pc.waterHeight = float.Parse(Environment.GetEnvironmentVariable("WATER_HEIGHT") ?? "0", CultureInfo.InvariantCulture);
        pc.smth = Add<SmoothFollow>("Camera");
        pc.smth.target = player.transform;

        // The town: ground from z = -10 on, a building, a fish in the lake, the two spawn zones.
        Box(Obj("Ground", null, 0, 47.5f, 190), 400, 1, 400);
        // The fish spans z -17.5 to -16.5 and y 48 to 49, inside the forward trigger from the
        // first frame.
        Box(Obj("BotFish", null, 0, 48.5f, -17, "food"), 1, 1, 1);
        // The tank zone covers x -50 to 50, y 45 to 65 and z 0 to 20; the heli zone below covers x
        // -100 to 100, y 45 to 75 and z 30 to 130.
        Box(Obj("TankZone", null, 0, 55, 10, "TankTrigger"), 100, 20, 20, true);
        Box(Obj("HeliZone", null, 0, 60, 80, "HeliTrigger"), 200, 30, 100, true);

        // The road: a loop of waypoints; the side at x = 0 runs toward the player.
        float[,] road = { { 0, 10 }, { 15, 10 }, { 30, 10 }, { 30, 35 }, { 30, 60 }, { 15, 60 }, { 0, 60 }, { 0, 35 } };
        var ways = new CarWaypoint[road.GetLength(0)];
        for (int i = 0; i < ways.Length; i++)
        {
            // Waypoints are triggers at y 49, so the solid boxes of cars passing through them get
            // OnTriggerEnter.
            GameObject wp = Box(Obj("Waypoint" + i, null, road[i, 0], 49, road[i, 1], "CarWaypoint"), 1, 1, 1, true);
            wp.AddComponent<MeshRenderer>();
            ways[i] = wp.AddComponent<CarWaypoint>();
        }
        // Each waypoint lists only the next one, and the modulo closes the loop from Waypoint7
        // back to Waypoint0, so the random pick always gets the same way.
        for (int i = 0; i < ways.Length; i++) ways[i].Ways = new[] { ways[(i + 1) % ways.Length].transform };

        // One explosion prefab is shared. A clone keeps its references to objects outside its own
        // hierarchy, so the explosion field of every clone points at this prefab.
        GameObject boom = Host.Prefab(Obj("Explosion"));
        GameObject bullet = Box(Obj("Bullet", null, 0, 0, 0, "Bullet"), 0.5f, 0.5f, 0.5f, true);
        BulletHeli bh = bullet.AddComponent<BulletHeli>();
        bh.ExplosionFX = boom;
        bh.Power = 5;
        // Once taken out of the scene, the bullet is neither updated nor touched; the tank and the
        // helicopter only hold it as their Bullet.
        Host.Prefab(bullet);
        // The building box spans x -25 to -15, y 48 to 68 and z 5 to 15.
        Box(Obj("Building", null, -20, 58, 10, "Building"), 10, 20, 10).AddComponent<Building>().ExplodeFX = boom;

        cw.MaxCars = 12;
        cw.Cars = new GameObject[4];
        // Car1 to Car4 get CarType 1 to 4. Building them at the origin does no harm, since cloning
        // sets the position and rotation.
        for (int i = 0; i < 4; i++)
        {
            BotCar car = Box(Obj("Car" + (i + 1), null, 0, 0, 0, "Car"), 2, 2, 4).AddComponent<BotCar>();
            car.CarType = i + 1;
            car.ExplodeFX = boom;
            cw.Cars[i] = Host.Prefab(car.gameObject);
        }

        GameObject tankObj = Box(Obj("Tank", null, 0, 0, 0, "Tank"), 3, 2, 5);
        BotTank tank = tankObj.AddComponent<BotTank>();
        tank.ExplodeFX = boom;
        tank.Speed = 5;
        tank.Bullet = bullet;
        tank.AttackTimer = 3;
        // The turret and both muzzles lie inside the tank's hierarchy, so the fields of a clone
        // point at the clone's own turret and muzzles.
        tank.Turret = Obj("Turret", tankObj, 0, 1.5f);
        tank.FireTrL = Obj("MuzzleL", tank.Turret, -0.5f, 0, 3).transform;
        tank.FireTrR = Obj("MuzzleR", tank.Turret, 0.5f, 0, 3).transform;
        tank.SoundAttack = tankObj.AddComponent<AudioSource>();
        cw.Tanks = new[] { Host.Prefab(tankObj) };

        GameObject heliObj = Box(Obj("Heli", null, 0, 0, 0, "Heli"), 3, 2, 6);
        Rigidbody heliBody = heliObj.AddComponent<Rigidbody>();
        heliBody.mass = 10;
        // FreezeAll makes the host's physics step return early, so neither gravity nor forces move
        // the helicopter's body.
        heliBody.constraints = RigidbodyConstraints.FreezeAll;
        BotHeli heli = heliObj.AddComponent<BotHeli>();
        heli.ExplodeFX = boom;
        heli.Bullet = bullet;
        heli.AttackTimer = 1.5f;
        heli.FireTrL = Obj("MuzzleL", heliObj, -1.5f, -1, 2).transform;
        heli.FireTrR = Obj("MuzzleR", heliObj, 1.5f, -1, 2).transform;
        cw.Heli = Host.Prefab(heliObj);

        FireBallNew fire = Box(Obj("FireBall", null, 0, 0, 0, "Bullet"), 3, 3, 3, true).AddComponent<FireBallNew>();
        fire.ExplosionFX = boom;
        pc.FireBall = Host.Prefab(fire.gameObject);

        foreach (string s in new[] { "soundPlayerDamage", "soundWin", "soundPlayerAttack", "soundPunch", "soundEat", "soundHeliAttack" })
            Add<AudioSource>(s);
        cw.SoundExplodeFX = Add<AudioSource>("soundExplode");
        Obj("GBNHZshow").AddComponent<GBNHZshow>();
        Obj("LANRIDORFlurry").AddComponent<LANRIDORFlurry>();
        GameUI(gm, pc);
    }

    static void GameUI(GameManager gm, PlayerController pc)
    {
        GameObject ui = Obj("Canvas");
        // Only ScreenGame starts active, so show lists just that screen at first.
        gm.screenGame = Obj("ScreenGame", ui);
        gm.screenPause = Hidden(Obj("ScreenPause", ui));
        gm.screenWin = Hidden(Obj("ScreenWin", ui));
        gm.screenLose = Hidden(Obj("ScreenLose", ui));
        // The buttons sit under ScreenGame, so hiding that screen hides them all.
        GameObject menu = Obj("GameMenu", gm.screenGame);
        pc.btnUp = Obj("BtnUp", menu);
        pc.AtakaGRND = Obj("AtakaGRND", menu);
        pc.AtakaFire = Obj("AtakaFire", menu);
        pc.eatBtn = Hidden(Obj("BtnEat", menu));
        pc.swimBtn = Hidden(Obj("BtnSwim", menu));
        pc.jumpBtn = Obj("BtnJump", menu);
        pc.flyBtn = Obj("BtnFly", menu);
        Obj("TUTOR1", gm.screenGame);
        Obj("SingleJoyBack", gm.screenGame).AddComponent<GUITexture>();
        pc.barHealth = StatBar("BarHealth", gm.screenGame);
        pc.barEnergy = StatBar("BarEnergy", gm.screenGame);
        pc.barFood = StatBar("BarFood", gm.screenGame);
        pc.barOO = StatBar("BarAir", gm.screenGame);
        pc.FadeRed = Fader("FadeRed", ui);
        pc.FadeRedOO = Fader("FadeRedOO", ui);
        Text[] texts = Texts(gm.screenGame, "CounterXP", "CounterXP1", "CounterLevel");
        pc.counterXP = texts[0];
        pc.counterXP1 = texts[1];
        pc.counterLEVEL = texts[2];
        pc.winXP = Add<Text>("WinXP", gm.screenWin);
        // The evolve panel: BuyXP's texts.
        texts = Texts(Obj("Evolve", ui), "EvolveXP", "TextHealthPercent", "TextEnergyPercent");
        pc.evolveXP = texts[0];
    }

    /// <summary>
    /// Bar divides its current value by pmax, 100 by default, so the fill image must exist before
    /// SetMax or SetCurrent is called.
    /// </summary>
    static Bar StatBar(string name, GameObject parent)
    {
        Bar bar = Add<Bar>(name, parent);
        bar.fill = bar.gameObject.AddComponent<Image>();
        return bar;
    }

    static GameObject Fader(string name, GameObject parent)
    {
        FadeRed fade = Add<FadeRed>(name, parent);
        fade.image = fade.gameObject.AddComponent<Image>();
        // Alpha 0 keeps the overlay invisible until StartFade sets it to 1. FadeRed's Update then
        // lowers the alpha by dt / FadeTime each frame, which is 1/60 per frame with the default
        // of one second.
        fade.image.color = new Color(1, 0, 0, 0);
        return fade.gameObject;
    }
}
