// Stands in for the robot's animation clips: the engine's Animation keeps clip lengths only (no events) and a
// clone gets none, so this adds the clips ("name:seconds") on Awake and, while a clip plays, sends its events
// ("clip:seconds:name") as AnimEvent messages, as the clip's animation events would.
using System.Globalization;
using UnityEngine;

public class MainAnimEvents : MonoBehaviour
{
	public string[] clips;
	public string[] events;
	string playing;
	float time;

	void Awake()
	{
		foreach (string clip in clips)
		{
			AnimationClip c = new AnimationClip();
			c.length = Number(clip.Split(':')[1]);
			GetComponent<Animation>().AddClip(c, clip.Split(':')[0]);
		}
	}

	void Update()
	{
		Animation anim = GetComponent<Animation>();
		string now = null;
		foreach (string clip in clips)
			if (anim.IsPlaying(clip.Split(':')[0]))
				now = clip.Split(':')[0];
		float last = time;
		if (now != playing)
		{
			playing = now;
			time = 0;
			last = -1;
		}
		else if (now != null)
		{
			time += Time.deltaTime;
			if (time >= anim.GetClip(now).length)
			{
				time -= anim.GetClip(now).length;
				last = -1;
			}
		}
		foreach (string e in events)
		{
			string[] p = e.Split(':');
			if (p[0] == now && Number(p[1]) > last && Number(p[1]) <= time)
				SendMessage("AnimEvent", p[2]);
		}
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
