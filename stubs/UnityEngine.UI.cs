// STAND-IN for Unity's UI module, which can't be had here: an Image and a Text hold what they
// would draw, and example/ prints it.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
