/*
 * A button that raises ButtonHeld and signals OnButtonHeld in every Update while the pointer
 * hovers over it. It silences click, key and mouse-down handling and never takes focus.
 */
using UnityEngine;
using System;

[Serializable]
[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Daikon Forge/User Interface/Continuous Notification Button")]
public class dfContinuousButton : dfButton {

    public event MouseEventHandler ButtonHeld;

    public override bool CanFocus {
        get { return false; }
    }

    protected internal override void OnKeyPress(dfKeyEventArgs args) {
        //do nothing.
    }

    protected internal override void OnClick(dfMouseEventArgs args) {
        //do nothing.

    }

    protected internal override void OnMouseDown(dfMouseEventArgs args) {
        //do nothing.
        
    }


    public override void Update() {
        base.Update();
        if (isMouseHovering) {

            Vector3 mousePosition = Input.mousePosition;
            var camera = this.GetManager().RenderCamera;
            var ray = camera.ScreenPointToRay(mousePosition);
            // The event args report the left button with zero clicks and a ray from the current
            // mouse position, whether or not any button is actually down.
            var args = new dfMouseEventArgs(this, dfMouseButtons.Left, 0, ray, mousePosition, 0);

            if (ButtonHeld != null)
                ButtonHeld(this, args);

            this.Signal("OnButtonHeld", this, args);
            }
        }
}
