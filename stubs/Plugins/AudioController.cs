// Stand-in for the Audio Toolkit plug-in: plays no sound; keeps the objects of what is playing so stop, pause and volume work on them.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
	internal static readonly List<AudioObject> playing = new List<AudioObject>();
	static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

	public static AudioObject currentMusic { get; internal set; }

	static AudioObject Create(string id, string category, float volume, Transform parent)
	{
		AudioObject obj = new GameObject("AudioObject " + id).AddComponent<AudioObject>();
		obj.audioID = id;
		obj.category = category;
		obj.volume = volume;
		if (parent != null)
		{
			obj.transform.parent = parent;
			obj.transform.position = parent.position;
		}
		playing.Add(obj);
		return obj;
	}

	public static AudioObject PlayMusic(string id)
	{
		StopMusic(0f);
		currentMusic = Create(id, "Music", 1f, null);
		return currentMusic;
	}

	public static AudioObject Play(string id)
	{
		// Every sound started here gets category "SFX" and any id is accepted. Audio Toolkit
		// instead takes the category from the configured audio item for that id.
		return Create(id, "SFX", 1f, null);
	}

	public static AudioObject Play(string id, float volume)
	{
		return Create(id, "SFX", volume, null);
	}

	public static AudioObject Play(string id, Vector3 worldPos)
	{
		AudioObject obj = Create(id, "SFX", 1f, null);
		obj.transform.position = worldPos;
		return obj;
	}

	public static AudioObject Play(string id, float volume, Transform parent)
	{
		return Create(id, "SFX", volume, parent);
	}

	public static void StopMusic(float fadeOut)
	{
		if (currentMusic != null)
			currentMusic.Stop(fadeOut);
		currentMusic = null;
	}

	public static void PauseMusic()
	{
		if (currentMusic != null)
			currentMusic.Pause();
	}

	public static void UnpauseMusic()
	{
		if (currentMusic != null)
			currentMusic.Unpause();
	}

	public static bool IsMusicPaused()
	{
		return currentMusic != null && currentMusic.IsPaused();
	}

	public static void StopAll(float fadeOut)
	{
		foreach (AudioObject obj in GetPlayingAudioObjects())
			obj.Stop(fadeOut);
		currentMusic = null;
	}

	public static void PauseAll()
	{
		foreach (AudioObject obj in GetPlayingAudioObjects())
			obj.Pause();
	}

	public static void Stop(string id)
	{
		foreach (AudioObject obj in GetPlayingAudioObjects())
			if (obj.audioID == id)
				obj.Stop();
	}

	public static void SetCategoryVolume(string category, float volume)
	{
		categoryVolumes[category] = volume;
	}

	public static float GetCategoryVolume(string category)
	{
		float volume;
		return categoryVolumes.TryGetValue(category, out volume) ? volume : 1f;
	}

	public static List<AudioObject> GetPlayingAudioObjects()
	{
		playing.RemoveAll(obj => obj == null);
		return new List<AudioObject>(playing);
	}
}
