/*
 * Drives timed visual effects on a transform and an optional FigSprite or FigSpriteLabel. A
 * FigTween holds named events, and each event is a list of FigTweenAction. PlayEvent unwinds
 * whatever is running, then puts actions before the first waitForPrevious into the active queue and the
 * rest into a wait queue. Each Update calls Process on every started active action and drops the
 * finished ones. When the active queue empties, the next chain of waiting actions moves over. Each action
 * saves its start state in Init, interpolates from it in Process, and on finishing UnInit restores
 * the start or snaps to the target.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public enum FigTweenActionType
{
	Bob,		// Bobs a certain distance back and forth around the current position. X and Y control and size.		
	Shake,		// Like Bob, except it decreases over time to move back to the original position
	Punch,		// Squash and stretch around the current scale. X and Y control control any axis, Z is ignored
	Spin,		// Constantly spin around Z axis
	ColorTo,	// Change color to a certain color
	AlphaTo,	// Change color alpha to a certain alpha
	PositionTo	// Change position to a certain position
};
	
[Serializable]
public class FigTweenAction
{	
	public FigTweenActionType actionType;
	
	[HideInInspector] public float timer = -1f; // Used by FigTween to store timer information.  Will be reset over and over 
	public bool overrideStartSettings = false; // Can be used to set a start position besides the current transform.  
		// Also used in chains to start from last point, though code might need to be cleaned up a bit once timing is not accurate down to a millisecond
	public float timeStart = -1f; // Used by FigTween to store timer information.  Will be reset over and over
	public Vector3 posStart;		// Used internally to keep start position
	public Vector3 localPosStart;	// Used internally to keep start text normal local position
	public Vector3 localScaleStart;	// Used internally to keep start text normal local scale
	public float alphaStart;		// Used internally to keep start text normal alpha
	public float alpha2Start;		// Used internally to keep start text secondary color layer alpha
	public float alphaShadowStart;	// Used internally to keep start text shadow alpha
	public Color colorStart; 	// Used internally to keep start text normal color
	public Color color2Start;	// Used internally to keep start text secondary color layer color
	[HideInInspector] public float delayTimer = -1f; // Used by FigTween to store timer information.
	public float time = 1f; 		// How long should this tween take?  Zero means it is instantaneous
	public float delay = 0f;		// If this tween needs to be delayed, set it here
	public Vector3 punchScale = Vector3.one; // How much should this tween punch?
	public float spinSpeed = 1f; // How fast do we want to spin? 
	public Color colorTo = Color.white; // This color is where we end up
	public float alphaTo; 	// This value is where we end up
	public float cSin = 0f; // Currently calculated sine
	public bool isLocal = true; // Using local or world coordinates?
	public Vector3 positionTo = Vector3.zero; // This position is where we end up 
	public Vector3 scaleTo = Vector3.one; // This scale is where we end up
	public bool waitForPrevious = false; // Should this tween wait for the last tween to stop before it starts?
	
	public float shakeHeight = 0; // Height or width to shake too, takes time type to time over
	public float shakeWidth = 0;
	public float bobHeight = 0; // Height or width to bob too.  
	public float bobWidth = 0;
	
	/// <summary>
	/// Flipped on every Process call, so a shake alternates sides each frame.
	/// </summary>
	private int shakeDirection = 1;
	public int bobTimes = 5; // How many times to bob up and down, bobTimes*360 is how many degrees to work through
	private float bobSpeed = -1;
	/// <summary>
	/// Total degrees of the bob sine wave, set in Init from bobTimes.
	/// </summary>
	private float bobTotalAngles = 0;
	
	public void Init(Transform inTransform, FigSprite inSprite, FigSpriteLabel inLabel)
	{
		timeStart = Time.time;
		// Start values are captured only when not overridden. The label's colours are taken only
		// when there is no sprite.
		if(!overrideStartSettings)
		{
			posStart = inTransform.position;
			localPosStart = inTransform.localPosition;
			localScaleStart = inTransform.localScale;
			if(inSprite != null)
			{
				alphaStart = inSprite.color.a;
				colorStart = inSprite.color;
			}
			else if(inLabel != null)
			{
				alphaStart = inLabel.color.a;
				alpha2Start = inLabel.color2.a;
				alphaShadowStart = inLabel.shadowColor.a;
				colorStart = inLabel.color;
				color2Start = inLabel.color2;
			}
		}
		
		switch(actionType)
		{
			case FigTweenActionType.Bob:
				// Example: bobTimes 5 gives 1800 degrees, so the sine completes five full cycles
				// over the action's time.
				bobTotalAngles = bobTimes * 360;
			break;
		}
	}
	
	public void UnInit(Transform inTransform, FigSprite inSprite, FigSpriteLabel inLabel)
	{
		// Marks the action as not started, so Update stops processing it until the next Init.
		timeStart = -1;
		
		switch(actionType)
		{
			case FigTweenActionType.Bob:
				if(isLocal) inTransform.localPosition = localPosStart;
				else inTransform.position = posStart;
			break;
			
			case FigTweenActionType.Shake:
				if(isLocal) inTransform.localPosition = localPosStart;
				else inTransform.position = posStart;
			break;
			
			case FigTweenActionType.Punch:
				inTransform.localScale = localScaleStart;
			break;
			
			case FigTweenActionType.PositionTo:
				if(isLocal) inTransform.localPosition = positionTo;
				else inTransform.position = positionTo;
			break;
			
			case FigTweenActionType.AlphaTo:
				// The sprite takes precedence; a label is changed only when no sprite is set. All
				// three label layers end at the same alphaTo.
				if(inSprite != null)
				{
					inSprite.color = new Color(inSprite.color.r, inSprite.color.g, inSprite.color.b, alphaTo);
				}
				else if(inLabel != null)
				{
					inLabel.color = new Color(inLabel.color.r, inLabel.color.g, inLabel.color.b, alphaTo);
					inLabel.color2 = new Color(inLabel.color2.r, inLabel.color2.g, inLabel.color2.b, alphaTo);
					inLabel.shadowColor = new Color(inLabel.shadowColor.r, inLabel.shadowColor.g, inLabel.shadowColor.b, alphaTo);
				}
			break;
			
			case FigTweenActionType.ColorTo:
				if(inSprite != null)
				{
					inSprite.color = colorTo;
				}
				else if(inLabel != null)
				{
					inLabel.color = colorTo;
					inLabel.color2 = colorTo;
				}
			break;
		}
	}
	
	public bool Process(Transform inTransform, FigSprite inSprite, FigSpriteLabel inLabel)
	{		
		// Returning true here reports an unstarted action as done. Update never reaches this line
		// because it skips actions whose timeStart is -1.
		if (timeStart == -1f)
		{  // just added and hasn't started yet. Don't process
			return true;
		}
		
		// During the delay the action keeps its current state and does not count as finished.
		if(Time.time - timeStart < delay)
		{  // still pausing for some reason, waiting for delay
			return false;
		}
		// Example: timeStart 10, delay 0.5, time 2 and Time.time 11.5 give elapsed 1 and percent
		// 0.5. A time of zero is at its end at once.
		float elapsed = (Time.time - (timeStart + delay));
		float percent = time > 0f ? Mathf.Clamp(elapsed / time, 0f, 1f) : 1f;
		
		switch(actionType)
		{
			case FigTweenActionType.Bob:
				// The amplitude stays constant while the angle sweeps bobTotalAngles. Both
				// axes share one sine, so the motion runs along a straight line. Example: percent
				// 0.25 with 1800 degrees gives an angle of 450 and a sine of 1, so the offset is
				// bobWidth.
				float xPos = bobWidth * Mathf.Sin(percent*bobTotalAngles*Mathf.Deg2Rad); // width is just translated to x
				float yPos = bobHeight * Mathf.Sin(percent*bobTotalAngles*Mathf.Deg2Rad); // height is translated to y
				if(isLocal) inTransform.localPosition = new Vector3(localPosStart.x + xPos, localPosStart.y + yPos, localPosStart.z);
				else inTransform.position = new Vector3(posStart.x + xPos, posStart.y + yPos, posStart.z);
			break;
			
			case FigTweenActionType.Shake:
				// The offset changes sign on each call and shrinks linearly over time, so how fast
				// it jitters depends on the frame rate, not on time.
				float widthMove = shakeWidth * (1f - percent) * shakeDirection; // width is just translated to x
				float heightMove = shakeHeight * (1 - percent) * shakeDirection; // height is translated to y
				shakeDirection *= -1;
				if(isLocal) inTransform.localPosition = new Vector3(localPosStart.x + widthMove, localPosStart.y + heightMove, localPosStart.z);
				else inTransform.position = new Vector3(posStart.x + widthMove, posStart.y + heightMove, posStart.z);
			break;
			
			case FigTweenActionType.Punch:
				// Starts at the saved scale times punchScale in x and y, z kept, and eases back to the
				// saved scale.
				inTransform.localScale = Vector3.Lerp(new Vector3(localScaleStart.x * punchScale.x, localScaleStart.y * punchScale.y, localScaleStart.z), localScaleStart, percent);
			break;
			
			case FigTweenActionType.PositionTo:
				if(isLocal) inTransform.localPosition = Vector3.Lerp(localPosStart, positionTo, percent);
				else inTransform.position = Vector3.Lerp(posStart, positionTo, percent);
			break;
			
			case FigTweenActionType.Spin:
				// Adds spinSpeed degrees per second each frame. Percent is not used, so the spin
				// lasts until elapsed passes time.
				inTransform.eulerAngles = new Vector3(inTransform.eulerAngles.x, inTransform.eulerAngles.y, inTransform.eulerAngles.z + (spinSpeed*Time.deltaTime));				
			break;
			
			case FigTweenActionType.AlphaTo:
				if(inSprite != null)
				{
					inSprite.color = new Color(inSprite.color.r, inSprite.color.g, inSprite.color.b, Mathf.Lerp(alphaStart, alphaTo, percent));
				}
				else if(inLabel != null)
				{
					inLabel.color = new Color(inLabel.color.r, inLabel.color.g, inLabel.color.b, Mathf.Lerp(alphaStart, alphaTo, percent));
					// Each label layer fades from its own start alpha to the same target.
					inLabel.color2 = new Color(inLabel.color2.r, inLabel.color2.g, inLabel.color2.b, Mathf.Lerp(alpha2Start, alphaTo, percent));
					inLabel.shadowColor = new Color(inLabel.shadowColor.r, inLabel.shadowColor.g, inLabel.shadowColor.b, Mathf.Lerp(alphaShadowStart, alphaTo, percent));
				}
			break;
			
			case FigTweenActionType.ColorTo:
				if(inSprite != null)
				{
					inSprite.color = Color.Lerp(colorStart, colorTo, percent);
				}
				else if(inLabel != null)
				{
					inLabel.color = Color.Lerp(colorStart, colorTo, percent);
					inLabel.color2 = Color.Lerp(color2Start, colorTo, percent);
				}
			break;
		}
		
		// The action finishes on the first frame where elapsed exceeds time. UnInit then applies
		// the end state on that same frame.
		if(elapsed > time)
		{
			UnInit(inTransform, inSprite, inLabel);
			return true;
		}
		
		return false;
	}
}

[Serializable]
public class FigTween : MonoBehaviour
{
	/// <summary>
	/// Actions currently running; each one has been through Init.
	/// </summary>
	private List<FigTweenAction> actionQueue = new List<FigTweenAction>();
	/// <summary>
	/// Actions from the first waitForPrevious one on, kept in event order and released only when the active queue is
	/// empty.
	/// </summary>
	private List<FigTweenAction> actionWaitQueue = new List<FigTweenAction>();
	private List<FigTweenAction> removeActionQueue = new List<FigTweenAction>(); // Actions to remove, cannot do this while iterating through the actionQueue list
	
	public FigSprite sprite;
	public FigSpriteLabel label;
	public string defaultEvent = string.Empty;
	public List<FigTweenEvent> events = new List<FigTweenEvent>(); // list of events, events are a list of actions that run concurrently
	/// <summary>
	/// Stays set after an event's actions have all finished. Update does nothing while it is null,
	/// that is, until the first PlayEvent.
	/// </summary>
	private FigTweenEvent playingEvent;
	
	public void PlayEvent(string inName)
	{
		// Clear the current action queue
		foreach(FigTweenAction action in actionQueue)
		{
			// Interrupted actions are finished through UnInit first, which restores or snaps their
			// values, so the new event captures a settled start state.
			action.UnInit(transform, sprite, label); // Reset to the start in case we were in the middle we don't get confused about where we are    
		}
		actionQueue.Clear();
		actionWaitQueue.Clear();
		
		// Find our event by name
		foreach(FigTweenEvent fEvent in events)
		{
			// The first event with a matching name wins; later events with the same name are never
			// played.
			if(fEvent.name == inName)
			{
				playingEvent = fEvent;
				
				// Add all the actions of the event to the queue
				bool shouldWait = false;
				foreach(FigTweenAction action in fEvent.actions)
				{
					if(action.waitForPrevious) shouldWait = true;
					if(!shouldWait)
					{
						actionQueue.Add(action);
					}
					else
					{
						actionWaitQueue.Add(action);
					}
				}
				
				// init the actions
				foreach(FigTweenAction action in actionQueue)
				{
					action.timeStart = -1;
					action.Init(transform, sprite, label);
				}
				
				return;
			}
		}
		
		// if we're here we just couldn't find the event
		Debug.LogError("Unable to find FigTweenEvent with name: "+inName+" on object: "+gameObject.name); 
	}
	
	void Start()
	{
		// An empty defaultEvent means nothing plays until PlayEvent is called.
		if(defaultEvent != string.Empty) PlayEvent(defaultEvent);
	}
	
	void Update()
	{  
		if(playingEvent != null)
		{
			// check all the actions
			foreach(FigTweenAction action in actionQueue)
			{
				if (action.timeStart != -1f) // Don't process actions that haven't started yet
				{
					bool finished = action.Process(transform, sprite, label);
					if(finished) // this action is finished, move on to the next one
					{
						removeActionQueue.Add(action); // Set to be removed later, can't changet the collection now because we're _iterating_ through it
					}
				}
			}
			
			// remove finished tweens
			foreach (FigTweenAction toBeRemoved in removeActionQueue)
			{
				actionQueue.Remove(toBeRemoved);
			}
			removeActionQueue.Clear();
			
			if(actionQueue.Count == 0 && actionWaitQueue.Count > 0) // next chain
			{
				int count = 0;
				foreach(FigTweenAction action in actionWaitQueue)
				{
					// Releases the next waiting action with the actions after it, up to the next
					// one with waitForPrevious.
					if(action.waitForPrevious && count > 0) break;
					actionQueue.Add(action);
					action.timeStart = -1; 
					action.Init(transform, sprite, label);
					// Reuses removeActionQueue so the released action is taken out of the wait
					// list below.
					removeActionQueue.Add(action);
					count++;
				}
			}
			
			// remove finished tweens from the wait list also
			foreach (FigTweenAction toBeRemoved in removeActionQueue)
			{
				actionWaitQueue.Remove(toBeRemoved);
			}
			removeActionQueue.Clear();
		}
	}
}
