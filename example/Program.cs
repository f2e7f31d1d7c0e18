/*
 * Runs the game from a line-by-line console script. Main registers the scene builders and loads
 * scene 0, then passes each line to Command until input ends or a quit line comes, and saves the
 * player prefs last. Command picks an action by the first word: run advances the host by whole
 * frames, joy and click reach into live components, and show prints the game or the menu view
 * depending on the loaded scene. Click finds and calls a public method by reflection, converting
 * its single text argument to the parameter's type.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game in scene 0, "menu", and plays the host's part: reads commands from standard input,
/// one a line (load, run, joy, click, show, quit; a line starting with # is passed over), and saves the
/// PlayerPrefs at the end, as the engine does on quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel(0);
        string line;
        // ReadLine gives null at the end of input, which ends the loop just as quit does; trimming
        // first lets a padded " quit " match too.
        while ((line = Console.ReadLine()?.Trim()) != null && line != "quit")
        {
            if (line.Length == 0 || line.StartsWith("#")) continue;
            try
            {
                // RemoveEmptyEntries lets words be separated by several spaces without producing
                // empty words.
                Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // Any failure, such as an index error from a missing word or a badly formed
                // number, is printed, and the next line still runs.
                Console.WriteLine("error: " + line + ": " + e.Message);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any system locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Command(string[] w)
    {
        switch (w[0])
        {
            case "load": Application.LoadLevel(w[1]); break;
            // Host.Run rounds seconds times 60 to whole frames, so "run 0.5" steps 30 frames of
            // 1/60 s.
            case "run": Host.Run(F(w[1])); break;
            case "joy": GameObject.Find("GameManager").GetComponent<GameManager>().SetJoy(new Vector2(F(w[1]), F(w[2]))); break;
            case "click": Click(w[1], w[2], w.Length > 3 ? w[3] : null); break;
            case "show": Console.WriteLine(Host.Scene == "game" ? ShowGame() : ShowMenu()); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    /// <summary>A button: the public method on a component of an active object, with an int, bool or
    /// string argument.</summary>
    public static void Click(string objectName, string componentMethod, string arg = null)
    {
        string[] cm = componentMethod.Split('.');
        // The component is looked up by its type name, the part before the dot; a name with no dot
        // fails at cm[1] on the next line.
        Component c = GameObject.Find(objectName)?.GetComponent(cm[0]) ?? throw new ArgumentException("no active object " + objectName + " with " + cm[0]);
        MethodInfo m = c.GetType().GetMethod(cm[1]) ?? throw new ArgumentException("no public method " + componentMethod);
        // Only the first parameter is considered; a method with no parameters is called with no
        // arguments, and any given arg is dropped.
        Type p = m.GetParameters().FirstOrDefault()?.ParameterType;
        // For an int parameter the text "1" becomes 1, and "true" becomes true for a bool; a
        // string parameter takes arg unchanged, even when it is null.
        object[] args = p == null ? null : new[] { p == typeof(string) ? arg : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture) };
        // DoNotWrapExceptions lets the method's own exception reach Main's catch with its own
        // message, rather than wrapped in a TargetInvocationException.
        m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    static string ShowGame()
    {
        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        PlayerController pc = gm.PLC;
        CarWaypointsDrawLines cw = GameObject.Find("CarWaypoints").GetComponent<CarWaypointsDrawLines>();
        // Lists the names of those of the four screens that are active, in this order.
        string screens = string.Join(" ", new[] { gm.screenGame, gm.screenPause, gm.screenWin, gm.screenLose }.Where(s => s.activeSelf).Select(s => s.name));
        return "state " + gm.gameState + ", mode " + pc.animalType + ", position " + pc.player.transform.position
            + "\nhealth " + pc.healthCurrent + "/" + pc.healthMax + ", energy " + pc.energyCurrent + "/" + pc.energyMax
            + ", food " + pc.foodCurrent + ", air " + pc.airCurrent + ", XP " + gm.playerInfo.XP + ", level " + gm.playerInfo.PLEVEL
            + "\ncars " + cw.CurrentCars + ", tanks " + cw.CurrentTanks + ", helis " + cw.CurrentHelis
            + "\nkilled: white " + cw.MissionWhiteCarCounter + ", grey " + cw.MissionGreyCarCounter + ", yellow " + cw.MissionYellowCarCounter
            + ", red " + cw.MissionRedCarCounter + ", tanks " + cw.MissionTankCounter + ", helis " + cw.MissionHeliCounter
            + ", buildings " + cw.MissionBuildingCounter + ", fish " + pc.counterFish + ", zebras " + pc.counterZebra
            + "\nscreens: " + screens;
    }

    static string ShowMenu()
    {
        ShopManager shop = ShopManager.Instance;
        statbox stats = shop.Stats[shop.id];
        return "money " + shop.money + ", vehicle " + shop.id + ", selected " + shop.idStart + ", " + shop.Cost.text + ", button " + shop.buttonShopText.text
            + "\nupgrades: " + string.Join(", ", stats.itemnames.Select((n, i) => n + " level " + stats.itemlvl[i] + "/" + stats.itemlvlmax[i] + " cost " + stats.costs[i]))
            + "\nbar fills: " + string.Join(" ", new[] { shop.barFirst, shop.barSecond, shop.barThird, shop.barFourth }.Select(b => b.fillAmount.ToString("0.0", CultureInfo.InvariantCulture)))
            + "\nbought: " + string.Join(" ", shop.Box.Select(b => b.bought));
    }
}
