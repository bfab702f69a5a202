using UnityEngine;

public class FigInputResponder : MonoBehaviour {

    //these functions will be overridden upon use, here because they may be called regardless.
    public virtual void InputMovement(Vector3 inInputMovement) { }
    public virtual void InputMovement(Vector3 inInputMovement, bool inActivated) { }

    public virtual void ButtonPress(string inID, FigButton inButton) { }
    public virtual void ButtonRelease(string inID, FigButton inButton) { }
    public virtual void ButtonHighlight(string inID, FigButton inButton) { }
}
