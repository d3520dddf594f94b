/*
 * A dfButton whose key press handler does nothing.
 */
using UnityEngine;

public class dfNoKeyboardButton : dfButton {

    protected internal override void OnKeyPress(dfKeyEventArgs args) {
        //do nothing.
    }

}
