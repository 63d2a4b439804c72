// Stand-in for Unity UI's Graphic, MaskableGraphic, Text and Image: they hold their values and draw nothing;
// measured sizes (preferredWidth, preferredHeight) are 0.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public float preferredWidth { get { return 0f; } }
        public float preferredHeight { get { return 0f; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        // Sizes the image's RectTransform to the sprite's own size.
        public void SetNativeSize()
        {
            if (sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
