/*
 * Registers with FigGame's pump lists by update type and priority, and removes those registrations
 * when destroyed; subclasses override the Pump methods to receive per-frame calls.
 */
using UnityEngine;

// Objects that receive Update, FixedUpdate & LateUpdate on the FigGame instance.
public class FigPumpObject : FigInputResponder
{
	[HideInInspector]
	public bool	destroyMe = false;
	
	[HideInInspector]
	public int	pumpPriority = 100;
	
	private bool hasPumpUpdate = false;
	private bool hasPumpFixedUpdate = false;
	
	public bool paused = false;
	public bool alwaysPump = false;

	/// <summary>
	/// The flags record Update and FixedUpdate registrations so OnDestroy can undo them; any other
	/// update type is passed to FigGame without being recorded here.
	/// </summary>
	public void PumpRegister( UpdateType inUpdateType = UpdateType.Update, int inPriority = 100 )
	{
		this.pumpPriority = inPriority;
		
		switch(inUpdateType)
		{
		case UpdateType.Update:
			this.hasPumpUpdate = true;
			break;
		case UpdateType.FixedUpdate:
			this.hasPumpFixedUpdate = true;
			break;
		}

		FigGame.RegisterPump( inUpdateType, this, inPriority );
	}
	
	public void PumpUnregister( UpdateType inUpdateType )
	{
		
		switch(inUpdateType)
		{
		case UpdateType.Update:
			this.hasPumpUpdate = false;
			break;
		case UpdateType.FixedUpdate:
			this.hasPumpFixedUpdate = false;
			break;
		}

		FigGame.UnregisterPump( inUpdateType, this );
	}
	
	public virtual void PumpFixedUpdate(float deltaTime)
	{
	}
	
	public virtual void PumpUpdate(float deltaTime)
	{
	}
	
	public virtual void PumpLateUpdate(float deltaTime)
	{
	}

    public virtual void OnDestroy()
    {
        if (this.hasPumpUpdate)
        {
            FigGame.UnregisterPump(UpdateType.Update, this);
        }
        if (this.hasPumpFixedUpdate)
        {
            FigGame.UnregisterPump(UpdateType.FixedUpdate, this);
        }
    }
}
