/*
 * Shows a live gamepad diagnostic: each frame Update rebuilds two strings and OnGUI draws them
 * under a title and the list of connected joystick names. One string lists the active
 * platform-prefixed Input Manager axes and buttons, and the other lists the active generically
 * numbered axes and buttons. Both builders share the deadZone threshold, and GetPlatformPrefix
 * returns null on a platform with no named bindings. Escape quits the application.
 */
using UnityEngine;

/// <summary>
/// This script just display the button name that are pressed
/// </summary>
public class JoystickTest : MonoBehaviour
{
	/// <summary>
	/// Null when the platform has no named bindings, which OnGUI shows as a message in place of
	/// this string; otherwise it is a string of pipe-separated entries that is empty when nothing
	/// is pressed.
	/// </summary>
	private string mappedInputInfo;
	private string rawInputInfo;

	/// <summary>
	/// Stick and trigger axes must exceed this absolute value to be listed, while D-pad axes skip
	/// the check. With 0.2, a stick at -0.15 is ignored and one at -0.6 is listed.
	/// </summary>
	public float deadZone = 0.2f;
	/// <summary>
	/// Appears only in the title text and selects nothing.
	/// </summary>
	public string targetUnityVersion = "4.3.3";

	/// <summary>
	/// Updates the key input.
	/// </summary>
	public void Update ()
	{			
		// Escape key quits the application
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit ();
		}

		// Both strings are rebuilt from scratch every frame, so OnGUI shows only the input held on
		// the latest frame.
		GetCurrentMappedInput();
		GetCurrentRawInput();
	}

	/// <summary>
	/// Raises the gui event.
	/// </summary>
	public void OnGUI()
	{	
		// Get the style with label, that is where its set in the GUISkin
		GUIStyle guiStyle = GUI.skin.GetStyle("Label");    
		// This changes the skin's shared Label style, so any other GUI.Label drawn with the same
		// skin afterwards also gets size 24 and centred text.
		guiStyle.fontSize = 24;
		guiStyle.alignment = TextAnchor.MiddleCenter;

		// Where GetPlatformPrefix returns null, the null concatenates as empty and the title
		// begins with a space.
		GUI.Label(new Rect(0, 50, Screen.width, 50), GetPlatformPrefix() + " Input Mappings for Unity v" + targetUnityVersion, guiStyle);

		// Show list of joystick names
		for (int i=0; i < Input.GetJoystickNames().Length; i++)
		{
			// Rows start 100 pixels down and are 50 pixels apart, one for each connected joystick
			// name.
			GUI.Label(new Rect(0, 100 + i * 50, Screen.width, 50), "Input.GetJoystickNames[" + i + "] = " + Input.GetJoystickNames()[i], guiStyle);
		}
		
		// Show the friendly-name bindings if they're available
		if (mappedInputInfo == null)
		{
			GUI.Label(new Rect(0, Screen.height / 2, Screen.width, 50), "No axis/button bindings are currently availble for this platform.", guiStyle);
		}
		else
		{					
			GUI.Label(new Rect(0, Screen.height / 2, Screen.width, 50), mappedInputInfo, guiStyle);
		}
		GUI.Label(new Rect(0, Screen.height / 2 + 50, Screen.width, 50), rawInputInfo, guiStyle);
	}

	/// <summary>
	/// Gets the platform prefix.
	/// </summary>
	/// <returns>
	/// The platform prefix.
	/// </returns>
	private string GetPlatformPrefix()
	{
		// These are labelled as either (Android) or (Windows)
		switch (Application.platform) {
			// Input Manager entries are looked up as this prefix joined directly to the control
			// name, e.g. "AndroidLeftStickX".
			case RuntimePlatform.Android:
				return "Android";
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WindowsWebPlayer:
			case RuntimePlatform.WindowsEditor:
				return "Windows";
			// Every other platform, including other editors and players, has no named bindings.
			default:
				return null;
		}
	}

	/// <summary>
	/// Gets the current friendly-mapped input.
	/// </summary>
	private void GetCurrentMappedInput()
	{
		// No bindings currently assigned in Input Manager for this platform
		if (GetPlatformPrefix() == null)
		{
			// Set to null rather than empty so that OnGUI can tell this case apart from a frame
			// with nothing pressed.
			mappedInputInfo = null;
			return;
		}
		
		// Reset current mappings info
		mappedInputInfo = string.Empty;
		
		// Left Stick X
		if (!Mathf.Approximately(Input.GetAxisRaw(GetPlatformPrefix() + "LeftStickX"), 0f) && Mathf.Abs(Input.GetAxisRaw(GetPlatformPrefix() + "LeftStickX")) > deadZone)
		{
			// A negative X value reads as Left and a positive one as Right; e.g. -0.6 appends
			// "Left Stick Left (Value=-0.60) | ".
			mappedInputInfo += "Left Stick " + ((Input.GetAxisRaw(GetPlatformPrefix() + "LeftStickX") < 0) ? "Left" : "Right") + " (Value=" + Input.GetAxisRaw(GetPlatformPrefix() + "LeftStickX").ToString ("0.00") + ") | ";
		}
		
		// Left Stick Y
		if (!Mathf.Approximately(Input.GetAxisRaw(GetPlatformPrefix() + "LeftStickY"), 0f) && Mathf.Abs(Input.GetAxisRaw(GetPlatformPrefix() + "LeftStickY")) > deadZone)
		{
			// For Y axes, a negative value reads as Down and a positive one as Up.
			mappedInputInfo += "Left Stick " + ((Input.GetAxisRaw(GetPlatformPrefix() + "LeftStickY") < 0) ? "Down" : "Up") + " (Value=" + Input.GetAxisRaw(GetPlatformPrefix() + "LeftStickY").ToString ("0.00") + ") | ";			
		}
		
		// Right Stick X
		if (!Mathf.Approximately(Input.GetAxisRaw(GetPlatformPrefix() + "RightStickX"), 0f) && Mathf.Abs(Input.GetAxisRaw(GetPlatformPrefix() + "RightStickX")) > deadZone)
		{	
			mappedInputInfo += "Right Stick " + ((Input.GetAxisRaw(GetPlatformPrefix() + "RightStickX") < 0) ? "Left" : "Right") + " (Value=" + Input.GetAxisRaw(GetPlatformPrefix() + "RightStickX").ToString ("0.00") + ") | ";
		}
		
		// Right Stick Y
		if (!Mathf.Approximately(Input.GetAxisRaw(GetPlatformPrefix() + "RightStickY"), 0f) && Mathf.Abs(Input.GetAxisRaw(GetPlatformPrefix() + "RightStickY")) > deadZone)
		{
			mappedInputInfo += "Right Stick " + ((Input.GetAxisRaw(GetPlatformPrefix() + "RightStickY") < 0) ? "Down" : "Up") + " (Value=" + Input.GetAxisRaw(GetPlatformPrefix() + "RightStickY").ToString ("0.00") + ") | ";
		}
		
		// DPad X
		if (!Mathf.Approximately(Input.GetAxisRaw(GetPlatformPrefix() + "DpadX"), 0f))
		{
			// The D-pad has no dead-zone check, so any value not approximately zero is listed.
			mappedInputInfo += "Dpad " + ((Input.GetAxisRaw(GetPlatformPrefix() + "DpadX") < 0) ? "Left" : "Right") + " (Value=" + Input.GetAxisRaw(GetPlatformPrefix() + "DpadX").ToString ("0.00") + ") | ";
		}
		
		// DPad Y
		if (!Mathf.Approximately(Input.GetAxisRaw(GetPlatformPrefix() + "DpadY"), 0f))
		{
			mappedInputInfo += "Dpad " + ((Input.GetAxisRaw(GetPlatformPrefix() + "DpadY") < 0) ? "Down" : "Up") + " (Value=" + Input.GetAxisRaw(GetPlatformPrefix() + "DpadY").ToString ("0.00") + ") | ";
		}		
		
		// RT Button
		if (!Mathf.Approximately(Input.GetAxisRaw(GetPlatformPrefix() + "RTButton"), 0f) && Mathf.Abs(Input.GetAxisRaw(GetPlatformPrefix() + "RTButton")) > deadZone)
		{
			// Triggers are reported by value alone, with no direction word.
			mappedInputInfo += "RT Button (Value=" + Input.GetAxisRaw(GetPlatformPrefix() + "RTButton").ToString ("0.00") + ") | ";
		}

		// LT Button
		if (!Mathf.Approximately(Input.GetAxisRaw(GetPlatformPrefix() + "LTButton"), 0f) && Mathf.Abs(Input.GetAxisRaw(GetPlatformPrefix() + "LTButton")) > deadZone)
		{
			mappedInputInfo += "LT Button (Value=" + Input.GetAxisRaw(GetPlatformPrefix() + "LTButton").ToString ("0.00") + ") | ";
		}

		// A
		if (Input.GetButton(GetPlatformPrefix() + "AButton"))
		{
			// GetButton is true on every frame a button is held, not only on the press, so held
			// buttons stay listed.
			mappedInputInfo += "A Button | ";
		}

		// B
		if (Input.GetButton(GetPlatformPrefix() + "BButton"))
		{
			mappedInputInfo += "B Button | ";
		}

		// X
		if (Input.GetButton(GetPlatformPrefix() + "XButton"))
		{
			mappedInputInfo += "X Button | ";
		}

		// Y
		if (Input.GetButton(GetPlatformPrefix() + "YButton"))
		{
			mappedInputInfo += "Y Button | ";
		}

		// Back
		if (Input.GetButton(GetPlatformPrefix() + "BackButton"))
		{
			mappedInputInfo += "Back Button | ";
		}
		
		// Start
		if (Input.GetButton(GetPlatformPrefix() + "StartButton"))
		{
			mappedInputInfo += "Start Button | ";
		}
		
		// LB
		if (Input.GetButton(GetPlatformPrefix() + "LBButton"))
		{
			mappedInputInfo += "LB Button | ";
		}
		
		// RB
		if (Input.GetButton(GetPlatformPrefix() + "RBButton"))
		{
			mappedInputInfo += "RB Button | ";
		}

		// LS
		if (Input.GetButton(GetPlatformPrefix() + "LeftStickPress"))
		{
			mappedInputInfo += "Left Stick Button | ";
		}

		// RS
		if (Input.GetButton(GetPlatformPrefix() + "RightStickPress"))
		{
			mappedInputInfo += "Right Stick Button | ";
		}
		
		// Home
		if (Input.GetButton(GetPlatformPrefix() + "HomeButton"))
		{
			mappedInputInfo += "Home Button | ";
		}

		if (mappedInputInfo.Length > 0)
		{
			// The leading separator is added only when something was listed, so an idle pad leaves
			// the label blank; e.g. holding A gives "| A Button | ".
			mappedInputInfo = "| " + mappedInputInfo;
		}
	}
	
	/// <summary>
	/// Gets the current raw input.
	/// </summary>
	private void GetCurrentRawInput()
	{
		// Reset
		rawInputInfo = string.Empty;

		// Axis's
		for (int i = 1; i <= 20; i++)
		{
			// Axis1 to Axis20 and Button0 to Button25 are read by these names from the Input
			// Manager, and an axis must pass the same dead-zone test as the named sticks.
			if (!Mathf.Approximately(Input.GetAxisRaw("Axis" + i), 0f) && Mathf.Abs(Input.GetAxisRaw("Axis" + i)) > deadZone)
			{
				rawInputInfo += " (Axis " + i + ") |";			
			}
		}	
		
		// Buttons
		for (int i = 0; i <= 25; i++)
		{
			if (Input.GetButton("Button" + i))
			{
				rawInputInfo += " (Button" + i + ") |";				
			}
		}		

		if (rawInputInfo.Length > 0)
		{
			// The same leading-separator rule applies here; e.g. axis 3 and button 0 give "| (Axis
			// 3) | (Button0) |".
			rawInputInfo = "|" + rawInputInfo;
		}
	}	
}
