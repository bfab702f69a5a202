using UnityEngine;
using System.Collections.Generic;

namespace PumpUpdate {
	public enum UpdateType
	{
		LateUpdate = 0,
		Update = 1,
		FixedUpdate = 2,
		Reflection = 3
	}
}
     
public class FigPumpObject : MonoBehaviour
{
    bool registered = false;

    public void Awake() {
        PumpRegister();
    }

    public void PumpRegister(PumpUpdate.UpdateType inType = global::PumpUpdate.UpdateType.Update, int updateInterval = 0)
    {
        if (!registered) {
            Dictionary<PumpUpdate.UpdateType, Dictionary<int, PumpUpdateList>> dict1 = PumpUpdateManager.allObjects;
            PumpUpdate.UpdateType enumKey = inType;
            Dictionary<int, PumpUpdateList> dict2 = dict1[enumKey];
            int key = updateInterval;
            PumpUpdateList val = dict2[key];
        
            registered = val.Add(this);
            if(registered) {
                PumpUpdateManager.instance.objectCount++;
            }
        }
    }

    public void Pump(double elapsedTime) {
        PumpUpdate((float)elapsedTime);
    }

    public virtual void PumpUpdate(float elapsedTime) {
    }

    public virtual void ButtonPress(string inID, FigButton inButton)
    {
    }

    public virtual void ButtonRelease(string inID, FigButton inButton)
    {
    }

    public virtual void InputMovement(Vector3 inInputMovement, bool inActivated)
    {
    }
}
