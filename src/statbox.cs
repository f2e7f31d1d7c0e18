/*
 * Holds one vehicle's upgrade data as parallel arrays indexed by slot (name, level, maximum and
 * cost), and ChangeMAx writes each maximum to its label.
 */
using UnityEngine;
using UnityEngine.UI;

public class statbox : MonoBehaviour {




    [Header ("Upgrades")]
    public int[] itemlvlmax;
    public int multiply;

    [Header("Constant variables")]
    public int[] itemlvl;
    public string[] itemnames;

    public int[] costs;

    public Text[] barMax;

   

   



    void Awake ()
    {
        
    }

    public void ChangeMAx ()
    {
        // The format keeps MAX: as literal text, so 5 becomes MAX:5.
        barMax[0].text = (itemlvlmax [0]).ToString("MAX:0");
        barMax[1].text = (itemlvlmax[1]).ToString("MAX:0");
        barMax[2].text = (itemlvlmax[2]).ToString("MAX:0");
        barMax[3].text = (itemlvlmax[3]).ToString("MAX:0");
    }


	
	// Update is called once per frame
	void Update () {


       

	}


}
