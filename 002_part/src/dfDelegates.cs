/*
 * Declares the event handler signatures that take df controls and their event arguments. The
 * dfEventCategory attribute tags each with a category label, and some labels are shared, such as
 * Mouse Input and Properties.
 */
using UnityEngine;

[dfEventCategory("Child Controls")]
public delegate void ChildControlEventHandler(dfControl container, dfControl child);

[dfEventCategory("General")]
public delegate void ControlCallbackHandler(dfControl control);

[dfEventCategory("Mouse Input")]
public delegate void ControlMultiTouchEventHandler(dfControl control, dfTouchEventArgs touchData);

[dfEventCategory("Drag and Drop")]
public delegate void DragEventHandler(dfControl control, dfDragEventArgs dragEvent);

[dfEventCategory("Focus")]
public delegate void FocusEventHandler(dfControl control, dfFocusEventArgs args);

[dfEventCategory("Keyboard Input")]
public delegate void KeyPressHandler(dfControl control, dfKeyEventArgs keyEvent);

[dfEventCategory("Mouse Input")]
public delegate void MouseEventHandler(dfControl control, dfMouseEventArgs mouseEvent);

/// <summary>
/// The generic handlers carry the new value as T. This one names the control, while
/// ValueChangedEventHandler takes any object as the sender.
/// </summary>
[dfEventCategory("Properties")]
public delegate void PropertyChangedEventHandler<T>(dfControl control, T value);

[dfEventCategory("Animation Events")]
public delegate void TweenNotification(dfTweenPlayableBase sender);

[dfEventCategory("Properties")]
public delegate void ValueChangedEventHandler<T>(object sender, T value);

/// <summary>
/// Limited to dfGestureBase types, and the only delegate here without a category.
/// </summary>
public delegate void dfGestureEventHandler<T>(T gesture) where T : dfGestureBase;
