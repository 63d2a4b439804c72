// Stand-in for Unity's Renderer, SpriteRenderer, MeshRenderer, TrailRenderer, LineRenderer and TextMesh:
// they hold their values and draw nothing; bounds are 0.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        /// <summary>
        /// A plain field here, where Unity's getter gives this renderer its own copy of the shared
        /// material.
        /// </summary>
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
        public Font font;
    }
}
