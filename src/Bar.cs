using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stat bar: shows the current value over the max as the fill of its Image.
/// </summary>
public class Bar : MonoBehaviour {

	public Image fill;
	public int pmax = 100;
	public int pcur;

	public void SetMax (int max)
	{
		pmax = max;
		fill.fillAmount = (float)pcur / pmax;
	}

	public void SetCurrent (int cur)
	{
		pcur = cur;
		fill.fillAmount = (float)pcur / pmax;
	}

}
