/*
 * An on-screen directional pad that turns a touch's offset from its centre into pressedX and
 * pressedY, each -1, 0 or 1, plus an angle. It moves the nub and arrow sprites to match and hands
 * the values to targetResponder every frame. Axis input from FigInputManager becomes a fake touch
 * point near the centre and goes through the same TouchMove, so both paths share the dead zone and
 * angle rules. twoDirectionMode drops the vertical axis, and the sprites are hidden while a
 * controller or iCade input is active.
 */
using UnityEngine;

public class FigDPAD : FigTouchable
{
	const	int	upAngle = 90;
	const	int	downAngle = 270;
	const	int leftAngle = 180;
	
	public	bool useDeltaTiming = true;
	
	public Transform	offset;

	/// <summary>
	/// Degrees 0..359 counterclockwise from screen right, so up is 90 and left is 180.
	/// </summary>
	public	float pressedAngle = 90; // Angle you have pressed
	public	bool useKeyDeadZone = true;
	/// <summary>
	/// Multiplied by the parent's x scale in Start and by this object's x scale in TouchMove.
	/// </summary>
	public	float deadZone = 4.0f; 
	/// <summary>
	/// Half-width of each direction's arc, so the ranges overlap: with 55, up covers 35–145 and
	/// right covers 0–55 plus 305–360, and a 45° touch sets both pressedX and pressedY.
	/// </summary>
	public	float directionAngleWidth = 55; // How wide the range is from N,S,E,W to touch down
	
	public	FigSprite Sprite_Center; // Nubbin
	public	FigSprite Sprite_Down;   // Arrows
	public	FigSprite Sprite_Left;
	public	FigSprite Sprite_Right;
	public	FigSprite Sprite_Up;
	
	public	FigInputResponder	targetResponder;
	
	public	bool		twoDirectionMode;
	
	public	float		pressedX; // -1, 0, 1
	public	float		pressedY; // -1, 0, 1
	float		lastPressedX;
	float		lastPressedY;
	float		lastPressedAngle;
	public	bool		isBeingPressed;
	
	public	Vector3	initialPos;

	public	float		idleAlpha = 0.4f;
	public	float		fadeSpeed = 0.05f;
	
	public	int			detectWidth = 256;
	
	/// <summary>
	/// When set, a touch moves the pad to the finger, but only rightward and upward of where it
	/// sits.
	/// </summary>
	public	bool	jumpToFinger; // Do we jump the nub to the touch point?
	
	public	Vector3		startPos;
	public	Vector3	worldPos;
	
	public	float		toAlpha;
	float		cAlpha;
	
	bool		activated;
	
	bool activatedByKey;
	
	bool	dragging;
	
	public void UpdateFromDrag()
	{ 
	}
	
	public void iCadeActivate(bool inActivate)
	{
		if (Sprite_Center != null)
			Sprite_Center.active = !inActivate;
		if (Sprite_Down != null)
			Sprite_Down.active = !inActivate;
		if (Sprite_Left != null)
			Sprite_Left.active = !inActivate;
		if (Sprite_Right != null)
			Sprite_Right.active = !inActivate;
		if (Sprite_Up != null)
			Sprite_Up.active = !inActivate;
	}
	
	public override void OnDisable()
	{
		FigInputManager.iCadeActivateEvent -= iCadeActivate;
		
		base.OnDisable ();
	}
	
	public override void OnEnable()
	{
		FigInputManager.iCadeActivateEvent += iCadeActivate;
		if (FigPlatformManager.instance.isController || FigInputManager.iCadeActive)
		{
			iCadeActivate(true);
		}
		base.OnEnable();
	}
	
	public override void Start ()
	{
		SetAlpha(idleAlpha);
		toAlpha = cAlpha;
		
		// Saved so TouchRelease can return the pad after jumpToFinger has moved it.
		initialPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		
		// Applied on each Start call, so deadZone scales with the parent.
		deadZone *= transform.parent.localScale.x;	
		base.Start ();
	}
	
	public void SetAlpha(float inAlpha)
	{
	}
	
	/// <summary>
	/// startPos is the pad centre in screen pixels, the reference point TouchMove measures from.
	/// Activation by keys never jumps the pad.
	/// </summary>
	public override void TouchPress(Vector2 inPos)
	{
		activated = true;
		toAlpha = 1;
		
		if (jumpToFinger && !activatedByKey)
		{
			// Clamp the touch position to the dpad
			Vector2 dpadPos = (Vector2)FigHUDCamera.camInstance.WorldToViewportPoint(transform.position);
			Vector2 screenPos = (Vector2)FigHUDCamera.camInstance.WorldToViewportPoint(FigHUDCamera.camInstance.ScreenToWorldPoint(inPos));
			
			// Clamps in viewport space so the pad cannot move left of or below its current
			// position, then converts back to screen pixels for inPos.
			if (screenPos.x < dpadPos.x){
				screenPos.x = dpadPos.x;
				inPos.x = FigHUDCamera.camInstance.ViewportToScreenPoint(screenPos).x;
			}
			if (screenPos.y < dpadPos.y){
				screenPos.y = dpadPos.y;
				inPos.y = FigHUDCamera.camInstance.ViewportToScreenPoint(screenPos).y;
			}
			transform.position = FigHUDCamera.camInstance.ScreenToWorldPoint(inPos);
			worldPos = transform.position;
			startPos = FigHUDCamera.camInstance.WorldToScreenPoint(transform.position);
		}
		else
		{
			worldPos = transform.position;
			startPos = FigHUDCamera.camInstance.WorldToScreenPoint(transform.position);
		}
		
		TouchMove(inPos);
	}
	
	/// <summary>
	/// Only axes that were pressed are reset; in two-direction mode pressedY is never set, so the
	/// vertical sprites are left alone. The pad returns to initialPos with its current z.
	/// </summary>
	public override void TouchRelease()
	{
		activated = false;
		toAlpha = idleAlpha;
		if (pressedX != 0)
		{
			Sprite_Left.SetAnimWithName("Idle");
			Sprite_Right.SetAnimWithName("Idle");
			pressedX = 0;
		}
		if (!twoDirectionMode && pressedY != 0)
		{
			Sprite_Down.SetAnimWithName("Idle");
			Sprite_Up.SetAnimWithName("Idle");
			pressedY = 0;
		}
		offset.localPosition = Vector3.zero;
		
		transform.localPosition = new Vector3(initialPos.x, initialPos.y, transform.localPosition.z);
		
		lastPressedX = pressedX;
		lastPressedY = pressedY;
		lastPressedAngle = pressedAngle;
	}
	
	/// <summary>
	/// Pushes the offset child one unit toward each pressed axis, and sets each arrow to Pressed,
	/// Up or Idle.
	/// </summary>
	public void UpdateVisuals()
	{
		worldPos = transform.position;
		
		// Vertical
		if (!twoDirectionMode)
		{
			// Vertical arrows are shown again only when no controller or iCade input is active,
			// matching the hiding done in Update.
			if (!FigPlatformManager.instance.isController && !FigInputManager.iCadeActive)
			{
				Sprite_Up.gameObject.SetActive(true);
				Sprite_Down.gameObject.SetActive(true);
			}
			if (pressedY < 0)
			{
				Sprite_Down.SetAnimWithName("Pressed");
				Sprite_Up.SetAnimWithName("Up");
				offset.localPosition = new Vector3(offset.localPosition.x, -1, 0);
			}
			else if(pressedY>0)
			{
				Sprite_Up.SetAnimWithName("Pressed");
				Sprite_Down.SetAnimWithName("Up");
				offset.localPosition = new Vector3(offset.localPosition.x, 1, 0);
			}
			else
			{
				offset.localPosition = new Vector3(offset.localPosition.x, 0, 0);
				Sprite_Up.SetAnimWithName("Idle");
				Sprite_Down.SetAnimWithName("Idle");
			}
		}
		else
		{
			Sprite_Up.gameObject.SetActive(false);
			Sprite_Down.gameObject.SetActive(false);
		}
		
		// Horizontal
		if(pressedX > 0)
		{
			Sprite_Right.SetAnimWithName("Pressed");
			Sprite_Left.SetAnimWithName("Up");
			offset.localPosition = new Vector3(1, offset.localPosition.y, 0);
		}
		else if(pressedX < 0)
		{
			Sprite_Left.SetAnimWithName("Pressed");
			Sprite_Right.SetAnimWithName("Up");
			offset.localPosition = new Vector3(-1, offset.localPosition.y, 0);
		}
		else
		{
			offset.localPosition = new Vector3(0, offset.localPosition.y, 0);
			Sprite_Left.SetAnimWithName("Idle");
			Sprite_Right.SetAnimWithName("Idle");
		}
		
		if (pressedX == 0 && pressedY == 0)
		{
			transform.position = new Vector3(worldPos.x, worldPos.y, transform.position.z);
		}
	}
	
	/// <summary>
	/// Recomputes both axes from scratch on every call; the sprites are refreshed only when either
	/// axis changed.
	/// </summary>
	public override void TouchMove(Vector2 inPos)
	{
		activated = true;
		
		pressedX = 0;
		pressedY = 0;
		
		// Example: with deadZone 4 and scale 1, a move of (3, 2) has length about 3.6, inside the
		// dead zone, so both axes stay 0 and pressedAngle keeps its last value.
		float xDif = inPos.x - startPos.x;
		// Screen y grows upward, so yDif is flipped before the angle is taken.
		float yDif = -1 * (inPos.y - startPos.y);
		
		// Check if within deadzone
		if (Mathf.Sqrt(xDif * xDif + yDif * yDif) >= deadZone * transform.localScale.x)
		{
			// Find the angle
			float radAngle = Mathf.Atan2(yDif, xDif);
			float angle = Mathf.Rad2Deg * radAngle;
			// The int cast truncates: -30.7 becomes (30 + 360) % 360 = 30, a finger up and right;
			// 120.4 becomes 240, down and left.
			int flippedAngle=(-1*(int)angle+360)%360; //convert angle, flip it around so it is between [0,360]
			pressedAngle = flippedAngle;
			
			// Check if within each of the 4 directions
			if (!twoDirectionMode)
			{
				if ((flippedAngle >= upAngle - directionAngleWidth) && (flippedAngle <= upAngle + directionAngleWidth)) pressedY=1;
				else if ((flippedAngle >= downAngle - directionAngleWidth) && (flippedAngle <= downAngle + directionAngleWidth)) pressedY=-1;
			}
			
			if ((flippedAngle >= 0) && (flippedAngle <= directionAngleWidth) || ((flippedAngle >= 360 - directionAngleWidth) && (flippedAngle <= 360))) pressedX=1;
			else if ((flippedAngle >= leftAngle - directionAngleWidth) && (flippedAngle <= leftAngle + directionAngleWidth)) pressedX=-1;
		}
		
		// Compare with old pressedX and pressedY
		if (lastPressedX != pressedX || lastPressedY != pressedY)
		{
			UpdateVisuals();
		}
		
		lastPressedX = pressedX;
		lastPressedY = pressedY;
		lastPressedAngle = pressedAngle;
	}
	
	void Update()
	{
		Vector2 keyInput = new Vector2(FigInputManager.GetAxis("Horizontal"), FigInputManager.GetAxis("Vertical"));
		
		if (FigPlatformManager.instance.isController || FigInputManager.iCadeActive)
		{
			iCadeActivate(true);
		}
		else
		{
			iCadeActivate(false);
		}
		
		if (useKeyDeadZone)
		{
			// Axis pairs shorter than 0.25 count as no input.
			float deadZoneMagnitude = 0.25f;
			if (keyInput.magnitude < deadZoneMagnitude)
			{
				keyInput = Vector2.zero; // dead zone
			}
		}

		float x = keyInput.x;
		float y = keyInput.y;
		
		if (x != 0 || y != 0)
		{
			activatedByKey = true;
			
			// This will be similar to analog stick form, but multiply x by -1
			x *= -1;
			// Traced: right (1, 0) has x negated to -1, Atan2 gives -90, and adding 90 gives 0, a
			// point 20 pixels right of centre. Up (0, 1) gives 90, a point 20 pixels above, which
			// TouchMove reads back as 90. The 20-pixel reach must exceed the scaled dead zone, or
			// key input registers nothing.
			float radAngle = Mathf.Atan2(x, y); // Switch arguments because the angle has to go ccw, and not clockwise
			float angle = Mathf.Rad2Deg * radAngle;
			angle += 90; // Angle is offset from where we want, so fix it
			
			worldPos = transform.position;
			startPos = FigHUDCamera.camInstance.WorldToScreenPoint(transform.position);
			
			// Now we calculate the key input position as if it is the joystick position
			float calcRadAngle = angle * Mathf.Deg2Rad;
			Vector2 calcStickPos = new Vector2(startPos.x, startPos.y); // move from that anchor
			calcStickPos.x += 20 * Mathf.Cos(calcRadAngle); // spread around anchor
			calcStickPos.y += 20 * Mathf.Sin(calcRadAngle);
			
			// Fake input as if it was real joystick input
			TouchMove(calcStickPos);
		}
		else
		{
			// Releases only when keys caused the activation, so idle keys don't release a finger
			// on the pad.
			if (activatedByKey)
			{
				TouchRelease();
				activatedByKey = false;
			}
		}
		
		if (targetResponder != null)
		{
			// Delta timing scales all three components, the angle included.
			if (useDeltaTiming)
				targetResponder.InputMovement(new Vector3(pressedX * Time.deltaTime, pressedY * Time.deltaTime, pressedAngle * Time.deltaTime), activated);
			else
				targetResponder.InputMovement(new Vector3(pressedX, pressedY, pressedAngle), activated);
		}
	}
}
