// Stand-in for Unity's engine API (UnityEngine): AnimationEvent, a message a clip sends at its time.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
	}
}
