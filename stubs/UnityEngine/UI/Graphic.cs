// Stand-in for Unity UI's Graphic, Text and Image: they hold their values and draw nothing;
// measured sizes (preferredWidth, preferredHeight) are 0.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public float preferredWidth { get { return 0f; } }
        public float preferredHeight { get { return 0f; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        // Sizes the image's RectTransform to the sprite's own size.
        public void SetNativeSize()
        {
            if (sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
