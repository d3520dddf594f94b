// Stand-in for Daikon Forge's dfControl: a GUI control's values, and the mouse events the host gives it, signalled to its GameObject.
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[ExecuteInEditMode]
public abstract class dfControl : MonoBehaviour
{
    [SerializeField] bool isVisible = true, isEnabled = true;
    [SerializeField] float opacity = 1f;
    protected bool isMouseHovering;

    public event MouseEventHandler Click;

    dfControl Parent => transform.parent ? transform.parent.GetComponentInParent<dfControl>() : null;
    // Hidden or disabled parents hide or disable their children.
    public bool IsVisible { get => isVisible && (!Parent || Parent.IsVisible); set => isVisible = value; }
    public bool IsEnabled { get => isEnabled && (!Parent || Parent.IsEnabled); set => isEnabled = value; }
    public void Show() => IsVisible = true;
    public void Hide() => IsVisible = false;
    public void Disable() => IsEnabled = false;
    [field: SerializeField] public Color Color { get; set; } = Color.white;
    public float Opacity { get => opacity; set => opacity = Mathf.Clamp01(value); }
    [field: SerializeField] public Vector2 Size { get; set; }
    public float Height { get => Size.y; set => Size = new Vector2(Size.x, value); }
    [field: SerializeField] public Vector3 RelativePosition { get; set; }
    [field: SerializeField] public int ZOrder { get; set; }
    public virtual bool CanFocus => false;
    // No anchors here: the layout is the stored Size and RelativePosition.
    public void ResetLayout() { }

    public dfGUIManager GetManager()
    {
        var m = GetComponentInParent<dfGUIManager>();
        if (!m) m = FindObjectOfType<dfGUIManager>();
        return m ? m : new GameObject("GUI Manager").AddComponent<dfGUIManager>();
    }

    // A control that is hidden or disabled while hovered loses the mouse.
    public virtual void Update()
    {
        if (isMouseHovering && !Interactive) OnMouseLeave(HostArgs(dfMouseButtons.None, 0));
    }

    protected internal virtual void OnClick(dfMouseEventArgs args)
    {
        Click?.Invoke(this, args);
        Signal("OnClick", this, args);
    }
    protected internal virtual void OnMouseDown(dfMouseEventArgs args) => Signal("OnMouseDown", this, args);
    protected internal virtual void OnMouseMove(dfMouseEventArgs args) => Signal("OnMouseMove", this, args);
    protected internal virtual void OnMouseEnter(dfMouseEventArgs args) { isMouseHovering = true; Signal("OnMouseEnter", this, args); }
    protected internal virtual void OnMouseLeave(dfMouseEventArgs args) { isMouseHovering = false; Signal("OnMouseLeave", this, args); }
    protected internal virtual void OnKeyPress(dfKeyEventArgs args) => Signal("OnKeyPress", this, args);

    // Calls, on each other MonoBehaviour of this GameObject, the method named eventName whose parameters fit args,
    // or else its parameterless one. Returns whether any was called.
    public bool Signal(string eventName, params object[] args)
    {
        bool called = false;
        foreach (var c in GetComponents<MonoBehaviour>())
        {
            if (c == this) continue;
            MethodInfo fit = null, none = null;
            for (var t = c.GetType(); t != null && fit == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != eventName) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) none ??= m;
                    else if (Fits(ps, args)) { fit = m; break; }
                }
            var method = fit ?? none;
            if (method == null) continue;
            try { method.Invoke(c, fit != null ? args : null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            called = true;
        }
        return called;
    }
    static bool Fits(ParameterInfo[] ps, object[] args)
    {
        if (ps.Length != args.Length) return false;
        for (int i = 0; i < ps.Length; i++)
            if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
        return true;
    }

    // Host side: the input the GUI's input manager would route to this control (only while visible, enabled and active).
    bool Interactive => IsVisible && IsEnabled && isActiveAndEnabled;
    dfMouseEventArgs HostArgs(dfMouseButtons buttons, int clicks)
    {
        Vector3 p = Input.mousePosition;
        return new dfMouseEventArgs(this, buttons, clicks, GetManager().RenderCamera.ScreenPointToRay(p), p, 0);
    }
    public void HostClick() { if (Interactive) OnClick(HostArgs(dfMouseButtons.Left, 1)); }
    public void HostMouseMove(Vector2 delta)
    {
        if (!Interactive) return;
        var args = HostArgs(Input.GetMouseButton(0) ? dfMouseButtons.Left : dfMouseButtons.None, 0);
        args.MoveDelta = delta;
        OnMouseMove(args);
    }
    public void HostHover(bool over)
    {
        if (over && !isMouseHovering && Interactive) OnMouseEnter(HostArgs(dfMouseButtons.None, 0));
        else if (!over && isMouseHovering) OnMouseLeave(HostArgs(dfMouseButtons.None, 0));
    }
}
