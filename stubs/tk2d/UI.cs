// Plain stand-in for 2D Toolkit (UI: items, buttons, toggles, scrollbars, progress bars, text input), written from the game's callers.
using System;
using System.Linq;
using UnityEngine;

/// <summary>Owns tk2d UI input. While an instance exists and is disabled, no tk2dUIItem takes input.</summary>
public class tk2dUIManager : MonoBehaviour
{
    private static tk2dUIManager instance;

    public static tk2dUIManager Instance
    {
        get
        {
            if (instance == null) instance = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
            return instance;
        }
    }

    public static tk2dUIManager Instance__NoCreate
    {
        get { return instance; }
    }

    /// <summary>The collider that the pointer hits before `target` at the target's point, or null when the target takes
    /// the pointer. The UI camera (the UI layer, 5) casts before the scene's camera (the other layers); within a camera
    /// the nearest collider (lowest z of its centre) is hit, and colliders no nearer than the target (its collider, or
    /// itself) lie beside or behind it. Colliders of the target and its children don't count.</summary>
    public static Collider InFrontOf(GameObject target)
    {
        const int uiLayer = 5;
        bool ui = target.layer == uiLayer;
        var own = target.GetComponent<Collider>();
        float depth = own != null && own.enabled ? own.bounds.center.z : target.transform.position.z;
        return Physics.RaycastAll(target.transform.position, Vector3.forward, float.PositiveInfinity)
            .Select(hit => hit.collider)
            .Where(c => !IsIn(c.transform, target.transform))
            .Where(c => (c.gameObject.layer == uiLayer && !ui) || ((c.gameObject.layer == uiLayer) == ui && c.bounds.center.z < depth - 0.001f))
            .OrderBy(c => c.gameObject.layer == uiLayer ? 0 : 1).ThenBy(c => c.bounds.center.z)
            .FirstOrDefault();
    }

    private static bool IsIn(Transform t, Transform root)
    {
        for (; t != null; t = t.parent)
            if (t == root) return true;
        return false;
    }

    private void Awake()
    {
        if (instance == null) instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this) instance = null;
    }
}

/// <summary>A clickable UI item. Input arrives through the Simulate* methods (the host's click/hover commands):
/// a press fires OnDown, its release fires OnUp, then OnClick/OnClickUIItem, then OnRelease, each followed by
/// the send-message to sendMessageTarget that Unity's Inspector would set. A disabled item does nothing.</summary>
public class tk2dUIItem : MonoBehaviour
{
    [field: NonSerialized] public event Action OnDown;
    [field: NonSerialized] public event Action OnUp;
    [field: NonSerialized] public event Action OnClick;
    [field: NonSerialized] public event Action<tk2dUIItem> OnClickUIItem;
    [field: NonSerialized] public event Action OnRelease;
    [field: NonSerialized] public event Action OnHoverOver;
    [field: NonSerialized] public event Action OnHoverOut;

    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnReleaseMethodName = "";

    [field: NonSerialized] public bool IsPressed { get; private set; }
    [field: NonSerialized] public bool IsHovered { get; private set; }

    /// <summary>True when the item takes input: enabled, active in the hierarchy, the UI manager (if any) enabled,
    /// and no disabled tk2dSpriteButton on the same object.</summary>
    public bool TakesInput
    {
        get
        {
            if (this == null || !enabled || !gameObject.activeInHierarchy) return false;
            var manager = tk2dUIManager.Instance__NoCreate;
            if (manager != null && !manager.enabled) return false;
            var button = GetComponent<tk2dSpriteButton>();
            return button == null || button.ButtonState != tk2dSpriteButton.eButtonState.kDisabled;
        }
    }

    /// <summary>A full press: down, then release over the item (up, click, release).</summary>
    public void SimulateClick()
    {
        if (!TakesInput) return;
        SimulateDown();
        SimulateRelease();
    }

    /// <summary>Press and hold.</summary>
    public void SimulateDown()
    {
        if (!TakesInput) return;
        IsPressed = true;
        if (OnDown != null) OnDown();
        Send(SendMessageOnDownMethodName);
    }

    /// <summary>Let go over the item after SimulateDown: up, click, release.</summary>
    public void SimulateRelease()
    {
        if (!IsPressed) return;
        IsPressed = false;
        if (!TakesInput) return;
        if (OnUp != null) OnUp();
        Send(SendMessageOnUpMethodName);
        if (OnClick != null) OnClick();
        if (OnClickUIItem != null) OnClickUIItem(this);
        Send(SendMessageOnClickMethodName);
        if (OnRelease != null) OnRelease();
        Send(SendMessageOnReleaseMethodName);
    }

    public void SimulateHoverOver()
    {
        if (!TakesInput || IsHovered) return;
        IsHovered = true;
        if (OnHoverOver != null) OnHoverOver();
    }

    public void SimulateHoverOut()
    {
        if (!IsHovered) return;
        IsHovered = false;
        if (TakesInput && OnHoverOut != null) OnHoverOut();
    }

    private void Send(string methodName)
    {
        if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
            sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>A sprite button's state. kDisabled makes the tk2dUIItem on the same object ignore input.</summary>
public class tk2dSpriteButton : MonoBehaviour
{
    public enum eButtonState { kNormal, kDisabled }

    [SerializeField] private eButtonState buttonState = eButtonState.kNormal;

    public eButtonState ButtonState
    {
        get { return buttonState; }
        set { buttonState = value; }
    }
}

/// <summary>A toggle: a click on its tk2dUIItem flips IsOn and sends SendMessageOnToggleMethodName(this)
/// to sendMessageTarget. Setting IsOn from code sends nothing.</summary>
public class tk2dUIToggleButton : MonoBehaviour
{
    public tk2dUIItem uiItem;
    public GameObject sendMessageTarget;
    public string SendMessageOnToggleMethodName = "";
    [SerializeField] private bool isOn;
    [NonSerialized] private tk2dUIItem hooked;

    public bool IsOn
    {
        get { return isOn; }
        set { isOn = value; }
    }

    private void OnEnable() { Hook(); }
    private void Start() { Hook(); }

    private void OnDisable()
    {
        if (hooked != null) hooked.OnClick -= Toggle;
        hooked = null;
    }

    private void Hook()
    {
        if (hooked != null) hooked.OnClick -= Toggle;
        hooked = uiItem != null ? uiItem : GetComponent<tk2dUIItem>();
        if (hooked == null) return;
        hooked.OnClick -= Toggle;   // subscribe once
        hooked.OnClick += Toggle;
    }

    private void Toggle()
    {
        isOn = !isOn;
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnToggleMethodName))
            sendMessageTarget.SendMessage(SendMessageOnToggleMethodName, this, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>A scrollbar with a Value from 0 to 1. Setting Value from code sends nothing; SimulateScroll
/// (a drag by the user) sets it and sends SendMessageOnScrollMethodName(this) to sendMessageTarget. The optional
/// highlightProgressBar follows Value.</summary>
public class tk2dUIScrollbar : MonoBehaviour
{
    public tk2dUIItem thumbBtn;
    public tk2dUIProgressBar highlightProgressBar;
    public GameObject sendMessageTarget;
    public string SendMessageOnScrollMethodName = "";
    [SerializeField] private float value;

    public float Value
    {
        get { return value; }
        set
        {
            this.value = Mathf.Clamp(value, 0f, 1f);
            if (highlightProgressBar != null) highlightProgressBar.Value = this.value;
        }
    }

    public void SimulateScroll(float newValue)
    {
        if (this == null || !enabled || !gameObject.activeInHierarchy) return;
        Value = newValue;
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnScrollMethodName))
            sendMessageTarget.SendMessage(SendMessageOnScrollMethodName, this, SendMessageOptions.DontRequireReceiver);
    }
}

public enum ProgreesBarType { Horizontal, Vertical }

/// <summary>A progress bar with a Value from 0 to 1 that fills along progreesBarType; the optional scalableBar's
/// x scale is set to Value.</summary>
public class tk2dUIProgressBar : MonoBehaviour
{
    public ProgreesBarType progreesBarType = ProgreesBarType.Horizontal;
    public Transform scalableBar;
    [SerializeField] private float value;

    public float Value
    {
        get { return value; }
        set
        {
            this.value = Mathf.Clamp(value, 0f, 1f);
            if (scalableBar != null) scalableBar.localScale = new Vector3(this.value, scalableBar.localScale.y, scalableBar.localScale.z);
        }
    }
}

/// <summary>A text field; the host's "type" command sets Text. emptyDisplayText is shown while Text is empty.</summary>
public class tk2dUITextInput : MonoBehaviour
{
    public string emptyDisplayText = "";
    [SerializeField] private string text = "";

    public string Text
    {
        get { return text; }
        set { text = value ?? ""; }
    }
}

/// <summary>A vertically scrolled area. MeasureContentLength is the height spanned by the active sprites and
/// texts under contentContainer.</summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
    public GameObject contentContainer;
    [SerializeField] private float visibleAreaLength = 1f;
    [SerializeField] private float contentLength = 1f;

    public float VisibleAreaLength
    {
        get { return visibleAreaLength; }
        set { visibleAreaLength = value; }
    }

    public float ContentLength
    {
        get { return contentLength; }
        set { contentLength = Mathf.Max(0f, value); }
    }

    public float MeasureContentLength()
    {
        if (contentContainer == null) return 0f;
        float originY = contentContainer.transform.position.y;
        bool any = false;
        float top = 0f, bottom = 0f;
        foreach (var sprite in contentContainer.GetComponentsInChildren<tk2dBaseSprite>())
            if (sprite.gameObject.activeInHierarchy)
                Span(sprite.transform.position.y - originY, sprite.GetBounds(), ref any, ref top, ref bottom);
        foreach (var label in contentContainer.GetComponentsInChildren<tk2dTextMesh>())
            if (label.gameObject.activeInHierarchy)
                Span(label.transform.position.y - originY, label.GetEstimatedMeshBoundsForString(label.text), ref any, ref top, ref bottom);
        return any ? top - bottom : 0f;
    }

    private static void Span(float y, Bounds b, ref bool any, ref float top, ref float bottom)
    {
        float hi = y + b.center.y + b.size.y / 2f, lo = y + b.center.y - b.size.y / 2f;
        top = any ? Mathf.Max(top, hi) : hi;
        bottom = any ? Mathf.Min(bottom, lo) : lo;
        any = true;
    }
}
