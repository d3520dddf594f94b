// Stand-in for Daikon Forge's dfFollowObject: keeps its control at the screen point of the attached object, sorted by dfFollowObjectSorter.
using UnityEngine;

public class dfFollowObject : MonoBehaviour
{
    public Camera mainCamera;
    public GameObject attach;
    public Vector3 offset;

    // The sorter reads the camera, the attached object and the control on this object.
    bool Ready => attach && mainCamera && GetComponent<dfControl>();
    public void OnEnable() { if (Ready) dfFollowObjectSorter.Register(this); }
    public void OnDisable() => dfFollowObjectSorter.Unregister(this);

    // GUI coordinates have y down from the top of the screen.
    public void LateUpdate()
    {
        if (!Ready) { dfFollowObjectSorter.Unregister(this); return; }
        dfFollowObjectSorter.Register(this);
        var p = mainCamera.WorldToScreenPoint(attach.transform.position + offset);
        GetComponent<dfControl>().RelativePosition = new Vector3(p.x, Screen.height - p.y);
    }
}
