// Stand-in for Unity UI's layout groups (LayoutGroup, HorizontalOrVerticalLayoutGroup, VerticalLayoutGroup):
// they hold their settings and lay nothing out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
