/*
 * Records watched Unity buttons and the two movement axes to a file every fixed step, or plays
 * such a file back. Its static GetButton, GetButtonDown and GetAxis return the played-back state
 * in playback mode and live Unity input otherwise. Start reads logMode to open the file,
 * FixedUpdate writes or reads one block of lines per step, and the StopLogging button ends either
 * mode.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class FigLoggableKey
{
	public string UnityHotkey;
	
	public bool isDown;
	public bool isHeld;
}

public class FigKeyLogger : MonoBehaviour {
	/// <summary>
	/// Both open a file named RecordedInput relative to the working directory; only the one
	/// matching logMode is opened.
	/// </summary>
	StreamWriter myFile;
	StreamReader myReader;

    public FigLoggableKey[] WatchedKeys;
	
	public Vector2 inputMovement;
	
	public FigLogMode logMode = FigLogMode.NONE;

    static FigKeyLogger _instance;

	/// <summary>
	/// Looks up a GameObject named KeyLogger once and caches its component. When it is missing this
	/// returns null, and the static queries use Unity input directly.
	/// </summary>
	public static FigKeyLogger instance
	{
		get
		{
			if(_instance == null)
			{
				GameObject go = GameObject.Find("KeyLogger");
				if(go == null)
				{
					return null;
				}
				
				_instance = go.GetComponent<FigKeyLogger>();
			}
			
			return _instance;
		}
	}

	// Use this for initialization
	void Start () 
	{

		if(logMode == FigLogMode.RECORD)
		{
			Debug.Log("Logging Input!");
			CreateRecordFile();
		}
		else if(logMode == FigLogMode.PLAYBACK)
		{
			LoadRecordFile();
		}
	}
	
	void CreateRecordFile()
	{
		myFile = new StreamWriter("RecordedInput");
	}
	
	void LoadRecordFile()
	{
		myReader = new StreamReader("RecordedInput");		
	}
	
	public static bool GetButtonDown(string inButton)
	{
		FigKeyLogger keyLogger = instance;
		if(keyLogger != null)
		{
			if(keyLogger.logMode == FigLogMode.PLAYBACK)
			{
				FigLoggableKey key = null; 
				foreach(FigLoggableKey k in keyLogger.WatchedKeys)
				{
					if(k.UnityHotkey == inButton)
					{
						key = k;
						break; 
					}
				}

				if(key != null && key.isDown)
				{
					return true;
				}
				
				return false;
			}
		}
		
		return Input.GetButtonDown(inButton);
	}
	
	/// <summary>
	/// Unity input is read before the mode check. In playback mode only the recorded held state is
	/// returned, and unwatched buttons read as not held.
	/// </summary>
	public static bool GetButton(string inButton)
	{
		bool result = Input.GetButton(inButton);
		
		FigKeyLogger keyLogger = instance;
		if(keyLogger != null)
		{
			if(keyLogger.logMode == FigLogMode.PLAYBACK)
			{
				FigLoggableKey key = null; 
				foreach(FigLoggableKey k in keyLogger.WatchedKeys)
				{
					if(k.UnityHotkey == inButton)
					{
						key = k;
						break; 
					}
				}

				if(key != null && key.isHeld)
				{
					return true;
				}
				
				return false;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// In playback, Horizontal and Vertical come from the record as -1, 0 or 1, and every other
	/// axis reads 0.
	/// </summary>
	public static float GetAxis(string inAxis)
	{
		FigKeyLogger keyLogger = instance;
		if(keyLogger != null)
		{
			if(keyLogger.logMode == FigLogMode.PLAYBACK)
			{
				switch(inAxis)
				{
					case "Horizontal":
						return keyLogger.inputMovement.x;
					case "Vertical":
						return keyLogger.inputMovement.y;
				}
				
				return 0;
			}
		}
		
		return Input.GetAxis(inAxis);
	}
	
	void FixedUpdate()
	{
		if (Input.GetButtonDown("StopLogging"))
		{
			Debug.Log("Quit logging");
			logMode = FigLogMode.NONE;
			
			if (myFile != null)
			{
				myFile.Close();
				myFile.Dispose();
			}
			if (myReader != null)
			{
				myReader.Close();
			}
		}		

		// Each fixed step consumes one block: one line per watched key, then the horizontal and
		// vertical lines. Playback therefore needs the same watched keys as the recording.
		if(logMode == FigLogMode.PLAYBACK)
		{
			
			if(myReader.Peek() >= 0)
			{
				string receivedLine;
				for(int i = 0; i < WatchedKeys.Length; i++)
				{
						receivedLine = myReader.ReadLine();
						if(receivedLine == null || receivedLine.Length < 2)
							break;
						// The first two characters are the state and the rest is the button name.
						// Example: KHFire1 gives state KH and name Fire1, leaving isHeld true and
						// isDown false; KO clears both.
						string keyState = receivedLine.Substring(0,2);
						string name = receivedLine.Substring(2, receivedLine.Length - 2);
						Debug.Log(keyState + ":" + name);	

						FigLoggableKey key = null; 
						foreach(FigLoggableKey k in WatchedKeys)
						{
							if(k.UnityHotkey == name)
							{
								key = k;
								break; 
							}
						}

						if(key != null)
						{
							key.isDown = false;
							key.isHeld = false;
							
							switch(keyState)
							{
								case "KD":
									key.isDown = true;
									key.isHeld = true;
									break;
								case "KH":
									key.isHeld = true;
									break;
							}
						}
				}

				receivedLine = myReader.ReadLine();
				switch(receivedLine)
				{
					case "+":
						inputMovement.x = 1;
						break;
					case "-":
						inputMovement.x = -1;
						break;
					case "0":
						inputMovement.x = 0;
						break;
				}
				
				receivedLine = myReader.ReadLine();
				switch(receivedLine)
				{
					case "+":
						inputMovement.y = 1;
						break;
					case "-":
						inputMovement.y = -1;
						break;
					case "0":
						inputMovement.y = 0;
						break;
				}
			}
			else
			{
				// At the end of the file every key is released and movement is zeroed.
				foreach(FigLoggableKey k in WatchedKeys)
				{
					k.isDown = false;
					k.isHeld = false;
				}
				inputMovement = Vector2.zero;
			}
		}
		else if(logMode == FigLogMode.RECORD)
		{

            // In record mode isHeld holds the previous step's state, so a key held for three steps
            // writes KD, KH, KH, then KO on release.
            foreach(FigLoggableKey  key in WatchedKeys)
            {
			    if(Input.GetButton(key.UnityHotkey) && !key.isHeld)
			    {
				    myFile.WriteLine("KD" + key.UnityHotkey);
			    }
			    else if(Input.GetButton(key.UnityHotkey))
			    {
				    myFile.WriteLine("KH" + key.UnityHotkey);
			    }
			    else
			    {
				    myFile.WriteLine("KO" + key.UnityHotkey);
			    }
			    key.isHeld = Input.GetButton(key.UnityHotkey);
            }

			
			float inputX = Input.GetAxis("Horizontal");
			float inputY = Input.GetAxis("Vertical");
			
			// Only the sign of each axis is kept, so analog values play back as -1, 0 or 1.
			if(inputX > 0)
			{
				myFile.WriteLine("+");	
			}
			else if(inputX < 0)
			{
				myFile.WriteLine("-");	
			}
			else
			{
				myFile.WriteLine("0");	
			}
			
			if(inputY > 0)
			{
				myFile.WriteLine("+");	
			}
			else if(inputY < 0)
			{
				myFile.WriteLine("-");	
			}
			else
			{
				myFile.WriteLine("0");	
			}

			
		}
	}
	
	/// <summary>
	/// Closes whichever file is still open when the object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		if (myFile != null)
		{
			myFile.Close();
		}
		if (myReader != null)
		{
			myReader.Close();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		

	}
}
