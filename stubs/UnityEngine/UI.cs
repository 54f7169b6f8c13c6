// Stand-in for UnityEngine.UI: graphics, images, texts, buttons, scroll views, canvases and layout
// groups hold what the scripts set; a button press raises onClick.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        float alpha = 1;
        public void SetAlpha(float a) => alpha = a;
        public float GetAlpha() => alpha;
        public void SetColor(Color c) => alpha = c.a;
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class Font : Object { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        Color colorValue = Color.white;
        public virtual Color color { get => colorValue; set => colorValue = value; }
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        public Canvas canvas => GetComponentInParent<Canvas>();

        // The fade is done at once: nothing is drawn, only the alpha is kept.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
        /// <summary>
        /// Only the target's alpha is kept, at once, even with useAlpha false; Unity fades the
        /// colour over the duration.
        /// </summary>
        public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) => canvasRenderer.SetColor(target);
        /// <summary>
        /// SetNativeSize does nothing here; Unity sizes the rect to the sprite's pixels.
        /// </summary>
        public virtual void SetNativeSize() { }
        public void SetAllDirty() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => overrideValue ?? sprite; set => overrideValue = value; }
        Sprite overrideValue;
        public float fillAmount { get; set; } = 1;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public bool preserveAspect { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }
        public Texture mainTexture => sprite?.texture;
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
        public bool resizeTextForBestFit { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public SpriteState spriteState { get; set; }
        public Animator animator => GetComponent<Animator>();
        public void Select() => EventSystem.current.SetSelectedGameObject(gameObject);
        public bool IsInteractable() => interactable;
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, disabledColor = Color.gray, colorMultiplier = 1, fadeDuration = 0.1f };
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, disabledSprite;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) onClick.Invoke();
        }
        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        bool on;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public ToggleGroup group { get; set; }
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(on); } }
        /// <summary>
        /// The group is ignored, so other toggles in it stay on; Unity switches them off.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (IsActive() && interactable) isOn = !isOn; }
        public class ToggleEvent : UnityEvent<bool> { }
    }

    public class ToggleGroup : UIBehaviour { }

    public class Slider : Selectable
    {
        float v;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        /// <summary>
        /// wholeNumbers is not applied here; Unity rounds the value when it is set.
        /// </summary>
        public float value { get => v; set { float c = Mathf.Clamp(value, minValue, maxValue); if (c == v) return; v = c; onValueChanged.Invoke(v); } }
        public float normalizedValue { get => Mathf.InverseLerp(minValue, maxValue, value); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
        public class SliderEvent : UnityEvent<float> { }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// The value is stored unclamped; Unity keeps it within 0 to 1.
        /// </summary>
        public float value { get; set; }
        public float size { get; set; }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        /// <summary>
        /// The normalized positions are only stored and the content is not moved, unlike Unity.
        /// </summary>
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
        }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public void StopMovement() => velocity = Vector2.zero;
        public class ScrollRectEvent : UnityEvent<Vector2> { }
    }

    public class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }
    public class Outline : UIBehaviour { public Color effectColor { get; set; } }
    public class Shadow : UIBehaviour { public Color effectColor { get; set; } }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
        protected virtual void OnRectTransformDimensionsChange() { }

        // Unity sets the active children out when the canvas is next drawn; here, at the end of
        // each frame, from the upper left corner inside the padding.
        void LateUpdate()
        {
            Rect area = ((RectTransform)transform).rect;
            Place(transform.children.Where(c => c.gameObject.activeSelf).Cast<RectTransform>().ToList(), new Vector2(area.xMin + padding.left, area.yMax - padding.top));
        }

        internal virtual void Place(List<RectTransform> children, Vector2 corner) { }
    }

    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;
    }

    // A row of the children at their own widths, each centred on the row's middle.
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        /// <summary>
        /// childAlignment, childForceExpandWidth and childForceExpandHeight are not used here,
        /// though in Unity they shape the row.
        /// </summary>
        internal override void Place(List<RectTransform> children, Vector2 corner)
        {
            float x = corner.x;
            foreach (RectTransform child in children)
            {
                child.localPosition = new Vector3(x + child.sizeDelta.x / 2, ((RectTransform)transform).rect.center.y, 0);
                x += child.sizeDelta.x + spacing;
            }
        }
    }

    /// <summary>
    /// No placement is made for this group, so its children stay where they are; Unity stacks them
    /// in a column.
    /// </summary>
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    // Rows of constraintCount cells (Unity's fixed column count), each child sized to a cell.
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        /// <summary>
        /// The fixed column count is always used here; Unity's default constraint is flexible,
        /// fitting as many columns as the width allows.
        /// </summary>
        public int constraintCount { get; set; } = 2;

        internal override void Place(List<RectTransform> children, Vector2 corner)
        {
            for (int index = 0; index < children.Count; index++)
            {
                children[index].sizeDelta = cellSize;
                children[index].localPosition = new Vector3(corner.x + (index % constraintCount) * (cellSize.x + spacing.x) + cellSize.x / 2,
                    corner.y - (index / constraintCount) * (cellSize.y + spacing.y) - cellSize.y / 2, 0);
            }
        }
    }

    public class ContentSizeFitter : UIBehaviour { }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Nothing is rebuilt at once; layout groups place their children only in their LateUpdate.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
