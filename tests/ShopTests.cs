/*
 * Each test loads the menu scene with chosen PlayerPrefs, drives the shop by clicking ShopManager
 * methods and checks the shop's fields, labels and saved prefs. Some tests write shop.money
 * straight after loading, so that only the clicks decide what gets saved. Some then load the game
 * scene to check that the saved vehicle and stats reach the player.
 */
using UnityEngine;
using Xunit;

/// <summary>The menu's garage shop, M1 to M6, and the rules it rests on.</summary>
public class ShopTests : SceneTest
{
    /// <summary>
    /// The cost label shows a price such as "COST : 300", or "BOUGHT" or "LOCKED".
    /// </summary>
    static string Cost => shop.Cost.text;

    [Fact]
    public void M1_OpeningTheShopLoadsPrefsAndShowsTheSelectedVehicle()
    {
        Load("menu", ("one_first", 2), ("two_second", 1), ("SecondBarCost", 450), ("idSelected", 1), ("BOUGHT_ITEMS", 1), ("MONEY", 300));
        // Neither key is set above, so loading the menu is what saves both at 100.
        Assert.Equal((100, 100), (PlayerPrefs.GetInt("healthMax"), PlayerPrefs.GetInt("energyMax")));
        Assert.Equal((2, 1, 1), (shop.Stats[0].itemlvl[0], shop.Stats[1].itemlvl[1], shop.id));
        // Only the second stat of vehicle 1 takes its cost from SecondBarCost (450); the rest
        // start at 150.
        Assert.Equal(new[] { 150, 450, 150, 150 }, shop.Stats[1].costs);
        Assert.Equal(150, shop.Stats[0].costs[1]);
        Assert.True(shop.Box[0].bought && shop.Box[1].bought && shop.Box[1].GlobalItem.activeSelf && !shop.Box[0].GlobalItem.activeSelf);
        Assert.Equal("MAX:5", shop.Stats[1].barMax[0].text);
        Run(0.1f);
        // Vehicle 1 is selected, with stat levels 0 and 1 out of MAX:5, so the bars fill to 0/5
        // and 1/5 = 0.2.
        Assert.Equal((0f, 0.2f, "150", "450"), (shop.barFirst.fillAmount, shop.barSecond.fillAmount, shop.barFirstCount.text, shop.barSecondCount.text));
        Assert.Equal(("BOUGHT", "SELECTED", "300"), (Cost, shop.buttonShopText.text, shop.moneyText.text));
    }

    [Fact]
    public void M2_BrowsingWrapsBothWays()
    {
        Load("menu");
        Click("ShopManager.selectCar", "1");
        Run(0.1f);
        Assert.Equal((1, "COST : 300"), (shop.id, Cost));
        Assert.True(shop.Box[1].GlobalItem.activeSelf && !shop.Box[0].GlobalItem.activeSelf);
        // With two vehicles, stepping forward from 1 wraps to 0, and stepping back from 0 wraps to
        // 1.
        Click("ShopManager.selectCar", "1");
        Assert.Equal(0, shop.id);
        Click("ShopManager.selectCar", "-1");
        Assert.Equal(1, shop.id);
    }

    [Fact]
    public void M3_BuyingTheNextVehicleSelectsItForTheGame()
    {
        // 150 is short of the 300 price, so the first buy is refused; DenegDay adds 150, and the
        // second buy spends the 300 down to 0.
        Load("menu", ("MONEY", 150));
        Click("ShopManager.selectCar", "1");
        Click("ShopManager.BuyCar");
        Assert.False(shop.Box[1].bought);
        Click("ShopManager.DenegDay");
        Click("ShopManager.BuyCar");
        Assert.Equal((true, 0, "BOUGHT", "SELECTED"), (shop.Box[1].bought, shop.money, Cost, shop.buttonShopText.text));
        Assert.Equal((1, 1, 0), (PlayerPrefs.GetInt("idSelected"), PlayerPrefs.GetInt("BOUGHT_ITEMS"), PlayerPrefs.GetInt("MONEY")));
        Assert.StartsWith("Buy Item Item name", Find<LANRIDORFlurry>("LANRIDORFlurry").events[0]);

        Application.LoadLevel("game");
        // The saved idSelected of 1 makes the game show the second player mesh.
        Assert.True(gm.PLC.playerMeshs[1].activeSelf);

        // Going back to the first vehicle keeps the second one owned.
        Application.LoadLevel("menu");
        // Stepping from the selected vehicle 1 wraps to 0, and buying an owned vehicle only
        // selects it.
        Click("ShopManager.selectCar", "1");
        Click("ShopManager.BuyCar");
        Application.LoadLevel("menu");
        Assert.Equal((0, true), (shop.id, shop.Box[1].bought));
    }

    [Fact]
    public void M3_AVehicleWaitsForTheOneBeforeIt()
    {
        Load("menu");
        // With the first vehicle unowned, money alone cannot buy the second.
        shop.Box[0].bought = false;
        shop.money = 1000;
        Click("ShopManager.selectCar", "1");
        Click("ShopManager.BuyCar");
        Run(0.1f);
        Assert.Equal((false, 1000, "LOCKED", true), (shop.Box[1].bought, shop.money, Cost, shop.LOCK.activeSelf));
    }

    [Fact]
    public void M4_UpgradesRaiseLevelCostAndStats()
    {
        Load("menu", ("MONEY", 0));
        // 900 pays for four upgrades at 150 plus the second Health upgrade at 300, since each
        // upgrade raises that stat's cost by 150.
        shop.money = 4 * 150 + 300;
        foreach (string stat in new[] { "Health", "Stamina", "Regeneration", "Speed", "Health" })
            Click("ShopManager.UpgradeStat", stat);
        statbox stats = shop.Stats[0];
        Assert.Equal(new[] { 2, 1, 1, 1 }, stats.itemlvl);
        Assert.Equal(new[] { 450, 300, 300, 300 }, stats.costs);
        Assert.Equal((110, 105, 1, 0), (PlayerPrefs.GetInt("healthMax"), PlayerPrefs.GetInt("energyMax"), PlayerPrefs.GetInt("Regeneration"), shop.money));
        Assert.Equal((2, 450, 0), (PlayerPrefs.GetInt("one_first"), PlayerPrefs.GetInt("FirstBarCost"), PlayerPrefs.GetInt("MONEY")));
        Assert.Equal(new[] { "Buy Item Health", "Buy Item Stamina", "Buy Item Regeneration", "Buy Item Health" }, Find<LANRIDORFlurry>("LANRIDORFlurry").events);

        Application.LoadLevel("game");
        // The game scene reads the saved stats into the player controller.
        Assert.Equal((110, 105, 1), (gm.PLC.healthMax, gm.PLC.energyMax, gm.PLC.Regeneration));
    }

    [Fact]
    public void M4_NoUpgradeAtMaxLevelWithoutMoneyOrOnAVehicleNotOwned()
    {
        Load("menu", ("one_first", 5));
        shop.money = 10000;
        // Level 5 is the maximum, so nothing is spent or saved.
        Click("ShopManager.UpgradeStat", "Health");
        Assert.Equal((5, 10000, 100), (shop.Stats[0].itemlvl[0], shop.money, PlayerPrefs.GetInt("healthMax")));
        // One short of the 150 cost.
        shop.money = 149;
        Click("ShopManager.UpgradeStat", "Stamina");
        Assert.Equal((0, 149), (shop.Stats[0].itemlvl[1], PlayerPrefs.GetInt("MONEY")));
        shop.money = 10000;
        Click("ShopManager.selectCar", "1");
        // Vehicle 1 is not owned, so even with 10000 the level and the saved money stay as before.
        Click("ShopManager.UpgradeStat", "Stamina");
        Assert.Equal((0, 149), (shop.Stats[1].itemlvl[1], PlayerPrefs.GetInt("MONEY")));
    }

    [Fact]
    public void M5_DailyMoney()
    {
        Load("menu", ("MONEY", 100));
        // DenegDay adds 150 and saves the total at once.
        Click("ShopManager.DenegDay");
        Assert.Equal((250, 250), (shop.money, PlayerPrefs.GetInt("MONEY")));
    }

    [Fact]
    public void M6_LeavingTheShopReturnsToTheSelectedVehicle()
    {
        Load("menu");
        shop.money = 70;
        Click("ShopManager.selectCar", "1");
        // Leaving returns to the saved vehicle 0 and saves the current money.
        Click("ShopManager.shopExit");
        Assert.Equal((0, 0, 70), (shop.id, PlayerPrefs.GetInt("idSelected"), PlayerPrefs.GetInt("MONEY")));
    }
}
