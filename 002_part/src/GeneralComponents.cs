using UnityEngine;

/// <summary>
/// Throws the named event on Start
/// </summary>
public class ThrowEventAtStart : MonoBehaviour
{
    public string eventName;

    // Use this for initialization
    void Start()
    {
        // The short delay lets observers that register in their own Awake or Start be in place
        // before the event is posted.
        Invoke("ThrowEvent", 0.1f);

    }

    void ThrowEvent()
    {
        NotificationCentre.PostNotification(this, eventName);
    }
}

/// <summary>
/// Hides and disables the dfControl attached to the same game object at awake
/// </summary>
public class TouchControls : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        // Starts disabled and hidden. OnHideControls only hides again and never re-enables.
        GetComponent<dfControl>().Disable();
        GetComponent<dfControl>().Hide();
        NotificationCentre.AddObserver(this, StaticGlobals.HideControlsEvent);
    }

    public void OnHideControls()
    {
        GetComponent<dfControl>().Hide();
    }
}

/// <summary>
/// Makes attached object face the main camera but only when visible, saves processor cycles
/// attached to leaves
/// </summary>
public class FaceCamera : MonoBehaviour
{
    void Start()
    {
        // Stays off until the renderer becomes visible. OnBecameVisible and OnBecameInvisible need
        // a Renderer on this object.
        enabled = false;
    }
	
    // Update is called once per frame
    void Update()
    {
        transform.LookAt(Camera.main.transform);
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}

/// <summary>
/// Used by keys to set an explicit way for computer to increment to the next Key ID - used by tutorials
/// </summary>
public class IncrementableRange : PropertyAttribute
{
    public readonly int min;
    public readonly int inc;

    public IncrementableRange(int m, int i)
    {
        this.min = m;
        this.inc = i;
    }
}

/// <summary>
/// Hides the version label attached to the same game object at start
/// </summary>
public class VersionNotification : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        dfLabel label = GetComponent<dfLabel>();

        label.IsVisible = false;
    }
}
