// Stand-in for Daikon Forge's dfGUIManager: the GUI root with its render camera; tells its controls when the screen size changes.
using UnityEngine;

public class dfGUIManager : MonoBehaviour
{
    [SerializeField] Camera renderCamera;
    Vector2 screen;

    // The camera under the manager, made there if there is none.
    public Camera RenderCamera
    {
        get
        {
            if (!renderCamera) renderCamera = GetComponentInChildren<Camera>();
            if (!renderCamera)
            {
                var go = new GameObject("UI Camera");
                go.transform.parent = transform;
                renderCamera = go.AddComponent<Camera>();
            }
            return renderCamera;
        }
        set => renderCamera = value;
    }

    // Signals OnResolutionChanged(control, previous, current) to every control under it: on its first frame (previous
    // zero) and whenever Screen's size changes.
    public void Update()
    {
        var now = new Vector2(Screen.width, Screen.height);
        if (now == screen) return;
        var previous = screen;
        screen = now;
        foreach (var c in GetComponentsInChildren<dfControl>()) c.Signal("OnResolutionChanged", c, previous, now);
    }
}
