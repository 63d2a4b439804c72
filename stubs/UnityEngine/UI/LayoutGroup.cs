// Stand-in for Unity UI's VerticalLayoutGroup: it holds its spacing and lays nothing out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UIBehaviour
    {
        public float spacing;
    }
}
