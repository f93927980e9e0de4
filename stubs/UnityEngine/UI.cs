// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the components keep their values
// and raise their events; nothing is drawn. Text measures itself: longest line * fontSize/2 wide,
// lines * fontSize*1.2 high.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only a `using` of this namespace is in the game; nothing in it is called.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }

        public void SetNativeSize()
        {
            // Always 100 x 100 in this stub, unlike Unity, which sets the size to the sprite's own
            // pixel size.
            if (sprite != null) rectTransform.sizeDelta = new Vector2(100, 100);
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
        public int fontSize { get; set; } = 14;
        string[] Lines { get { return (text ?? string.Empty).Split('\n'); } }
        public float preferredWidth { get { return Lines.Max(l => l.Length) * fontSize / 2f; } }
        public float preferredHeight { get { return Lines.Length * fontSize * 1.2f; } }
    }

    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        Image _image;
        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }

        /// <summary>The Image assigned to it, else the Image on its own object.</summary>
        public Image image { get { return _image != null ? _image : GetComponent<Image>(); } set { _image = value; } }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public class Scrollbar : Selectable { }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        string _text = string.Empty;
        public OnChangeEvent onValueChange { get; set; } = new OnChangeEvent();

        /// <summary>Setting a new value raises onValueChange.</summary>
        public string text
        {
            get { return _text; }
            set
            {
                value = value ?? string.Empty;
                if (value == _text) return;
                _text = value;
                onValueChange.Invoke(value);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
    }

    /// <summary>
    /// Only keeps its settings: children are never arranged into cells here, unlike Unity, which
    /// positions them by these values.
    /// </summary>
    public class GridLayoutGroup : MonoBehaviour
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
        public RectOffset padding { get; set; } = new RectOffset();
    }
}
