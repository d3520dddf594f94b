// Stand-ins for Daikon Forge's event arguments and small support types the game's delegates and interfaces name.
using System;
using System.Collections.Generic;
using UnityEngine;

public class dfMouseEventArgs
{
    public dfMouseEventArgs(dfControl source, dfMouseButtons button, int clicks, Ray ray, Vector2 location, float wheel)
    {
        Source = source; Buttons = button; Clicks = clicks; Ray = ray; Position = location; WheelDelta = wheel;
    }
    public dfControl Source { get; }
    public dfMouseButtons Buttons { get; }
    public int Clicks { get; }
    public Ray Ray { get; }
    public Vector2 Position { get; }
    public float WheelDelta { get; }
    public Vector2 MoveDelta { get; set; }
}

/// <summary>
/// Empty in this stub; Daikon Forge's dfKeyEventArgs carries the key code and the character of the
/// press.
/// </summary>
public class dfKeyEventArgs { }

public class dfTouchEventArgs { }
public class dfFocusEventArgs { }
public class dfDragEventArgs { }
public class dfTouchInfo { }
public class dfRenderData { }
public abstract class dfGestureBase : MonoBehaviour { }

public class dfList<T> : List<T> { }

[AttributeUsage(AttributeTargets.All)]
public class dfEventCategoryAttribute : Attribute
{
    public dfEventCategoryAttribute(string category) => Category = category;
    public string Category { get; }
}
