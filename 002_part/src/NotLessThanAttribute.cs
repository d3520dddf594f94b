using UnityEngine;

/// <summary>
/// Marks a serialized number field that must not go below min. Unity uses it only through a matching PropertyDrawer.
/// </summary>
public class NotLessThanAttribute : PropertyAttribute {

    public readonly float min;

    public NotLessThanAttribute(float min) {
        this.min = min;
    }
}
