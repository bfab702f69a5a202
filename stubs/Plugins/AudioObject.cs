// Stand-in for the Audio Toolkit plug-in: plays no sound; keeps the objects of what is playing so stop, pause and volume work on them.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
	public string audioID;
	public string category;
	public float volume = 1f;
	public float pitch = 1f;

	bool paused;
	bool stopped;

	public bool IsPlaying()
	{
		return !stopped && !paused && this != null;
	}

	public bool IsPaused()
	{
		return !stopped && paused && this != null;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Unpause()
	{
		paused = false;
	}

	public void Stop()
	{
		DestroyAudioObject();
	}

	public void Stop(float fadeOut)
	{
		DestroyAudioObject();
	}

	public void DestroyAudioObject()
	{
		stopped = true;
		AudioController.playing.Remove(this);
		if (AudioController.currentMusic == this)
			AudioController.currentMusic = null;
		if (this != null)
			Destroy(gameObject);
	}
}
