// Stand-in for the Unity engine's UI components: plain values, nothing drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = string.Empty; }
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Material material;
        public Color color = new Color(1, 1, 1);
    }
    public class Button : Behaviour { public bool interactable = true; }
    /// <summary>
    /// The value is never clamped, unlike Unity, which keeps it between min and max.
    /// </summary>
    public class Slider : Behaviour { public float value; }
    public class Toggle : Behaviour { public bool isOn; }
    public class InputField : Behaviour { public string text = string.Empty; }
    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize;
        public Vector2 spacing;
    }
    public class LayoutElement : Behaviour { public float preferredHeight; }
}
