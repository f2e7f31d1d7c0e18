using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A red overlay on the screen: StartFade makes it opaque, then it fades out over FadeTime seconds.
/// </summary>
public class FadeRed : MonoBehaviour {

	public Image image;
	public float FadeTime = 1f;

	public void StartFade ()
	{
		image.color = new Color (1, 0, 0, 1);
	}

	void Update ()
	{
		float a = image.color.a - Time.deltaTime / FadeTime;
		image.color = new Color (1, 0, 0, a < 0 ? 0 : a);
	}

}
