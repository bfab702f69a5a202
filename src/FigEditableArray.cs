/*
 * Serializable data types for editable collections. FigEditableArrayItemBase carries a name,
 * hidden flags, a heading and a GUID string, plus virtual Clone and Init methods. FigEditableList
 * wraps a List of FigEditableListItem-derived items, together with delegates that draw or create
 * items and several option flags.
 */
using UnityEngine;

[System.Serializable]
public class FigEditableArrayItemBase
{
	public string name = string.Empty;
	
	[HideInInspector]
	public bool isRed;
	[HideInInspector]
	public bool isBlue;
	[HideInInspector]
	public bool collapsed;
	[HideInInspector]
	public bool wasCollapsed;
	
	[HideInInspector]
	public string subHeading;
	
	[HideInInspector]
	public string myGUID;
		
	/// <summary>
	/// Copies only the name; flags, subHeading and myGUID start fresh, so subclasses such as
	/// FigDialogBoxDialog override this to copy their own fields.
	/// </summary>
	public virtual object Clone()
	{			
		return new FigEditableArrayItemBase()
		{
			name = this.name
		};
	}
	
	public virtual void Init()
	{				
	}
}

[System.Serializable]
public class FigEditableListItem
{	
    public string name;
	public bool collapsed;
	public bool enabled = true;
}

[System.Serializable]
public class FigEditableList<T> where T : FigEditableListItem, new()
{
	public bool collapsible = true;
	private bool collapsed = true;
	
	public System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
	public delegate T DelegateItemUI(T inObject);
	public DelegateItemUI delegateItemUI;
	
	public delegate T DelegateNewItem();
	public DelegateNewItem delegateNewItem;
	
	public bool alwaysHaveOneItem;
	public bool selectionList;
	public bool reversedSelectionList;
	public bool showVisibleButton;
	private T selected;
}
