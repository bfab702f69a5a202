/*
 * ShowSpeechBubble picks a random line matching the speaker and action. Update hides it showTime
 * seconds later, and no new timed bubble is accepted for another showTime after that. A cutscene
 * bubble sets hideTime to 0, so Update never times it out, and only CSSpeechBubbleDeactivate or
 * the speaker's destruction takes it down. Each frame Update moves the label to the speaker's
 * position plus bubbleOffset.
 */
using UnityEngine;
using System.Collections.Generic;

// Shows one speech bubble at a time over its speaker: a line picked for the speaker and action
// for a while, or a cutscene's text until the cutscene takes it down.
public class SMW_SpeechBubbleManager : MonoSingleton<SMW_SpeechBubbleManager>
{
	[System.Serializable]
	public class SpeechLine
	{
		public string speakerID = string.Empty;
		public string action = string.Empty;
		public string text = string.Empty;
	}
	
	public List<SpeechLine> lines = new List<SpeechLine>();
	public FigSpriteLabel bubbleLabel;
	public Vector3 bubbleOffset = new Vector3(0, 40, -10);
	public float showTime = 2f;
	
	public string currentText = string.Empty;
	private Transform currentSpeaker;
	private float hideTime;
	private float nextBubbleTime;
	
	public void ShowSpeechBubble(string inSpeakerID, string inAction, Transform inSpeaker)
	{
		List<SpeechLine> speakerLines = lines.FindAll(l => l.speakerID == inSpeakerID && l.action == inAction);
		
		// With showTime 2 and a bubble shown at time 10, it hides at 12 and the next timed bubble
		// is allowed at 14. A speaker and action with no lines shows nothing and leaves the times
		// alone.
		if(Time.time < nextBubbleTime || speakerLines.Count == 0)
		{
			return;
		}
		
		Show(speakerLines[Random.Range(0, speakerLines.Count)].text, inSpeaker);
		hideTime = Time.time + showTime;
		nextBubbleTime = hideTime + showTime;
	}
	
	public void CSSpeechBubble(string inText, Transform inSpeaker)
	{
		Show(inText, inSpeaker);
		// A cutscene bubble does not change nextBubbleTime, so timed bubbles keep their earlier
		// wait.
		hideTime = 0;
	}
	
	public void CSSpeechBubbleDeactivate()
	{
		currentText = string.Empty;
		currentSpeaker = null;
		bubbleLabel.gameObject.SetActive(false);
	}
	
	void Show(string inText, Transform inSpeaker)
	{
		currentText = inText;
		currentSpeaker = inSpeaker;
		bubbleLabel.text = inText;
		bubbleLabel.gameObject.SetActive(true);
		Debug.Log("Speech bubble: " + inText);
	}
	
	void Update()
	{
		if(currentText == string.Empty)
		{
			return;
		}
		
		// A destroyed speaker compares equal to null, which hides the bubble at once.
		if(currentSpeaker == null || (hideTime > 0 && Time.time >= hideTime))
		{
			CSSpeechBubbleDeactivate();
			return;
		}
		
		bubbleLabel.transform.position = currentSpeaker.position + bubbleOffset;
	}
}
