/*
 * Keeps one persistent input hub that merges TouchScript touches, an iCade controller read through
 * iCadeBinding, and Unity's named input into button, axis and touch events for FigTouchable
 * objects. Touchables register into six layers. A touch goes to the first touchable, lowest layer
 * first, whose IsBeingTouched accepts it; later moves, drags and releases then follow the finger
 * ID stored on that touchable. Each frame Update refreshes the controller button states before
 * driving hold, hotkey and Accept events, so the static GetButton and GetButtonDown queries see
 * current states. The static iCadeActive flag turns on with controller or Unity input and off on
 * any finger down, and iCadeActivateEvent fires on each change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FigInputManager : MonoBehaviour
{
    /// <summary>
    /// Minimum seconds between repeated true results from GetAxisAsButton while an axis stays
    /// pushed; see the trace there.
    /// </summary>
    private const float axisAsButtonRepeatDelay = 0.15f;
    private static FigInputManager _instance;

    public bool mogaButtonRegistered = false;

    public Camera HUDCamera;

    public FigTouchable touchableWorld;

    /// <summary>
    /// Indexed by casting FigInputLayer and created by Start. Index 0 is checked first for new
    /// touches, and the last index holds touchableWorld, so the world gets a touch only when no
    /// other touchable claims it.
    /// </summary>
    List<FigTouchable>[] layers;
    int layerNum = 6;

    /// <summary>
    /// Set when a draggable touchable starts dragging. While it is set, other fingers are ignored
    /// and Update skips hold, hotkey and Accept processing until that finger lifts.
    /// </summary>
    FigTouchable draggingTouchable;

    /// <summary>
    /// When true, GetButton and GetButtonDown return false, the finger handlers return at once, and
    /// Update releases held touchables.
    /// </summary>
    public bool pauseInput = false;

    /// <summary>
    /// While true, every iCade button state reads as held, as if all buttons were pressed.
    /// </summary>
    public bool testiCadeActivate = false;
    /// <summary>
    /// True in controller mode and false in touch mode. HideButtons, UpdateState and finger down
    /// change it, each firing iCadeActivateEvent with the new value.
    /// </summary>
    public static bool iCadeActive = false;

    public delegate void iCadeActivateDelegate(bool inActivate);
    public static event iCadeActivateDelegate iCadeActivateEvent;

    /// <summary>
    /// Values run 0 to 11 in declaration order. Start relies on this to fill iCadeStates, so
    /// iCadeStates[(int)button] is that button's state.
    /// </summary>
    [Serializable]
    public enum iCadeButton
    {
        JoystickUp,
        JoystickRight,
        JoystickDown,
        JoystickLeft,
        ButtonA,
        ButtonB,
        ButtonC,
        ButtonD, 
        ButtonE,
        ButtonF,
        ButtonG,
        ButtonH
    }

    /// <summary>
    /// Turns the level iCadeBinding reports for one button into held and just-pressed flags.
    /// UpdateState must run exactly once per frame for initialDown to mean pressed this frame.
    /// </summary>
    [Serializable]
    public class iCadeButtonState
    {
        public iCadeButton button;
        public bool isDown;
        public bool initialDown;

        public void UpdateState()
        {
            bool isActive = false;
            switch (button)
            {
                case iCadeButton.JoystickUp:
                    isActive = iCadeBinding.state.JoystickUp;
                    break;

                case iCadeButton.JoystickDown:
                    isActive = iCadeBinding.state.JoystickDown;
                    break;

                case iCadeButton.JoystickRight:
                    isActive = iCadeBinding.state.JoystickRight;
                    break;

                case iCadeButton.JoystickLeft:
                    isActive = iCadeBinding.state.JoystickLeft;
                    break;

                case iCadeButton.ButtonA:
                    isActive = iCadeBinding.state.ButtonA;
                    break;

                case iCadeButton.ButtonB:
                    isActive = iCadeBinding.state.ButtonB;
                    break;

                case iCadeButton.ButtonC:
                    isActive = iCadeBinding.state.ButtonC;
                    break;

                case iCadeButton.ButtonD:
                    isActive = iCadeBinding.state.ButtonD;
                    break;

                case iCadeButton.ButtonE:
                    isActive = iCadeBinding.state.ButtonE;
                    break;

                case iCadeButton.ButtonF:
                    isActive = iCadeBinding.state.ButtonF;
                    break;

                case iCadeButton.ButtonG:
                    isActive = iCadeBinding.state.ButtonG;
                    break;

                case iCadeButton.ButtonH:
                    isActive = iCadeBinding.state.ButtonH;
                    break;

            }

            if (isActive || instance.testiCadeActivate)
            {
                if (!iCadeActive)
                {
                    iCadeActive = true;
                    if (iCadeActivateEvent != null)
                    {
                        iCadeActivateEvent(true);
                    }
                }
                
                // initialDown is true only on the first update that sees the button down. Example:
                // down on frames 1 to 3 gives initialDown true, false, false with isDown true on
                // all three; being up on frame 4 clears both.
                if (!isDown)
                {
                    isDown = true;
                    initialDown = true;
                }
                else
                {
                    initialDown = false;
                }
            }
            else
            {
                isDown = false;
                initialDown = false;
            }
        }
    }

    /// <summary>
    /// One entry per iCadeButton, filled by Start and null until then, so the static button queries
    /// need Start to have run.
    /// </summary>
    public static iCadeButtonState[] iCadeStates;

    public void OnEnable()
    {
        TouchScript.TouchManager.Instance.TouchesBegan += TouchScript_To_FingerGesturesDown;
        TouchScript.TouchManager.Instance.TouchesMoved += TouchScript_To_FingerGesturesMove;
        TouchScript.TouchManager.Instance.TouchesEnded += TouchScript_To_FingerGesturesUp;
        TouchScript.TouchManager.Instance.TouchesCancelled += TouchScript_To_FingerGesturesUp;

    }

    public void OnDisable()
    {
        if (TouchScript.TouchManager.Instance == null)
        {
            return;
        }

        TouchScript.TouchManager.Instance.TouchesBegan -= TouchScript_To_FingerGesturesDown;
        TouchScript.TouchManager.Instance.TouchesMoved -= TouchScript_To_FingerGesturesMove;
        TouchScript.TouchManager.Instance.TouchesEnded -= TouchScript_To_FingerGesturesUp;
        TouchScript.TouchManager.Instance.TouchesCancelled -= TouchScript_To_FingerGesturesUp;
    }

    public void Awake()
    {
        // Keeps the manager, its registered layers and its state alive across scene loads.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Makes Start run its setup once, because RegisterTouchable and UnregisterTouchable call it to
    /// make sure the layers exist before Unity runs Start.
    /// </summary>
    bool inited = false;
    public void Start()
    {
        if (!inited)
        {
            inited = true;
            layers = new List<FigTouchable>[layerNum];
            for (int i = 0; i < layerNum; i++)
            {
                //make all the lists
                layers[i] = new List<FigTouchable>();
            }

            if (touchableWorld != null)
                layers[layerNum - 1].Add(touchableWorld);

            iCadeBinding.setActive(true);

            // One state per enum value; the cast in the loop gives entry i the button whose value
            // is i.
            iCadeStates = new iCadeButtonState[Enum.GetValues(typeof(iCadeButton)).Length];

            for(int i = 0; i < Enum.GetValues(typeof(iCadeButton)).Length; i++)
            {
                iCadeStates[i] = new iCadeButtonState();
                iCadeStates[i].button = (iCadeButton)i;
            }
        }

    }

    /// <summary>
    /// Maps a logical input name to the iCade buttons that satisfy it. Unmapped names return null,
    /// so callers fall back to Unity input alone. Accept takes any of four face buttons, which
    /// Fire1 and Fire2 split into two pairs.
    /// </summary>
    static iCadeButton[] GetiCadeButtonIDsForString(string inString)
    {
        iCadeButton[] buttonIDs = null; 

        switch (inString)
        {
            case "Accept":
                buttonIDs = new iCadeButton[4] { iCadeButton.ButtonB, iCadeButton.ButtonC, iCadeButton.ButtonD, iCadeButton.ButtonA };
                break;
            case "Escape":
                buttonIDs = new iCadeButton[1] { iCadeButton.ButtonG };
                break;
            case "Back":
                buttonIDs = new iCadeButton[1] { iCadeButton.ButtonB };
                break;
            case "Fire1":
                buttonIDs = new iCadeButton[2] { iCadeButton.ButtonB, iCadeButton.ButtonC };
                break;
            case "Fire2":
                buttonIDs = new iCadeButton[2] { iCadeButton.ButtonD, iCadeButton.ButtonA };
                break;
            case "MenuLeft":
                buttonIDs = new iCadeButton[1] { iCadeButton.JoystickLeft };
                break;
            case "MenuRight":
                buttonIDs = new iCadeButton[1] { iCadeButton.JoystickRight };
                break;
            case "MenuUp":
                buttonIDs = new iCadeButton[1] { iCadeButton.JoystickUp };
                break;
            case "MenuDown":
                buttonIDs = new iCadeButton[1] { iCadeButton.JoystickDown };
                break;

        }

        return buttonIDs;
    }

    /// <summary>
    /// Returns -1 or 1 when a digital source is pressed, checking Unity's Menu buttons before the
    /// iCade joystick; otherwise it returns Unity's analog axis value. Any non-zero result enters
    /// controller mode through HideButtons. Example: holding MenuLeft and iCade joystick right
    /// together gives -1, because MenuLeft is checked first.
    /// </summary>
    public static float GetAxis(string inString)
    {
        switch (inString)
        {
            case "Horizontal":

                if(Input.GetButton("MenuLeft"))
                {
                    HideButtons();
                    return -1;
                }
                else if (Input.GetButton("MenuRight"))
                {
                    HideButtons();
                    return 1;
                }
                else if (iCadeBinding.state.JoystickRight)
                {
                    HideButtons();
                    return 1;
                }
                else if (iCadeBinding.state.JoystickLeft)
                {
                    HideButtons();
                    return -1;
                }

                float axisValue = Input.GetAxis(inString);
                if (axisValue != 0)
                    HideButtons();
                return axisValue;

            case "Vertical":
                
                if(Input.GetButton("MenuUp"))
                {
                    HideButtons();
                    return 1;
                }
                else if (Input.GetButton("MenuDown"))
                {
                    HideButtons();
                    return -1;
                }
                else if (iCadeBinding.state.JoystickUp)
                {
                    HideButtons();
                    return 1;
                }
                else if (iCadeBinding.state.JoystickDown)
                {
                    HideButtons();
                    return -1;
                }

                float multiplier = 1;
                float verticalAxisValue = Input.GetAxis(inString) * multiplier;
                if (verticalAxisValue != 0)
                    HideButtons();
                return verticalAxisValue;

            default:
                float value = Input.GetAxis(inString);
                if (value != 0)
                    HideButtons();
                return value;
        }
    }

    /// <summary>
    /// Enters controller mode and fires iCadeActivateEvent(true) only on the change from touch
    /// mode, so repeated calls during one press raise the event once.
    /// </summary>
    static void HideButtons()
    {
        if (!iCadeActive)
        {
            iCadeActive = true;
            if (iCadeActivateEvent != null)
            {
                iCadeActivateEvent(true);
            }
        }
    }

    /// <summary>
    /// Checks the iCade buttons mapped to the name first, then Unity's button of the same name.
    /// Only a Unity press calls HideButtons, since UpdateState already sets controller mode for
    /// iCade presses.
    /// </summary>
    public static bool GetButton(string inString)
    {
        if (instance.pauseInput)
        {
            return false;
        }

        iCadeButton[] iCadeButtonIDs = GetiCadeButtonIDsForString(inString);
        if(iCadeButtonIDs != null)
        {
            foreach(iCadeButton id in iCadeButtonIDs)
            {
                if(iCadeStates[(int)id].isDown)
                {
                    return true;
                }
            }
        }

        bool value = Input.GetButton(inString);
        if(value)
        {
            HideButtons();
        }

        return value;
    }

    /// <summary>
    /// Last Time.time, in seconds, at which each Menu name fired as a button. Entries are kept
    /// after the axis returns to rest.
    /// </summary>
    static Dictionary<string, double> axisAsButtonDict = new Dictionary<string, double>();

    /// <summary>
    /// Treats a Menu direction as pressed when the matching axis passes 0.2 in that direction, then
    /// allows one true result per axisAsButtonRepeatDelay. Example: with the axis held right, calls
    /// at 1.00, 1.10 and 1.16 seconds return true, false, true, storing 1.00 and then 1.16. Because
    /// entries stay, pushing again within 0.15 s of the last true result also returns false.
    /// </summary>
    static bool GetAxisAsButton(string inString)
    {
        bool firingAxisAsButton = false;
        switch (inString)
        {
            case "MenuUp":
                if (GetAxis("Vertical") >= 0.2f)
                    firingAxisAsButton = true;
                break;

            case "MenuDown":
                if (GetAxis("Vertical") <= -0.2f)
                    firingAxisAsButton = true;
                break;

            case "MenuLeft":
                if (GetAxis("Horizontal") <= -0.2f)
                    firingAxisAsButton = true;
                break;

            case "MenuRight":
                if (GetAxis("Horizontal") >= 0.2f)
                    firingAxisAsButton = true;
                break;

        }

        if (!firingAxisAsButton)
            return firingAxisAsButton;

        if (!axisAsButtonDict.ContainsKey(inString))
        {
            axisAsButtonDict.Add(inString, Time.time);
            return true;
        }
        else if (Time.time - axisAsButtonDict[inString] >= axisAsButtonRepeatDelay)
        {
            axisAsButtonDict[inString] = Time.time;
            return true;
        }

            return false;
    }

    /// <summary>
    /// Returns true on the first frame a mapped iCade button goes down. The four Menu names go
    /// through GetAxisAsButton, so they repeat while held instead of firing once; other names use
    /// Input.GetButtonDown.
    /// </summary>
    public static bool GetButtonDown(string inString)
    {
        if (instance.pauseInput)
        {
            return false;
        }

        iCadeButton[] iCadeButtonIDs = GetiCadeButtonIDsForString(inString);
        if (iCadeButtonIDs != null)
        {
            foreach (iCadeButton id in iCadeButtonIDs)
            {
                if (iCadeStates[(int)id].initialDown)
                {
                    return true;
                }
            }
        }

        switch (inString)
        {
            case "MenuUp":
            case "MenuDown":
            case "MenuLeft":
            case "MenuRight":
                return GetAxisAsButton(inString);  
          
            default:
                return Input.GetButtonDown(inString);
        }

        
    }

    void Update()
    {
        // Controller states are refreshed before touchables are processed, so the hotkey checks
        // below see this frame's iCade input.
        iCadeBinding.updateState();
        foreach(iCadeButtonState state in iCadeStates)
        {
            state.UpdateState();
        }

        if (draggingTouchable == null)
        {
            for (int i = 0; i < layerNum; i++)
            {
                List<FigTouchable> layer = layers[i];

                // Iterates a copy so that a list change made inside the callbacks does not break
                // the enumeration; changing a List during foreach throws.
                List<FigTouchable> layerClone = new List<FigTouchable>();

                layerClone.AddRange(layer);

                foreach (FigTouchable touchable in layerClone)
                {
                    if (touchable.active)
                    {
                        if (touchable.isDown)
                        {
                            // fingerID -10 marks a touchable pressed by its hotkey rather than by
                            // a finger, and -1 marks one not held. While input is paused,
                            // GetButton returns false, so a hotkey-held touchable is released here
                            // too.
                            if (touchable.fingerID == -10)
                            {
                                if (touchable.unityHotKey != string.Empty || pauseInput)
                                {
                                    if (!FigInputManager.GetButton(touchable.unityHotKey))
                                    {
                                        touchable.TouchRelease();
                                        touchable.isDown = false;
                                        touchable.fingerID = -1;
                                    }
                                }
                            }
                            else if (pauseInput)
                            {
                                // Finger up events are ignored while paused, so finger-held
                                // touchables are released here instead.
                                touchable.TouchRelease();
                                touchable.isDown = false;
                                touchable.fingerID = -1;
                            }
                            else
                            {
                                // Sent every frame the touchable stays held by a finger.
                                touchable.TouchHold();
                            }
                        }
                        else
                        {
                            bool presssedUsingHotkey = false;
                            if (touchable.unityHotKey != string.Empty && !pauseInput && FigInputManager.GetButton(touchable.unityHotKey))
                            {
                                // A hotkey press has no screen position, so it is reported at
                                // (0,0).
                                touchable.TouchPress(new Vector2(0, 0));
                                touchable.isDown = true;
                                touchable.fingerID = -10;
                                presssedUsingHotkey = true;
                            }

                            // Accept fires on a highlighted touchable when Fire1 goes down this
                            // frame, unless its hotkey pressed it in the same frame.
                            if (!presssedUsingHotkey && !pauseInput && touchable.highlighted && FigInputManager.GetButtonDown("Fire1"))
                            {
                                touchable.Accept();
                            }

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Forwards TouchScript events one touch point at a time to the finger handlers below;
    /// cancelled touches are handled as lifts.
    /// </summary>
    void TouchScript_To_FingerGesturesDown(object inSender, TouchScript.Events.TouchEventArgs inArgs)
    {
        foreach (TouchScript.TouchPoint touch in inArgs.TouchPoints)
        {
            FingerGestures_OnFingerDown(touch.Id, touch.Position);
        }
    }

    void TouchScript_To_FingerGesturesUp(object inSender, TouchScript.Events.TouchEventArgs inArgs)
    {
        foreach (TouchScript.TouchPoint touch in inArgs.TouchPoints)
        {
            FingerGestures_OnFingerUp(touch.Id, touch.Position, 0);
        }
    }

    void TouchScript_To_FingerGesturesMove(object inSender, TouchScript.Events.TouchEventArgs inArgs)
    {
        foreach (TouchScript.TouchPoint touch in inArgs.TouchPoints)
        {
            FingerGestures_OnFingerMove(touch.Id, touch.Position);
        }
    }

    void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if(pauseInput)
        {
            return;
        }

        if(draggingTouchable != null)
        {
            return;
        }

        // A finger down switches back to touch mode.
        if (iCadeActive)
        {
            iCadeActive = false;

            if (iCadeActivateEvent != null)
            {
                iCadeActivateEvent(false);
            }
        }

        bool breakLoop = false;
        // Layers are searched from index 0. The first touchable reporting a hit claims the touch
        // and ends the search, even when it is already held, so one touch never presses two
        // touchables.
        for (int i = 0; i < layerNum && !breakLoop; i++)
        {
            List<FigTouchable> layer = layers[i];

            List<FigTouchable> layerClone = new List<FigTouchable>();

            layerClone.AddRange(layer);

            foreach (FigTouchable touchable in layerClone)
            {
                if (touchable.IsBeingTouched(fingerPos))
                {
                    if (touchable.isDown == false)
                    {
                        touchable.TouchPress(fingerPos);
                        touchable.isDown = true;
                        touchable.fingerID = fingerIndex;
                    }
                    breakLoop = true;
                    break;
                }
            }
        }
    }

    void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        if (pauseInput)
        {
            return;
        }

        // During a drag only the dragging finger's lift matters: it ends the drag and clears the
        // touchable's state. Lifts of other fingers are dropped.
        if(draggingTouchable != null)
        {
            if (draggingTouchable.fingerID == fingerIndex)
            {
                draggingTouchable.TouchDragRelease(fingerPos);
                draggingTouchable.isDragging = false;
                draggingTouchable.isDown = false;
                draggingTouchable.fingerID = -1;
                draggingTouchable = null;
            }
            return;
        }

        // Releases every touchable, in any layer, that this finger holds.
        for (int i = 0; i < layerNum; i++)
        {
            List<FigTouchable> layer = layers[i];

            List<FigTouchable> layerClone = new List<FigTouchable>();

            layerClone.AddRange(layer);

            foreach (FigTouchable touchable in layerClone)
            {
                if (touchable.isDown == true && touchable.fingerID == fingerIndex)
                {
                    touchable.TouchRelease();
                    touchable.isDown = false;
                    touchable.fingerID = -1;
                }
            }    
        }
    }

    void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos)
    {
        if (pauseInput)
        {
            return;
        }

        if(draggingTouchable != null)
        {
            // Moves of other fingers are ignored during a drag.
            if (draggingTouchable.fingerID == fingerIndex)
            {
                draggingTouchable.TouchDrag(fingerPos);
            }
            return;
        }

        for (int i = 0; i < layerNum; i++)
        {
            List<FigTouchable> layer = layers[i];

            foreach (FigTouchable touchable in layer)
            {
                if (touchable.isDown == true && touchable.fingerID == fingerIndex)
                {
                    // The first move of a draggable touchable turns the press into a drag. The
                    // start point is the finger's previous position, found by subtracting
                    // FingerGestures' reported delta, and a first TouchDrag follows at once; other
                    // touchables get TouchMove.
                    if (touchable.touchableIsDraggable)
                    {
                        touchable.isDragging = true;
                        draggingTouchable = touchable;
                        touchable.TouchDragStart(fingerPos - FingerGestures.GetFinger(fingerIndex).DeltaPosition, fingerPos);
                        touchable.TouchDrag(fingerPos);
                    }
                    else
                    {
                        touchable.TouchMove(fingerPos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls Start first so the layers exist even before Unity has started this component. A
    /// touchable already in the layer is not added twice.
    /// </summary>
    public void RegisterTouchable(FigInputLayer inLayer, FigTouchable inTouchable)
    {
        Start();

        if (!layers[(int)inLayer].Contains(inTouchable))
            layers[(int)inLayer].Add(inTouchable);
    }

    public void UnregisterTouchable(FigInputLayer inLayer, FigTouchable inTouchable)
    {
        Start();

        if (layers[(int)inLayer].Contains(inTouchable))
            layers[(int)inLayer].Remove(inTouchable);
    }

    /// <summary>
    /// Finds and caches the first FigInputManager in the scene on first use, and returns null while
    /// none exists.
    /// </summary>
    public static FigInputManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(FigInputManager)) as FigInputManager;
                if (_instance == null)
                {
                    return null;
                }
            }

            return _instance;
        }
    }
}
