// Stand-in for the Unity engine's UI (not the engine itself): texts and images hold what the scripts set.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }
}
