/*
 * Keeps the shop's vehicle list, money and upgrade levels in memory and mirrors them to
 * PlayerPrefs. Awake loads saved state. Update redraws the four upgrade bars, prices and button
 * text each frame from the vehicle at index id. UI buttons call selectCar, BuyCar, UpgradeStat and
 * shopExit to change that state. id is the vehicle on display and idStart the one chosen for play;
 * saving stores levels for every vehicle but costs only for the one at id.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the garage shop: browsing, buying in order, selecting and upgrading vehicles. Money lives
/// in this field, read from "MONEY" on load and written back on save.
/// </summary>
public class ShopManager : MonoBehaviour
{

    public int money;

    private static ShopManager _instance;
    /// <summary>
    /// Looks the component up in the scene on first access and caches it; if none exists it returns
    /// null and searches again on the next access.
    /// </summary>
    public static ShopManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ShopManager>();
            }
            return (_instance);
        }
    }

    /// <summary>
    /// One shop slot: count is its price, GlobalItem the vehicle object shown in the garage and it
    /// must carry a statbox, and bought says whether it is owned.
    /// </summary>
    [System.Serializable]
    public class Garage
    {
        public int count;
        public GameObject GlobalItem;
        public bool bought;
    }

    /// <summary>
    /// Vehicles in purchase order; a slot can be bought only when the slot before it is owned.
    /// </summary>
    public Garage[] Box;

    /// <summary>
    /// Index into Box and Stats of the vehicle currently on display; selectCar wraps it back into
    /// range.
    /// </summary>
    public int id;
    int boughtCars;

    /// <summary>
    /// Upgrade data per vehicle, indexed like Box; each entry needs four values in itemlvl,
    /// itemlvlmax and costs.
    /// </summary>
    public statbox[] Stats;

    public GameObject shopButton;

    public Text Cost;

    public Text moneyShop;
    /// <summary>
    /// Lock overlay; Update shows it for a vehicle whose predecessor is not owned, and selectCar
    /// hides it again on each switch.
    /// </summary>
    public GameObject LOCK;

    [Header("shop")]

    public Image barFirst;
    public Image barSecond;
    public Image barThird;
    public Image barFourth;

    /// <summary>
    /// These show the cost of the next upgrade in each slot, not the level.
    /// </summary>
    public Text barFirstCount;
    public Text barSecondCount;
    public Text barThirdCount;
    public Text barFourthCount;

    public Transform CamShop;
    public Transform CarPos;
    /// <summary>
    /// Index of the vehicle chosen for play, saved under idSelected.
    /// </summary>
    public int idStart;


    public Text moneyText;
    public Text buttonShopText;

    /// <summary>
    /// Objects hidden every time the shown vehicle changes.
    /// </summary>
    public GameObject[] Image;

    void Awake()
    {
        Debug.Log(PlayerPrefs.GetInt("BOUGHT_ITEMS"));

        // Loading runs before the defaults below; PlayerPrefs.GetInt returns 0 for a missing key,
        // so 0 means the value was never set and 100 is written.
        LoadPlayerPrefs();

        if (PlayerPrefs.GetInt("healthMax") == 0)
        {
            PlayerPrefs.SetInt("healthMax", 100);
        }
        if (PlayerPrefs.GetInt("energyMax") == 0)
        {
            PlayerPrefs.SetInt("energyMax", 100);
        }
    }

 


	
	// Update is called once per frame
	void Update () {

        // The cast to float avoids integer division: level 2 of max 5 fills 0.4 of the bar, where
        // int division would give 0.
        barFirst.fillAmount = (float)Stats[id].itemlvl[0] / Stats[id].itemlvlmax[0];
        barSecond.fillAmount = (float)Stats[id].itemlvl[1] / Stats[id].itemlvlmax[1];
        barThird.fillAmount = (float)Stats[id].itemlvl[2] / Stats[id].itemlvlmax[2];
        barFourth.fillAmount = (float)Stats[id].itemlvl[3] / Stats[id].itemlvlmax[3];

        barFirstCount.text = Stats[id].costs[0].ToString();
        barSecondCount.text = Stats[id].costs[1].ToString();
        barThirdCount.text = Stats[id].costs[2].ToString();
        barFourthCount.text = Stats[id].costs[3].ToString();

        if (Box[id].bought == false)
        {
            // The first vehicle has no predecessor, so while it is unowned its Cost text is left
            // as it was.
            if (id - 1 >= 0)
            {
                // An unowned vehicle with an owned predecessor shows its price; otherwise it reads
                // as locked.
                if (Box[id].bought == false && Box[id - 1].bought == true)
                {
                    Cost.text = "COST : " + Box[id].count.ToString();
                }
                else
                {
                    Cost.text = "LOCKED";
                    LOCK.SetActive(true);
                }
            }


        }
        else
        {
            Cost.text = "BOUGHT";
        }

        // An owned vehicle that is not chosen offers SELECT, the chosen owned one reads SELECTED,
        // and an unowned one keeps the text it had.
        if (id != idStart && Box[id].bought == true)
        {
            buttonShopText.text = "SELECT";
        }
        else
        {
            if (id == idStart && Box[id].bought == true)
            {
                buttonShopText.text = "SELECTED";
            }
        }

        moneyText.text = money.ToString();
		
	}


    public void UpgradeStat (string stat)
    {
        int i = 0;

        // The level is raised on the shown vehicle object's statbox, while the cost grows in
        // Stats[id].
        statbox stats = Box[id].GlobalItem.GetComponent<statbox>();

        if (Box[id].bought == true)
        {
            // i tracks the position of item, so the same index reads level, max and cost from the
            // parallel arrays.
            foreach (string item in stats.itemnames)
            {
                if (stat == item)
                {
                    // An upgrade needs a level below the maximum and enough money to pay.
                    if (stats.itemlvl[i] < stats.itemlvlmax[i])
                    {
                        if (money >= stats.costs[i])
                        {

                            money -= stats.costs[i];
                            stats.itemlvl[i] = stats.itemlvl[i] + 1;
                            // Each upgrade raises that slot's price by 150, so it goes 150, then
                            // 300, then 450.
                            Stats[id].costs[i] = Stats[id].costs[i] + 150;


                            // Health and Stamina add 5 to the stored maximum and Regeneration adds
                            // 1, each reporting an event through the LANRIDORFlurry object found
                            // by name; any other name only changes level and cost.
                            if (stat == "Health")
                            {
                                PlayerPrefs.SetInt("healthMax", PlayerPrefs.GetInt("healthMax") + 5);


                                Debug.Log(PlayerPrefs.GetInt("healthMax") + "МаксЗдоровье");
                                GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Buy Item Health");
                            }

                            if (stat == "Stamina")
                            {
                                PlayerPrefs.SetInt("energyMax", PlayerPrefs.GetInt("energyMax") + 5);


                                Debug.Log(PlayerPrefs.GetInt("energyMax") + "МаксЭнергия");
                                GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Buy Item Stamina");
                            }

                            if (stat == "Regeneration")
                            {
                                PlayerPrefs.SetInt("Regeneration", PlayerPrefs.GetInt("Regeneration") + 1);


                                Debug.Log(PlayerPrefs.GetInt("Regeneration") + "МаксРеген");
                                GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Buy Item Regeneration");
                            }



                        }
                    }
                }

                i++;
            }

            // Saves after any call on an owned vehicle, even when nothing was bought.
            SavePlayerPrefs();
        }

    }

    public void shopExit()
    {

        // Returns the shown index to the chosen vehicle before saving, so the saved costs come
        // from that vehicle.
        id = idStart;
        SavePlayerPrefs();
    }

    public void BuyCar()
    {
        // Pressing the button on an owned vehicle selects it.
        if (Box[id].bought == true)
        {
            idStart = id;
        }
   
        if (money >= Box[id].count)
        {
            if (id - 1 >= 0)
            {
                // Buying needs enough money and an owned predecessor. With money 1000, price 800
                // and the previous vehicle owned, the result is money 200, price 0, owned,
                // selected and saved.
                if (Box[id].bought == false && Box[id - 1].bought == true)
                {
                    money -= Box[id].count;
                    // Once paid, the price is zeroed in memory.
                    Box[id].count = 0;
                    Box[id].bought = true;

                    GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventStr("Buy Item Item name" + Box[id].GlobalItem.name);
                }

                // Runs for a vehicle just bought or owned before; a locked vehicle with enough
                // money falls through with no change.
                if (Box[id].bought == true)
                {
                    Cost.text = "BOUGHT";
                    buttonShopText.text = "SELECTED";
                    Box[id].bought = true;
                

                    idStart = id;
                    SavePlayerPrefs();
                    Debug.Log(PlayerPrefs.GetInt("BOUGHT_ITEMS"));
                }



            }

            else 
            {
                // The first vehicle needs no predecessor: with money at least its count, it is
                // marked owned, selected and saved.
                Cost.text = "BOUGHT";
                buttonShopText.text = "SELECTED";
                Box[id].bought = true;
                idStart = id;
                SavePlayerPrefs();
                Debug.Log(PlayerPrefs.GetInt("BOUGHT_ITEMS"));

            }
        }
       
    }


    public void selectCar(int side)
    {

        // side is a step such as 1 or -1, and only one wrap is applied. With 3 vehicles, id 2 plus
        // 1 becomes 0 and id 0 minus 1 becomes 2.
        id = id + side;
        LOCK.SetActive(false);

        if (id > Box.Length - 1)
        {
            id = 0;
        }
        if (id < 0)
        {
            id = Box.Length - 1;
        }

        // Every vehicle and image is hidden first, so only the chosen one stays visible.
        foreach (Garage garage in Box)
        {
            garage.GlobalItem.SetActive(false);
        }

        foreach (GameObject obj in Image)
        {
            obj.SetActive(false);
        }

        Box[id].GlobalItem.SetActive(true);
        statbox stats = Box[id].GlobalItem.GetComponent<statbox>();

        // Refreshes the MAX labels from the limits of the vehicle now shown.
        stats.ChangeMAx();

     
            

    }

    /// <summary>
    /// Levels load for every vehicle. The one set of cost keys is applied to the selected vehicle.
    /// </summary>
    public void LoadPlayerPrefs()
    {
        ///первое
        Stats[0].itemlvl[0] = PlayerPrefs.GetInt("one_first");
        Stats[0].itemlvl[1] = PlayerPrefs.GetInt("one_second");
        Stats[0].itemlvl[2] = PlayerPrefs.GetInt("one_third");
        Stats[0].itemlvl[3] = PlayerPrefs.GetInt("one_fourth");
        //второе

        Stats[1].itemlvl[0] = PlayerPrefs.GetInt("two_first");
        Stats[1].itemlvl[1] = PlayerPrefs.GetInt("two_second");
        Stats[1].itemlvl[2] = PlayerPrefs.GetInt("two_third");
        Stats[1].itemlvl[3] = PlayerPrefs.GetInt("two_fourth");
        // Vehicles after the second keep their levels under their number, e.g. "3_first".
        for (int i = 2; i < Stats.Length; i++)
        {
            Stats[i].itemlvl[0] = PlayerPrefs.GetInt((i + 1) + "_first");
            Stats[i].itemlvl[1] = PlayerPrefs.GetInt((i + 1) + "_second");
            Stats[i].itemlvl[2] = PlayerPrefs.GetInt((i + 1) + "_third");
            Stats[i].itemlvl[3] = PlayerPrefs.GetInt((i + 1) + "_fourth");
        }

        // The saved selection is passed as a step, so with id starting at 0 the shop opens on that
        // vehicle, and the costs below load into it.
        idStart = PlayerPrefs.GetInt("idSelected");
        selectCar(idStart);

        Stats[id].costs[0] = PlayerPrefs.GetInt("FirstBarCost");
        Stats[id].costs[1] = PlayerPrefs.GetInt("SecondBarCost");
        Stats[id].costs[2] = PlayerPrefs.GetInt("ThirdBarCost");
        Stats[id].costs[3] = PlayerPrefs.GetInt("FourthBarCost");

        // Missing keys read as 0, so the floor of 150 is also the first-run price.
        if (Stats[id].costs[0] < 150)
        {
            Stats[id].costs[0] = 150;
        }
        if (Stats[id].costs[1] < 150)
        {
            Stats[id].costs[1] = 150;
        }
        if (Stats[id].costs[2] < 150)
        {
            Stats[id].costs[2] = 150;
        }
        if (Stats[id].costs[3] < 150)
        {
            Stats[id].costs[3] = 150;
        }



        money = PlayerPrefs.GetInt("MONEY");
        // Vehicles are bought in order, so every one up to the index in BOUGHT_ITEMS is owned.
        for (int i = 0; i <= PlayerPrefs.GetInt("BOUGHT_ITEMS"); i++)
        {
            // The bound is inclusive, so a saved 0 or a missing key still marks vehicle 0 owned.
            Box[i].bought = true;
        }
     
    }

    public void DenegDay()
    {
        // Writes to PlayerPrefs directly without calling Save, then copies the stored total into
        // the field.
        PlayerPrefs.SetInt("MONEY", PlayerPrefs.GetInt("MONEY") + 150);
        money = PlayerPrefs.GetInt("MONEY");
    }



    public void SavePlayerPrefs()
    {
        // Levels come from each vehicle object's statbox, not from Stats.
        PlayerPrefs.SetInt("one_first", Box[0].GlobalItem.GetComponent<statbox>().itemlvl[0]);
        PlayerPrefs.SetInt("one_second", Box[0].GlobalItem.GetComponent<statbox>().itemlvl[1]);
        PlayerPrefs.SetInt("one_third", Box[0].GlobalItem.GetComponent<statbox>().itemlvl[2]);
        PlayerPrefs.SetInt("one_fourth", Box[0].GlobalItem.GetComponent<statbox>().itemlvl[3]);

        //второе
        PlayerPrefs.SetInt("two_first", Box[1].GlobalItem.GetComponent<statbox>().itemlvl[0]);
        PlayerPrefs.SetInt("two_second", Box[1].GlobalItem.GetComponent<statbox>().itemlvl[1]);
        PlayerPrefs.SetInt("two_third", Box[1].GlobalItem.GetComponent<statbox>().itemlvl[2]);
        PlayerPrefs.SetInt("two_fourth", Box[1].GlobalItem.GetComponent<statbox>().itemlvl[3]);
        // Vehicles after the second, under their number, e.g. "3_first".
        for (int i = 2; i < Box.Length; i++)
        {
            PlayerPrefs.SetInt((i + 1) + "_first", Box[i].GlobalItem.GetComponent<statbox>().itemlvl[0]);
            PlayerPrefs.SetInt((i + 1) + "_second", Box[i].GlobalItem.GetComponent<statbox>().itemlvl[1]);
            PlayerPrefs.SetInt((i + 1) + "_third", Box[i].GlobalItem.GetComponent<statbox>().itemlvl[2]);
            PlayerPrefs.SetInt((i + 1) + "_fourth", Box[i].GlobalItem.GetComponent<statbox>().itemlvl[3]);
        }


        // Only the shown vehicle's costs are kept, under one shared set of keys.
        PlayerPrefs.SetInt("FirstBarCost", Stats[id].costs[0]);
        PlayerPrefs.SetInt("SecondBarCost", Stats[id].costs[1]);
        PlayerPrefs.SetInt("ThirdBarCost", Stats[id].costs[2]);
        PlayerPrefs.SetInt("FourthBarCost", Stats[id].costs[3]);
        // Vehicles are bought in order, so the last one owned stands for all before it.
        int lastBought = 0;
        // Keeps the highest owned index: owning 0, 1 and 2 stores 2, and owning none stores 0.
        for (int i = 0; i < Box.Length; i++)
        {
            if (Box[i].bought == true)
            {
                lastBought = i;
            }
        }
        PlayerPrefs.SetInt("BOUGHT_ITEMS", lastBought);
        PlayerPrefs.SetInt("idSelected", idStart);
        PlayerPrefs.SetInt("MONEY", money);
        // Flushes every key written above to storage.
        PlayerPrefs.Save();
    }

}
