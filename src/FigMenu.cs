using UnityEngine;

// A menu screen. Its buttons send their IDs here: "Menu_CallingMenu" goes back to the menu that opened
// this one, "Menu_<Name>" opens the menu whose object is named <Name>, anything else goes to
// MenuButtonRelease. With keys, MenuUp/MenuDown move over the rows of highlightButtons, MenuLeft/MenuRight
// across a row's horizButtons (or move a slider or carousel), and Accept presses the highlighted button.
public class FigMenu : FigInputResponder
{
	public FigMenu callingMenu;
	public FigMenuHighlight[] highlightButtons;
	
	int cRow;
	int cColumn = -1;
	bool skipInput;
	
	public virtual void Show()
	{
		gameObject.SetActive(true);
		
		// Keys held when the menu opens are not taken as input to it.
		skipInput = true;
		
		if(highlightButtons != null && highlightButtons.Length > 0)
		{
			foreach(FigMenuHighlight row in highlightButtons)
			{
				row.button.Highlight(false);
				if(row.horizButtons != null)
				{
					foreach(FigButton button in row.horizButtons)
						button.Highlight(false);
				}
			}
			
			cRow = 0;
			cColumn = ColumnOf(highlightButtons[0]);
			CurrentButton().Highlight(true);
		}
	}
	
	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public virtual void Update()
	{
		if(skipInput)
		{
			skipInput = false;
			return;
		}
		
		if(highlightButtons == null || highlightButtons.Length == 0)
			return;
		
		if(FigInputManager.GetButtonDown("MenuDown"))
			MoveRow(1);
		else if(FigInputManager.GetButtonDown("MenuUp"))
			MoveRow(-1);
		else if(FigInputManager.GetButtonDown("MenuRight"))
			MoveColumn(1);
		else if(FigInputManager.GetButtonDown("MenuLeft"))
			MoveColumn(-1);
		else if(FigInputManager.GetButtonDown("Accept"))
		{
			FigButton button = CurrentButton();
			if(button.gameObject.activeInHierarchy)
				button.Accept();
		}
	}
	
	public override void ButtonRelease(string inID, FigButton inButton)
	{
		if(inID == "Menu_CallingMenu")
		{
			Hide();
			callingMenu.Show();
		}
		else if(inID.StartsWith("Menu_", System.StringComparison.Ordinal))
		{
			FigMenu menu = FindMenu(inID.Substring(5));
			if(menu == null)
			{
				Debug.Log("ERROR: Menu not found: " + inID);
				return;
			}
			
			Hide();
			menu.callingMenu = this;
			menu.Show();
		}
		else
		{
			MenuButtonRelease(inID, inButton);
		}
	}
	
	public virtual void MenuButtonRelease(string inID, FigButton inButton)
	{
	}
	
	public virtual void ProductPurchased(string inName, float inPrice)
	{
	}
	
	// Menus are found by object name, shown or hidden.
	FigMenu FindMenu(string inName)
	{
		foreach(FigMenu menu in Resources.FindObjectsOfTypeAll(typeof(FigMenu)))
		{
			if(menu.gameObject.name == inName)
				return menu;
		}
		
		return null;
	}
	
	int ColumnOf(FigMenuHighlight inRow)
	{
		if(inRow.horizButtons == null)
			return -1;
		
		return System.Array.IndexOf(inRow.horizButtons, inRow.button);
	}
	
	FigButton CurrentButton()
	{
		if(cRow >= highlightButtons.Length)
		{
			cRow = 0;
			cColumn = ColumnOf(highlightButtons[0]);
		}
		
		FigMenuHighlight row = highlightButtons[cRow];
		if(cColumn >= 0 && row.horizButtons != null && cColumn < row.horizButtons.Length)
			return row.horizButtons[cColumn];
		
		return row.button;
	}
	
	void Select(int inRow, int inColumn)
	{
		FigButton oldButton = CurrentButton();
		
		cRow = inRow;
		cColumn = inColumn;
		
		FigButton newButton = CurrentButton();
		if(newButton != oldButton)
		{
			oldButton.Highlight(false);
			newButton.Highlight(true);
		}
	}
	
	// Rows and columns wrap round; buttons that are not shown are skipped.
	void MoveRow(int inDirection)
	{
		int count = highlightButtons.Length;
		int row = cRow;
		
		for(int i = 0; i < count; i++)
		{
			row = (row + inDirection + count) % count;
			if(highlightButtons[row].button.gameObject.activeInHierarchy)
			{
				Select(row, ColumnOf(highlightButtons[row]));
				return;
			}
		}
	}
	
	void MoveColumn(int inDirection)
	{
		FigButton current = CurrentButton();
		FigButton[] buttons = highlightButtons[cRow].horizButtons;
		
		if(buttons == null || buttons.Length == 0)
		{
			if(current.buttonType == FigButtonType.Slider)
				current.ShiftSlider(inDirection);
			else if(current.buttonType == FigButtonType.Carousel)
				current.ShiftCarousel(inDirection);
			return;
		}
		
		int count = buttons.Length;
		int column = cColumn;
		if(column < 0)
			column = (inDirection > 0) ? -1 : count;
		
		for(int i = 0; i < count; i++)
		{
			column = (column + inDirection + count) % count;
			if(buttons[column].gameObject.activeInHierarchy)
			{
				Select(cRow, column);
				return;
			}
		}
	}
}
