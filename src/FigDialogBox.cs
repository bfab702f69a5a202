/*
 * Dialog box that types dialog text out one character at a time and scrolls it upward line by
 * line. Button IDs starting with "Dialog_" drive it: "Next" steps through the active set, two IDs
 * pause or unpause, and any other suffix names a set to switch to. ChangeDialogSet picks a set and
 * calls UpdateText, which wraps the current dialog into dialogString and resets the typing state.
 * Update then reveals the characters. Show and Hide toggle the object and its fader, and also set
 * the global FigGame.paused flag.
 */
using UnityEngine;

[System.Serializable]
public class FigDialogBoxDialog : FigEditableArrayItemBase
{
	public string dialogString = string.Empty;
	
	/// <summary>
	/// Copies only name and dialogString; the base flags such as isRed start at their defaults in
	/// the copy.
	/// </summary>
	public override object Clone()
	{			
		return new FigDialogBoxDialog()
		{
			name = this.name,
			dialogString = this.dialogString
		};
	}
}

[System.Serializable]
public class FigDialogBoxDialogSet : FigEditableArrayItemBase
{	
	public FigDialogBoxDialog[] dialogs;
	public bool dialogsCollapsed = false;
}

public class FigDialogBox : FigInputResponder
{	
	/// <summary>
	/// Set in Awake, so the last box to wake becomes the one reached through instance.
	/// </summary>
	public static FigDialogBox instance;
	
	public FigSprite bgSprite;
	public FigSpriteLabel text;
	public FigScreenFader faderOnShow;
	
	public int maxChars;
	public int maxLines;
	
	public FigDialogBoxDialogSet[] dialogSets;
	public bool dialogSetsCollapsed = false;
	
	public string dialogString;
	/// <summary>
	/// Set by UpdateText to the paragraph count plus one per wrap; Update pads the shown text with
	/// this many trailing newlines.
	/// </summary>
	public int cDialogLines = 1;
	public float dialogCharTime = 0.1f;
	public float scrollToNextLineTime = 0.5f;
	[HideInInspector]
	public FigDialogBoxDialogSet activeDialogSet;
	[HideInInspector]
	public bool activeDialog = false;
	
	public int cDialogID = 0;
	public int cShownLines = 0;
	int cDialogChar = 0;
	float dialogCharTimer = 0.0f;
	public float scrollToNextLineTimer = 0.0f;
	public float scrollSpeed;
	public float shiftLineDest;
	public float initialTextY;
	public float lineHeight;
	
	public void Awake()
	{
		instance = this;
	}
	
	// Start is called once before the first execution of Update after the MonoBehaviour is created
	public void Start ()
	{
		// Starts the scroll target at the current height so Update does not scroll before any
		// dialog runs.
		shiftLineDest = text.transform.localPosition.y;
		text.text = string.Empty;
	}
	
	/// <summary>
	/// Linear search by name, so the first matching set wins. If no set matches, only an error is
	/// logged and the current dialog state is left unchanged.
	/// </summary>
	public void ChangeDialogSet(string inName)
	{
		Debug.Log("Change to dialog set: " + inName);
		foreach(FigDialogBoxDialogSet dialogSet in dialogSets)
		{
			if(dialogSet.name == inName)
			{
				activeDialogSet = dialogSet;
				activeDialog = true;
				cDialogID = 0;
				UpdateText();
				if(!active)
				{
					Show();
				}
				return;
			}
		}
		Debug.Log("Error: Couldn't find dialog set " + inName);
	}
	
	// Update is called once per frame
	public void Update()
	{
		// The branches are exclusive within a frame: the line pause comes first, then scrolling,
		// then typing, so no character is revealed while the text is moving.
		if(scrollToNextLineTimer > 0.0f)
		{
			scrollToNextLineTimer -= Time.deltaTime;
			// When the pause after a newline ends and cShownLines has reached maxLines, the target
			// rises by one lineHeight. For example, with maxLines 3 the third newline triggers the
			// first shift.
			if(scrollToNextLineTimer <= 0 && cShownLines > maxLines-1)
			{
				shiftLineDest += lineHeight;
			}
		}
		else if(text.transform.localPosition.y < shiftLineDest)
		{
			// Moves up at scrollSpeed units per second; Min clamps the step so the text stops
			// exactly at shiftLineDest.
			text.transform.localPosition = new Vector3(text.transform.localPosition.x, Mathf.Min(text.transform.localPosition.y + scrollSpeed * Time.deltaTime, shiftLineDest), text.transform.localPosition.z);
		}
		else if(cDialogChar < dialogString.Length)
		{
			if(dialogCharTimer <= 0.0f)
			{
				string extraLines = string.Empty;
				for(int i=0; i<cDialogLines; i++)
				{
					extraLines += "\n";
				}
				// The substring includes the character just reached, so the first reveal shows one
				// character, not zero.
				text.text = dialogString.Substring(0,cDialogChar+1) + extraLines;
				// Each newline counts as a shown line and starts the pause that comes before any
				// scroll.
				if(dialogString[cDialogChar] == '\n')
				{
					Debug.Log("Linebreak");
					scrollToNextLineTimer = scrollToNextLineTime;
					cShownLines++;
				}
				cDialogChar++;
				dialogCharTimer = dialogCharTime;
			}
			else
			{
				dialogCharTimer -= Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// Splits the dialog on newlines and wraps each paragraph at the last space seen once k passes
	/// maxChars times the current line number. With maxChars 10 and "aaaa bbbb cccc dd", the chunk
	/// "aaaa bbbb " is appended at k 11, and the final character then appends a newline plus "cccc
	/// dd". An empty paragraph adds only its separating newline.
	/// </summary>
	public void UpdateText()
	{			
		string sourceString = activeDialogSet.dialogs[cDialogID].dialogString;
		string newString = string.Empty;
		
		int cChar = maxChars;
		
		char[] chars = { '\n' };
		string[] strings = sourceString.Split(chars);
		cDialogLines = strings.Length;
		for(int i=0; i<strings.Length; i++)
		{
			sourceString = strings[i];
			
			Debug.Log("Parse " + sourceString);
			if(i > 0)
			{
				newString += "\n";
			}
			int max = sourceString.Length;
			int cBreakIndex = 0;
			
			int cStart = 0;
			
			int cLine = 1;
			
			for(int j = 0, k = 0; k<max; j++, k++)
			{
				if(sourceString[k] == ' ')
				{
					cBreakIndex = k;
				}
				
				if(k > maxChars * cLine)
				{
					if(cLine > 1)
					{
						newString += "\n";
					}
					newString += sourceString.Substring(cStart, cBreakIndex-cStart+1);
					cStart = cBreakIndex+1;
					
					cDialogLines++;
					cLine++;
				}
				
				if(k == max-1)
				{
					if(cLine > 1)
					{
						newString += "\n";
					}
					newString += sourceString.Substring(cStart, max-1-cStart+1);
				}
			}
		}
		
		// Marks the shown dialog; the "Next" action clears the mark before it advances.
		activeDialogSet.dialogs[cDialogID].isRed = true;
		dialogString = newString;
		
		// Resets typing and scrolling, and puts the text back at initialTextY with the target
		// equal to that height, so the new dialog starts unscrolled.
		text.text = string.Empty;
		cDialogChar = 0;
		cShownLines = 0;
		scrollToNextLineTimer = 0.0f;
		dialogCharTimer = dialogCharTime;
		text.transform.localPosition = new Vector3(text.transform.localPosition.x, initialTextY, text.transform.localPosition.z);
		shiftLineDest = text.transform.localPosition.y;
	}
	
	public override void ButtonRelease(string inID, FigButton inButton)
	{
		if(inID.StartsWith("Dialog_", System.StringComparison.Ordinal))
		{
			// Drops the 7-character "Dialog_" prefix, so "Dialog_Next" yields "Next".
			string action = inID.Substring(7, inID.Length-7);
			
			switch(action)
			{
				case "PauseAndShow":
				{
					FigGame.paused = true;
					ShowFader();
					Show();
					break;
				}
				case "UnpauseAndHide":
				{
					FigGame.paused = false;
					HideFader();
					Hide();
					break;
				}
				case "Next":
				{
					Debug.Log("Next dialog");
					activeDialogSet.dialogs[cDialogID].isRed = false;
					// After the last dialog in the set, the box unpauses the game, hides, and
					// clears activeDialog.
					cDialogID++;
					if(cDialogID < activeDialogSet.dialogs.Length)
					{
						UpdateText();
					}
					else
					{
						FigGame.paused = false;
						HideFader();
						Hide();
						activeDialog = false;
					}
					break;
				}
				default:
				{
					Debug.Log("Change dialog set to: " + action);
					
					ChangeDialogSet(action);
					break;
				}
			}
		}
		else
		{
		}
	}

	public void HideFader(bool inInstant = false)
	{
		if(faderOnShow != null)
		{
			faderOnShow.FadeOut();
		}
	}
	public void ShowFader(bool inInstant = false)
	{
		if(faderOnShow != null)
		{
			faderOnShow.FadeIn();
		}
	}
	
	/// <summary>
	/// Activates this object and its children, fades in, and pauses all pumps that lack alwaysPump;
	/// Hide reverses each step.
	/// </summary>
	public void Show()
	{
		gameObject.SetActiveRecursively(true);
    	ShowFader();
		FigGame.paused = true;
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
    	HideFader();
		FigGame.paused = false;
	}
}
