/*
 * Options screen for control scheme, volumes, keyboard map, purchase restore and debug stats. Show
 * loads the current values from SMW_DataManager into the labels and sliders. Hide saves
 * SMW_DataManager, so changes made while the screen is open are written when it closes. The
 * control button switches between 4-way and 2-way and, when a gameplay HUD exists, updates the
 * live DPad to match.
 */
using UnityEngine;

public class SMW_MenuOptions : FigMenu 
{	
	public FigSpriteLabel musicText;
	public FigSpriteLabel sfxText;
	public FigSpriteLabel debugText;
	public FigSpriteLabel restoreText;
	
	public GameObject debugObject;
	
	public FigButton MusicSlider;
	public FigButton SFXSlider;
	
	public FigSpriteLabel controlText;
	
	public GameObject restoreButton;
	
	//Back Arrow
	public Transform backArrow;
	public FigButton backButton;
	
	//Fader
	public GameObject Fader;
	
	//Keyboard
	public FigMenu keyboardControls;
	
	
	public FigMenuHighlight[] lockSetButton;
	public FigMenuHighlight[] unlockSetButton;	
	
	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void Show()
	{
		//Back Arrow
		if(FigPlatformManager.instance.isTV)
		{
			backArrow.localPosition = new Vector3(48, -48, backArrow.localPosition.z);
		}
		
		base.Show();
		
		// The lock set replaces the inherited highlights and its first button is selected;
		// lockSetButton needs at least one entry.
		highlightButtons = lockSetButton;
		highlightButtons[0].button.highlighted = true;
		
		restoreButton.SetActive(true);
		// The restore button is reused to open the keyboard map, so its releases arrive as
		// Options_KeyboardControls, not Option_Restore.
		restoreButton.GetComponent<FigButton>().gameID = "Options_KeyboardControls";
		restoreText.text = "Keyboard Map";
		
		//Set Control
		if(SMW_DataManager.instance.controlMode == SMW_ControlMode.DPAD)
		{
			controlText.text = "Control: 4-Way";
		}
		else if(SMW_DataManager.instance.controlMode == SMW_ControlMode.TwoWay)
		{
			controlText.text = "Control: 2-Way";
		}
		
		// Sliders start at the saved volumes.
		MusicSlider.sliderPercent = SMW_DataManager.instance.musicVol;
		SFXSlider.sliderPercent = 	SMW_DataManager.instance.sfxVol;

	}
	
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		
		SMW_DataManager.instance.Save();
	}

	/// <summary>
	/// Raises the carousel event.
	/// </summary>
	/// <param name="inID">In I.</param>
	/// <param name="inButton">In button.</param>
	public override void ButtonHighlight(string inID, FigButton inButton)
	{
		SoundManager.instance.PlaySFX("Menu - Carousel");
	}
	
	/// <summary>
	/// Raises the menu button release event.
	/// </summary>
	/// <param name="inID">In I.</param>
	/// <param name="inButton">In button.</param>
	public override void MenuButtonRelease(string inID, FigButton inButton)
	{
		switch(inID)
		{
			//DPAD Mode
			case "Option_Control":
			
			SoundManager.instance.PlaySFX("Menu - SelectItem", transform.position);
				
			FigDPAD dpad = null;
			
			// The HUD singleton is null on screens without gameplay; then only the saved mode and
			// the label change.
			if(MonoSingleton<SMW_HUDManager>.instance != null)
			{
				if(!FigPlatformManager.instance.isKeyboard)
				{
					// Touch builds keep the DPad under LeftBottom, and keyboard builds under
					// RightBottom.
					dpad = MonoSingleton<SMW_HUDManager>.instance.mobileControls.transform.FindChild("LeftBottom").FindChild("DPad").GetComponent<FigDPAD>();
				}
				else
				{
					dpad = MonoSingleton<SMW_HUDManager>.instance.mobileControls.transform.FindChild("RightBottom").FindChild("DPad").GetComponent<FigDPAD>();
				}
			}
		
			// Each press flips the mode, DPAD to TwoWay and TwoWay to DPAD; any other value is
			// left as it is.
			if(SMW_DataManager.instance.controlMode == SMW_ControlMode.DPAD)
			{
				controlText.text = "Control: 2-Way";
				SMW_DataManager.instance.controlMode = SMW_ControlMode.TwoWay;
				
				//Set DPAD
				if(dpad != null)
				{
					dpad.twoDirectionMode = true;
					dpad.UpdateVisuals();
				}
			}
			else if(SMW_DataManager.instance.controlMode == SMW_ControlMode.TwoWay)
			{
				controlText.text = "Control: 4-Way";
				SMW_DataManager.instance.controlMode = SMW_ControlMode.DPAD;
				
				//Set DPAD
				if(dpad != null)
				{
					dpad.twoDirectionMode = false;
					dpad.UpdateVisuals();
				}
			}
			
			break;
			
			//Music
			case "Option_Music":
			
			// The stored volume is the value SetMusicVol returns for the slider percent.
			SMW_DataManager.instance.musicVol = SoundManager.instance.SetMusicVol(inButton.sliderPercent);
			
			break;
			
			//SFX
			case "Option_Sfx":
			
			SMW_DataManager.instance.sfxVol = SoundManager.instance.SetSFXVol(inButton.sliderPercent);
			// A sample sound plays right after the change so the new level can be heard.
			SoundManager.instance.PlaySFX("Menu - SelectItem", transform.position);
			
			break;
			
			//Keyboard Controls
			case "Options_KeyboardControls":		
			
			keyboardControls.Show();
			// Passes this menu's callingMenu on to the keyboard map.
			keyboardControls.callingMenu = this.callingMenu;
			Hide();
				
			break;
			
			//Restore
			case "Option_Restore":
			
			FigSync.instance.RestorePurchases();
			
			break;
			
			//Debug
			case "Option_Debug":
			
			if(SMW_DataManager.instance.debugStats)
			{
				// The debug overlay and the saved debugStats flag are toggled together, so they
				// stay in step.
				debugObject.SetActiveRecursively(false);
				
				SMW_DataManager.instance.debugStats = false;
			}
			else
			{			
				debugObject.SetActiveRecursively(true);
				
				SMW_DataManager.instance.debugStats = true;
			}
			
			break;
			
			
			//Back
			case "Option_Back":
				
			break;			
		}	
	}
}
