/*
 * Base component for interface objects that take touch input. It registers itself with
 * FigInputManager on the layer in touchableInputLayer, and its virtual Touch* hooks are empty or
 * logging defaults for subclasses to override. Registration follows the object's lifetime: Start
 * registers once when touchableRegisterAtStart is set, OnEnable registers again only after Start
 * has run, and OnDisable always unregisters and releases any touch still held down. Two hit tests
 * are offered: a physics raycast through the HUD camera, and a screen-space box check against the
 * BoxCollider.
 */
using UnityEngine;

public class FigTouchable : MonoBehaviour 
{
	public bool touchableRegisterAtStart = true;
	public FigInputLayer touchableInputLayer;
	public bool touchableIsDraggable = false; // Can it be dragged?  
	public bool highlighted = false; // Is the button currently highlighted?
	
	[HideInInspector]
	public int fingerID; // The index of the finger tracking this entity is at.  
	[HideInInspector] public bool isDown = false;
	[HideInInspector] public float downTime = 0;
	
	[HideInInspector] public bool isDragging = false; // Is entity currently being dragged?
	
	/// <summary>
	/// Set by TouchRegister and cleared by TouchUnregister, so it shows whether this object is
	/// currently on a layer.
	/// </summary>
	internal bool registered = false;
	private FigInputLayer registeredLayer;
	/// <summary>
	/// Stays false until Start runs. Unity calls OnEnable before Start, so this keeps that first
	/// OnEnable from registering a second time.
	/// </summary>
	private bool inited = false;
	
	public string unityHotKey;
	public virtual void Start()
	{
		if(touchableRegisterAtStart) TouchRegister();
		inited = true;
	}

	public virtual void Accept()
	{}
	
	public virtual void TouchPress(Vector2 inPos)
	{
	}
	
	public virtual void TouchHold()
	{
	}
	
	public virtual void TouchMove(Vector2 inPos)
	{ 
	}
	
	public virtual void TouchRelease()
	{ 
	}
	
	// Started draggin'
	public virtual void TouchDragStart( Vector2 inStartPos, Vector2 inPos )
	{
		Debug.Log(name+": Drag start");
	}

	// Is currently dragging
	public virtual void TouchDrag(Vector2 inPos) 
	{
		Debug.Log(name+": Drag");
		// Uses a fixed depth of 10 units in front of the main camera, so the dragged object moves
		// on that plane rather than keeping its own depth.
		Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(inPos.x, inPos.y, 10f));
		transform.position = screenPos;
	}
	
	// Stopped draggin'
	public virtual void TouchDragRelease(Vector2 inPos)
	{ 
		Debug.Log(name+": Drag release");
	}
	
	public bool IsBeingTouched(Vector2 inPos)
	{
		Ray ray = FigHUDCamera.camInstance.ScreenPointToRay(inPos);
		// Every hit along the ray is checked, so this object still counts as touched when another
		// collider lies in front of it.
		RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity);
		// check every hit
		for (int i = 0; i < hits.Length; i++)
		{
			// does it hit a collider on this gameObject? 
			if (hits[i].collider == collider) return true;
		}
		
		return false;
	}	
	
	public bool IsBeingTouched2(Vector2 inPos)
	{
		Vector3 spot = FigHUDCamera.camInstance.WorldToScreenPoint(transform.position);
		BoxCollider bc = (BoxCollider)collider;
		// The box size is multiplied by this transform's scale and its parent's scale, so the
		// parent's scale affects the hit area as well.
		float sizeX = bc.size.x * transform.localScale.x * (transform.parent != null ? transform.parent.localScale.x : 1f);
		float sizeY = bc.size.y * transform.localScale.y * (transform.parent != null ? transform.parent.localScale.y : 1f);
		float offsetX = bc.center.x;
		float offsetY = bc.center.y;
		
		// Bounds are inclusive, so a touch exactly on the edge counts. Example: spot.x 100, centre
		// 0 and sizeX 40 accept x from 80 to 120.
		if( inPos.x >= spot.x + offsetX - sizeX/2f &&
			inPos.x <= spot.x + offsetX + sizeX/2f &&
			inPos.y >= spot.y + offsetY - sizeY/2f &&
			inPos.y <= spot.y + offsetY + sizeY/2f )
		{
			return true;
		}
		return false;    
	}
		
	public void TouchRegister()
	{
		registered = true;
		registeredLayer = touchableInputLayer;
		FigInputManager.instance.RegisterTouchable(touchableInputLayer, this);
	}
	
	public void TouchUnregister()
	{
		registered = false;
		// A touch still held at unregister time gets its TouchRelease, so a subclass is not left
		// in a pressed state.
		if(isDown)
		{
			TouchRelease();
			isDown = false;
		}
		FigInputManager m = FigInputManager.instance;
		// Unregistering is skipped when no manager instance exists.
		if(m != null){
			m.UnregisterTouchable(registeredLayer, this);
		}
	}
	
	public virtual void OnEnable()
	{
		// Re-registers when the object is enabled again after Start. It uses the same
		// touchableRegisterAtStart flag as Start.
		if(inited && touchableRegisterAtStart) TouchRegister();
	}
	
	public virtual void OnDisable()
	{
		TouchUnregister();
	}
}
