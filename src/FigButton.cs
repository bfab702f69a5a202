/*
 * A touchable control whose behaviour is picked by buttonType. A plain button forwards presses to
 * targetResponder under gameID. A slider maps the touch position to a 0–1 knob position. A
 * Carousel or List scrolls child FigButtons by carouselOffset: dragging changes the offset
 * directly, and release sets a snap target in destCarouselOffset plus a fling velocity. Update
 * then applies that velocity with decay and clamps the range, and for carousels eases toward the
 * target. Highlighting and Accept on a carousel pass to the child at the current rounded index,
 * and valueLabels cycle through the label on each press.
 */
using UnityEngine;

[System.Serializable]
public class FigButton : FigTouchable
{
	public bool	highlightOnMobile = true;
	
	public string	gameID;
	
	public Camera	HUDCamera;
	
	public FigButtonType	buttonType;
	
	public FigSprite		sprite;
	public FigSpriteLabel	label;
	
	public bool	disabled;
	public bool	noHighlight;
	public bool hideOniCadeActivate;
	
	/// <summary>
	/// Labels cycled by SwitchValue; cValue indexes them, so it must be in range when Start writes
	/// the first label.
	/// </summary>
	public string[]	valueLabels;
	[HideInInspector]
	public int				cValue;
	private int				valueNum;
	
	/// <summary>
	/// Fraction of the collider width where the slider knob sits, kept within 0 to 1.
	/// </summary>
	public float	sliderPercent = 1.0f;
	public FigSprite sliderKnob;
	
	/// <summary>
	/// Children are laid out carouselDist apart; carouselOffset is the scroll distance in the same
	/// units, with 0 showing the first child.
	/// </summary>
	public GameObject[]	carouselButtons;
	public float		carouselDist;
	/// <summary>
	/// Collider height captured in Start, used by List mode to work out how many rows fit.
	/// </summary>
	private float		listHeight;
	public float		listButtonHeight;
	public float		carouselOffset;
	public bool	carouselResetOnShow = true;
	
	Vector2		startDragPos;
	Vector2		lastDragPos;
	/// <summary>
	/// Offset the carousel settles on, always a whole multiple of carouselDist when set on release
	/// or by ShiftCarousel.
	/// </summary>
	float		destCarouselOffset;
	bool		movedThisFrame;
	/// <summary>
	/// Offset change applied per frame while not dragging; Update multiplies it by 0.85 each frame.
	/// </summary>
	[HideInInspector]
	public float		velocity;
	
	float		lastCarouselOffset;
	/// <summary>
	/// Index last highlighted by UpdateCarouselToOffset, so it only re-highlights when the index
	/// changes; -1 means none yet, and OnEnable turns it into 0.
	/// </summary>
	int			lastCarouselButtonID = -1;
	BoxCollider	cBoxCollider;
	public bool isCarouselButton;
	[HideInInspector]
	public bool	dragging;
	
	/// <summary>
	/// The highlighted scale is initialScale times this, e.g. a scale of 1 becomes 1.2.
	/// </summary>
	float	highlightScale = 1.2f;
	
	Color	highlightTopColor = new Color(0.89f, 0.93725f, 1.000f, 1.0f);
	Color	highlightBotColor = new Color(0.1f, 0.4f, 0.85f, 1.0f);
	
	/// <summary>
	/// initialScale is captured once, on the first Highlight call, so repeated highlights scale
	/// from the original size instead of compounding.
	/// </summary>
	bool setInitialScale;
	Vector3	initialScale;
	
	Color initialTopColor;
	Color initialBotColor;
	
	public FigInputResponder	targetResponder;
	
	Vector2		lastTouchPress;
	
	/// <summary>
	/// Expects a BoxCollider on the object. For Carousel and List it flags every child as a
	/// carousel button, which lets the child's TouchRelease reach its responder, and lays the
	/// children out at offset 0.
	/// </summary>
	public override void Start()
	{
		cBoxCollider = (BoxCollider)collider;
		
		valueNum = valueLabels.Length;
		
		// Set default label
		if (valueNum > 0 && label != null)
		{
			label.text = valueLabels[cValue];
		}
		
		if (buttonType == FigButtonType.Carousel || buttonType == FigButtonType.List)
		{
			listHeight = cBoxCollider.size.y;
			
			touchableIsDraggable = true;

			// Init carousel
			foreach (GameObject b in carouselButtons)
			{
				FigButton button = b.GetComponent<FigButton>();
				button.isCarouselButton = true;
				if (button.sprite != null)
				{
					button.sprite.ignoreSnapToGrid = true;
				}
			}
			UpdateCarouselToOffset(0);
		}
		else if (buttonType == FigButtonType.Slider)
		{
			sliderKnob.ignoreSnapToGrid = true;
			UpdateSliderKnob();
		}
		
		base.Start();
	}
	
	/// <summary>
	/// Non-scrolling types scale up (a slider scales only its knob and label) and notify
	/// targetResponder. Carousel and List instead highlight just the child at the current rounded
	/// index and clear the rest.
	/// </summary>
	public void Highlight(bool inHighlight)
	{
		highlighted = inHighlight;
		
		// Save initial scale
		if (!setInitialScale)
		{
			initialScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		
			setInitialScale = true;
		}
		
		if (buttonType != FigButtonType.Carousel && buttonType != FigButtonType.List)
		{
			if (highlighted)
			{
				if (targetResponder != null)
					targetResponder.ButtonHighlight(gameID, this);
				
				if (!noHighlight)
				{
					if (buttonType == FigButtonType.Slider)
					{
						// The slider keeps its track size and enlarges only the knob and label.
						sliderKnob.transform.localScale = initialScale * highlightScale;
						
						if (label != null)
						{
							label.transform.localScale = initialScale * highlightScale;
						}
					}
					else
					{
						transform.localScale = initialScale * highlightScale;
					}
				}
			}
			else
			{
				if (!noHighlight)
				{
					if (buttonType == FigButtonType.Slider)
					{
						sliderKnob.transform.localScale = initialScale;
						
						if (label != null)
						{
							label.transform.localScale = initialScale;
						}
					}
					else
					{
						transform.localScale = initialScale;
					}
				}
			}
		}
		else
		{
			// Rounds the offset to the nearest child: with carouselDist 100 and offset 160, (160 +
			// 50) / 100 = 2.1 truncates to 2. There is no clamping here, so an index past the end
			// highlights no child.
			int count = (int)((carouselOffset + carouselDist / 2) / carouselDist);
			int tickCount = 0;
			foreach (GameObject b in carouselButtons)
			{
				FigButton button = b.GetComponent<FigButton>();
				if (highlighted && tickCount == count)
				{
					button.Highlight(true);
				}
				else
				{
					button.Highlight(false);
				}
				tickCount++;
			}
		}
	}
	
	/// <summary>
	/// Wraps cValue around the labels, e.g. with three labels it goes 0, 1, 2, 0; does nothing when
	/// there are none.
	/// </summary>
	public void	SwitchValue()
	{
		// Change value if there are any
		if (valueNum > 0)
		{
			cValue++;
			if (cValue > valueNum - 1)
				cValue = 0;
			
			if (label != null)
			{
				label.text = valueLabels[cValue];
			}
		}
	}
	
	// Update for mouse dragging
	public override void TouchDragStart(Vector2 inStartPos, Vector2 inPos)
	{
		// Zeroing velocity stops any fling still running once a new drag begins.
		lastDragPos = inStartPos;
		dragging = true;
		velocity = 0;
	}
	
	public override void TouchDrag (Vector2 inPos)
	{
		// On a Carousel a finger moving left raises the offset; on a List a finger moving up
		// raises it, since screen y grows upward, so the content follows the finger.
		if (buttonType == FigButtonType.Carousel || buttonType == FigButtonType.List)
		{
			if (buttonType == FigButtonType.Carousel)
				carouselOffset += lastDragPos.x - inPos.x;
			else
				carouselOffset -= lastDragPos.y - inPos.y;
			
			// Keeps the snap target level with the drag until release picks a new one.
			destCarouselOffset = carouselOffset;
			
			UpdateCarouselToOffset(carouselOffset);
			
			lastDragPos = inPos;
			movedThisFrame = true;
			
			dragging = true;
		}
	}
	
	/// <summary>
	/// Slider only: converts the screen point to the button's local space and shifts it by half the
	/// collider width so the left edge is 0, e.g. width 200 and local x -50 give 50 / 200 = 0.25.
	/// </summary>
	public override void TouchMove (Vector2 inPos)
	{
		if (buttonType == FigButtonType.Slider)
		{
			// Find how far along this slider we touched
			Vector3	realPos = HUDCamera.ScreenToWorldPoint(inPos);
			
			Debug.Log (realPos);
			
			float	tX = transform.InverseTransformPoint(realPos).x + cBoxCollider.size.x / 2;
			
			sliderPercent = tX / cBoxCollider.size.x;
			sliderPercent = Mathf.Clamp(sliderPercent, 0, 1);
			UpdateSliderKnob();
		}	
	}
	
	/// <summary>
	/// Snaps the target to the nearest child, clamped to 0..Length-1. It then sets a fling velocity
	/// from the first finger's movement this frame, except within 10 units of either end, where
	/// velocity is zeroed. The Carousel negates x because its offset grows as the finger moves
	/// left.
	/// </summary>
	public override void TouchDragRelease(Vector2 inPos)
	{
		// Round to the nearest button
		int count = (int)((carouselOffset + carouselDist / 2) / carouselDist);
		if (count < 0)
			count = 0;
		else if (count + 1 >= carouselButtons.Length)
			count = carouselButtons.Length - 1;
		
		destCarouselOffset = count * carouselDist;
		
		dragging = false;
		
		if (carouselOffset < 10 || carouselOffset > GetCarouselSize() - 10)
		{
			velocity = 0.0f;
		}
		else		
		{
			if (buttonType == FigButtonType.Carousel)
				velocity = -FingerGestures.GetFinger(0).DeltaPosition.x;
			else
				velocity = FingerGestures.GetFinger(0).DeltaPosition.y;
		}
	}
	
	/// <summary>
	/// Distance between the first and last child's world positions; for a List it is first minus
	/// last because rows run downward. Needs at least one child.
	/// </summary>
	public float GetCarouselSize()
	{
		if (buttonType == FigButtonType.Carousel)
			return carouselButtons[carouselButtons.Length - 1].transform.position.x - carouselButtons[0].transform.position.x;
		else
			return carouselButtons[0].transform.position.y - carouselButtons[carouselButtons.Length - 1].transform.position.y;
	}
	
	/// <summary>
	/// When hideOniCadeActivate is set, sprite and label visibility is re-applied every frame, not
	/// only when the event fires.
	/// </summary>
	public void Update()
	{
		if (hideOniCadeActivate && (FigPlatformManager.instance.isController || FigInputManager.iCadeActive))
		{
			iCadeActivate(true);
		}
		else if (hideOniCadeActivate)
		{
			iCadeActivate(false);
		}
		
		if (buttonType == FigButtonType.Carousel && carouselButtons != null)
		{
			float size = GetCarouselSize();
			
			if (carouselOffset < 0)
			{
				carouselOffset = 0;
				UpdateCarouselToOffset(carouselOffset);
			}
			else if (carouselOffset > size)
			{
				carouselOffset = size;
				UpdateCarouselToOffset(carouselOffset);
			}
		}
		
		if (buttonType == FigButtonType.List && carouselButtons != null)
		{
			// Largest List offset: the total row span, minus the whole rows that fit in
			// listHeight, minus half a button. Example: 10 rows, carouselDist 50, listHeight 220
			// and listButtonHeight 40 give 500 - 4*50 - 20 = 280. A negative result means all rows
			// fit, so the offset stays at 0.
			float size = ((float)carouselButtons.Length * carouselDist) - ((int)(listHeight / carouselDist)) * carouselDist - (listButtonHeight / 2);
			
			if (size < 0)
			{
				carouselOffset = 0;
				UpdateCarouselToOffset(0);
			}
			else if (carouselOffset < 0)
			{
				carouselOffset = 0;
				UpdateCarouselToOffset(carouselOffset);
			}
			else if (carouselOffset > size)
			{
				carouselOffset = size;
				UpdateCarouselToOffset(size);
			}
		}
		
		// Carousel momentum: while |velocity| exceeds 0.1 it is added to the offset and decays by
		// 0.85 per frame, with the snap target recomputed each time. After that the offset closes
		// a fifth of the remaining gap each frame, e.g. from 100 toward 200 it goes 120, 136,
		// 148.8.
		if (buttonType == FigButtonType.Carousel && !dragging)
		{			
			if (Mathf.Abs(velocity) > 0.1f)
			{
				carouselOffset += velocity;
				velocity *= 0.85f;
				UpdateCarouselToOffset(carouselOffset);
				
				// Round to the nearest button
				int count = (int)((carouselOffset + carouselDist / 2) / carouselDist);
				if (count < 0)
					count = 0;
				else if (count + 1 >= carouselButtons.Length)
					count = carouselButtons.Length - 1;
				
				destCarouselOffset = count * carouselDist;
			}
			else
			{
				velocity = 0.0f;
				
				if (carouselOffset != destCarouselOffset)
				{
					carouselOffset = carouselOffset + (destCarouselOffset - carouselOffset) / 5.0f;
					UpdateCarouselToOffset(carouselOffset);
				}
			}
		}
		else if (buttonType == FigButtonType.List && !dragging)
		{			
			// List scrolling only decays its velocity; there is no easing stage, so it stops
			// wherever the momentum runs out.
			carouselOffset += velocity;
			velocity *= 0.85f;
			UpdateCarouselToOffset(carouselOffset);
			
			// Round to the nearest button
			int count = (int)((carouselOffset + carouselDist / 2) / carouselDist);
			if (count < 0)
				count = 0;
			else if (count + 1 >= carouselButtons.Length)
				count = carouselButtons.Length - 1;
			
			destCarouselOffset = count * carouselDist;
		}
	}
	
	/// <summary>
	/// Floors the offset so children land on whole units. Carousel child i sits at x =
	/// carouselDist*i - offset. List child i sits at y = listHeight/2 - listButtonHeight/2 -
	/// (carouselDist*i - offset), which puts the first row against the collider's top edge at
	/// offset 0.
	/// </summary>
	public void UpdateCarouselToOffset(float inOffset)
	{
		// Floor the pixel value
		inOffset = Mathf.Floor(inOffset);
		
		// Adjust carousel buttons
		int count = 0;
		foreach (GameObject b in carouselButtons)
		{
			if (buttonType == FigButtonType.Carousel)
				b.transform.localPosition = new Vector3(carouselDist * count - inOffset, b.transform.localPosition.y, b.transform.localPosition.z);
			else
				b.transform.localPosition = new Vector3(b.transform.localPosition.x, listHeight / 2 - listButtonHeight / 2 - (carouselDist * count - inOffset), b.transform.localPosition.z);
			count++;
		}
		
		if (buttonType == FigButtonType.Carousel)
		{
			// Highlight the correct button
			count = 0;
			// The highlight index comes from the carouselOffset field, not from the floored
			// argument.
			int destButtonID = (int)((carouselOffset + carouselDist / 2) / carouselDist);
			if (destButtonID != lastCarouselButtonID)
			{
				foreach (GameObject b in carouselButtons)
				{
					FigButton button = b.GetComponent<FigButton>();
					if (highlighted && count == destButtonID)
					{
						button.Highlight(true);
					}
					else
					{
						button.Highlight(false);
					}
					count++;
				}
				
				lastCarouselButtonID = destButtonID;
			}
		}
	}
	
	/// <summary>
	/// Setting lastCarouselButtonID to 0 makes the following layout call skip its highlight pass at
	/// offset 0; OnEnable then highlights child 0 itself.
	/// </summary>
	public void ResetCarousel()
	{
		carouselOffset = 0.0f;
		destCarouselOffset = 0.0f;
		lastCarouselButtonID = 0;
		UpdateCarouselToOffset(carouselOffset);
	}
	
	/// <summary>
	/// Steps 10% per direction unit, e.g. 0.45 with -1 becomes 0.35, then calls Accept so the
	/// responder receives a press and a release.
	/// </summary>
	public void	ShiftSlider(int inDirection)
	{
		sliderPercent += 0.1f * inDirection;
		sliderPercent = Mathf.Clamp(sliderPercent, 0, 1);
		UpdateSliderKnob();
		
		Accept();
	}
	
	public void	UpdateSliderKnob()
	{
		BoxCollider	bbox = (BoxCollider)collider;
		// Knob x = sliderPercent * width - width/2, so 0.25 on a 200-wide collider gives -50,
		// centred on the collider's local origin.
		sliderKnob.transform.localPosition = new Vector3((sliderPercent * bbox.size.x) - bbox.size.x / 2, 0, sliderKnob.transform.localPosition.z);
	}
	
	/// <summary>
	/// Moves the snap target one child, wrapping around, e.g. with five children index 4 plus 1
	/// becomes 0; Update eases there once velocity is spent.
	/// </summary>
	public void ShiftCarousel(int inDirection)
	{
		int	count = (int)((carouselOffset + carouselDist / 2) / carouselDist);
		
		count += inDirection;
		
		if (count < 0)
			count = carouselButtons.Length - 1;
		else if (count >= carouselButtons.Length)
			count = 0;
		
		destCarouselOffset = count * carouselDist;
	}
	
	/// <summary>
	/// Carousels forward Accept to the current child (index clamped). Every other type cycles its
	/// value and sends press then release at once, but only if a responder is set.
	/// </summary>
	public override void Accept()
	{
		if (buttonType != FigButtonType.Carousel)
		{
			if (targetResponder != null)
			{
				SwitchValue();
				targetResponder.ButtonPress(gameID, this);
				targetResponder.ButtonRelease(gameID, this);
			}
		}
		else
		{
			int	count = (int)((carouselOffset + carouselDist / 2) / carouselDist);
			
			if (count < 0)
				count = 0;
			else if (count + 1 >= carouselButtons.Length)
				count = carouselButtons.Length - 1;
			
			carouselButtons[count].GetComponent<FigButton>().Accept();
		}
	}
	
	/// <summary>
	/// EnableButton and DisableButton act only when the state actually changes, switching the
	/// sprite to Idle or Disabled.
	/// </summary>
	public void EnableButton()
	{
		if (disabled)
		{
			disabled = false;
			
			if (sprite != null)
			{
				sprite.SetAnimWithName("Idle");
			}
		}
	}
	
	public void DisableButton()
	{
		if (!disabled)
		{
			disabled = true;
			
			if (sprite != null)
			{
				sprite.SetAnimWithName("Disabled");
			}
		}
	}
	
	/// <summary>
	/// Ignored while disabled. The press point is kept so a carousel release can find which child
	/// was touched. Plain buttons report the press immediately; sliders move the knob to the touch.
	/// </summary>
	public override void TouchPress(Vector2 inPos)
	{
		if (disabled)
			return;
		
		lastTouchPress = inPos;
		
		if (sprite != null)
		{
			sprite.SetAnimWithName("Down");
		}
		
		if (buttonType == FigButtonType.Button)
		{
			if (targetResponder != null)
			{
				SwitchValue();
				targetResponder.ButtonPress(gameID, this);
			}
		}
		else if (buttonType == FigButtonType.Slider)
		{
			TouchMove(inPos);
			sliderKnob.SetAnimWithName("Down");
		}
	}
	
	public override void TouchRelease()
	{
		if (disabled)
			return;
		
		if (buttonType == FigButtonType.Button)
		{
			// The release is reported only when registered or when the button belongs to a
			// carousel, a flag set by its parent's Start.
			if (registered || isCarouselButton)
			{
				if (targetResponder != null)
				{
					targetResponder.ButtonRelease(gameID, this);
				}
			}
			
			isDown = false;
			if (sprite != null)
			{
				sprite.SetAnimWithName("Idle");
			}
		}
		else if (buttonType == FigButtonType.Carousel || buttonType == FigButtonType.List)
		{
			// Forwards the release to the first child whose area contains the original press
			// point, not the release point.
			foreach (GameObject b in carouselButtons)
			{
				FigTouchable t = b.GetComponent<FigTouchable>();
				if (t.IsBeingTouched(lastTouchPress))
				{
					t.TouchRelease();
					break;
				}
			}
		}
		else if (buttonType == FigButtonType.Slider)
		{
			if (registered)
			{
				if(targetResponder != null)
				{
					targetResponder.ButtonRelease(gameID, this);
				}
			}
			
			sliderKnob.SetAnimWithName("Idle");
		}
	}
	
	/// <summary>
	/// Passing true hides the sprite and label; passing false shows them.
	/// </summary>
	public void iCadeActivate(bool inActivate)
	{
		if (sprite != null)
			sprite.active = !inActivate;
		
		if (label != null)
			label.active = !inActivate;
	}
	
	/// <summary>
	/// Unsubscribing depends on hideOniCadeActivate, so the flag must have the same value as when
	/// OnEnable subscribed.
	/// </summary>
	public override void OnDisable()
	{
		if (hideOniCadeActivate)
		{
			FigInputManager.iCadeActivateEvent -= iCadeActivate;
		}
		
		base.OnDisable ();
	}
	
	public override void OnEnable()
	{
		if (hideOniCadeActivate)
		{
			FigInputManager.iCadeActivateEvent += iCadeActivate;
			if (FigPlatformManager.instance.isController || FigInputManager.iCadeActive)
			{
				iCadeActivate(true);
			}
		}	
		
		if (buttonType == FigButtonType.Carousel || buttonType == FigButtonType.List)
		{
			if (carouselResetOnShow)
				ResetCarousel();
			
			// A carousel never laid out still holds -1, which becomes 0 so the loop below
			// highlights the first child.
			if (lastCarouselButtonID == -1)
				lastCarouselButtonID = 0;
			
			int	count = 0;
			
			foreach (GameObject b in carouselButtons)
			{
				if (count == lastCarouselButtonID)
				{
					FigButton button = b.GetComponent<FigButton>();
					button.Highlight(true);
					break;
				}
				count++;
			}
		}
		base.OnEnable();
	}
}
