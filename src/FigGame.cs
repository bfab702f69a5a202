/*
 * Central game object that holds a global pause flag, a logger gated by debug mode, and two static
 * pump lists that give FigPumpObjects their per-frame and fixed-step updates. Objects join a list
 * with RegisterPump and leave with UnregisterPump, which only queues the removal. FixedUpdate and
 * Update first drain the queue, removing each object and destroying its GameObject when destroyMe
 * is set. They then pump a snapshot of the list, and Update also recomputes frameRateMult from the
 * frame time.
 */
using UnityEngine;
using System.Collections;

public class FigGame : MonoBehaviour
{
	
	private bool inited;
	
	/// <summary>
	/// Static and shared, but created in Start; a later FigGame instance's Start replaces them and
	/// drops earlier registrations.
	/// </summary>
	public static System.Collections.Generic.List<FigPumpObject> fixedUpdateList;
	public static System.Collections.Generic.List<FigPumpObject> updateList;

	public static System.Collections.Generic.List<FigPumpObject> fixedUpdateUnregisterList;
	public static System.Collections.Generic.List<FigPumpObject> updateUnregisterList;
	
	public static FigGame instance;
	
	public float version = 1.0f;
	
	public bool debugMode = true;
	
	double internalFPS = 60;
	float frameRate = 60;
	public float frameRateMult = 1.0f;
	
	public float slowMoMult = 1.0f;
	
	public float speedPercent = 1.0f;
	
	/// <summary>
	/// While set, pumps skip every object without alwaysPump; FigDialogBox sets and clears it as
	/// well.
	/// </summary>
	public static bool paused = false;
	
	/// <summary>
	/// Writes nothing when there is no instance or debugMode is off.
	/// </summary>
	public static void Log(string inString)
	{
		if(instance != null && instance.debugMode)
		{
			Debug.Log(inString);
		}
	}
	
	public void Awake()
	{		
		instance = this;
	}
	
	/// <summary>
	/// Clearing instance makes RegisterPump and UnregisterPump return without doing anything.
	/// </summary>
	public void OnDestroy()
	{		
		instance = null;
	}
	
	// Use this for initialization
	public void Start ()
	{
		Application.targetFrameRate = 1000;
		if(!inited)
		{
			fixedUpdateList = new System.Collections.Generic.List<FigPumpObject>();
			updateList = new System.Collections.Generic.List<FigPumpObject>();
	
			fixedUpdateUnregisterList = new System.Collections.Generic.List<FigPumpObject>();
			updateUnregisterList = new System.Collections.Generic.List<FigPumpObject>();
			
			inited = true;
		}
	}
	
	public void PauseGame()
	{
		paused = true;
	}
	
	public void UnpauseGame()
	{
		paused = false;
		Time.timeScale = 1.0f;
	}
	
    /// <summary>
    /// Compares pumpPriority as decimal text, character by character, so 100 sorts before 20
    /// because '1' is less than '2'; a shared prefix falls back to length, so 10 sorts before 100.
    /// </summary>
    public class NumericComparer : System.Collections.IComparer
    {			
        public int Compare(object x, object y)
        {
            FigPumpObject a = (FigPumpObject)x;
            FigPumpObject b = (FigPumpObject)y;

            string str1 = string.Empty + a.pumpPriority;
            string str2 = string.Empty + b.pumpPriority;
            int len = Mathf.Min(str1.Length,str2.Length);
            for(int i=0; i<len; i++)
            {
                if(str1[i] != str2[i])
                    return str1[i]-str2[i];
            }
            
            return (str1.Length-str2.Length);
        }
    }

	
	/// <summary>
	/// Ignored when no FigGame exists. Start runs early if a pump registers before it. Priority 100
	/// just appends; any other value appends and then sorts the whole list ascending by each
	/// object's own pumpPriority. List.Sort is not stable, so objects with equal priority may be
	/// reordered.
	/// </summary>
	public static void RegisterPump(UpdateType inUpdateType, FigPumpObject inObject, int inPriority = 100)
	{
		if(instance == null)
		{
			return;
		}
		
		if(!instance.inited)
		{
			instance.Start();
		}
		
		System.Collections.Generic.List<FigPumpObject> list = null;
		switch(inUpdateType)
		{
			case UpdateType.FixedUpdate: list = fixedUpdateList; break;
			case UpdateType.Update: list = updateList; break;
		}
		
		if(list != null)
		{
			if(inPriority == 100)
			{
				list.Add(inObject);
			}
			else
			{
				list.Add(inObject);
				list.Sort(delegate(FigPumpObject a, FigPumpObject b) { return a.pumpPriority.CompareTo(b.pumpPriority); });
			}
		}
	}
	
	/// <summary>
	/// Only queues the removal; the object stays in the list until the start of the next matching
	/// tick.
	/// </summary>
	public static void UnregisterPump(UpdateType inUpdateType, FigPumpObject inObject)
	{
		if(instance == null)
		{
			return;
		}
		
		if(!instance.inited)
		{
			instance.Start();
		}
		
		switch(inUpdateType)
		{
			case UpdateType.FixedUpdate: if(fixedUpdateUnregisterList != null) fixedUpdateUnregisterList.Add(inObject); break;
			case UpdateType.Update: if(updateUnregisterList != null) updateUnregisterList.Add(inObject); break;
		}
	}
	
	void FixedUpdate ()
	{	
		if(fixedUpdateUnregisterList.Count > 0)
		{
			foreach(FigPumpObject pumpObject in fixedUpdateUnregisterList)
			{
				fixedUpdateList.Remove(pumpObject);
				if(pumpObject.destroyMe)
				{
					Destroy(pumpObject.gameObject);
				}
			}
			
			fixedUpdateUnregisterList.Clear();
		}
		
		// Iterating a copy lets pumps register during the loop; objects added this way are first
		// pumped on the next tick.
		foreach(FigPumpObject pumpObject in fixedUpdateList.ToArray())
		{
			if(pumpObject.active)
			{
				// An object is pumped if alwaysPump is set, or if neither it nor the game is
				// paused; the step is deltaTime scaled by slowMoMult.
				if(pumpObject.alwaysPump || (!pumpObject.paused && !paused))
				{				
					pumpObject.PumpFixedUpdate(Time.deltaTime*slowMoMult);
					if(pumpObject.destroyMe)
					{
						fixedUpdateUnregisterList.Add(pumpObject);
					}
				}
			}
		}	
	}
	
	void Update()
	{		
		// Instantaneous rate; a 0.02 s frame gives 50.
		double currentFPS = 1/Time.deltaTime;
		
		float smooth = 0.1f;
		
		internalFPS = currentFPS;
		
		if(internalFPS < frameRate && internalFPS > 10)
		{
		
			// Scales against 30 fps: 60 fps gives 0.5 and 30 fps gives 1.0.
			frameRateMult = (float)(30 / internalFPS);
		
		}
		else
		{
			frameRateMult = (float)(30 / internalFPS);
		}
		
		speedPercent = frameRateMult * slowMoMult;
		
		if(updateUnregisterList.Count > 0)
		{
			foreach(FigPumpObject pumpObject in updateUnregisterList)
			{
				updateList.Remove(pumpObject);
				if(pumpObject.destroyMe)
				{
					Destroy(pumpObject.gameObject);
				}
			}
			
			updateUnregisterList.Clear();
		}
		
        int u = 0;
		foreach(FigPumpObject pumpObject in updateList.ToArray())
		{
			if(pumpObject.active)
			{
				if(pumpObject.alwaysPump || (!pumpObject.paused && !paused))
				{				
					pumpObject.PumpUpdate(Time.deltaTime*slowMoMult);
					if(pumpObject.destroyMe)
					{
						updateUnregisterList.Add(pumpObject);
					}
				}
			}
            u++;
		}
	}
}
