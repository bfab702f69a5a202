/*
 * A serializable name with a list of FigTweenActions, both empty when created.
 */
using System.Collections.Generic;

[System.Serializable]
public class FigTweenEvent
{
	public string name = string.Empty;
	public List<FigTweenAction> actions = new List<FigTweenAction>();
}
