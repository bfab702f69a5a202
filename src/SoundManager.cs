/*
 * The game's sound front: plays and stops SFX and music through the AudioController and sets the
 * music and SFX category volumes and the pitch of playing SFX.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; OnDestroy clears it only while it still refers to this object.
	/// </summary>
	public static SoundManager instance;
	
	public void Awake()
	{
		instance = this;
	}
	
	public void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
	
	/// <summary>
	/// Each PlaySFX overload returns the AudioObject it started, so callers can stop or change that
	/// one sound.
	/// </summary>
	public AudioObject PlaySFX(string inName)
	{
		return AudioController.Play(inName);
	}
	
	public AudioObject PlaySFX(string inName, float inVolume)
	{
		return AudioController.Play(inName, inVolume);
	}
	
	public AudioObject PlaySFX(string inName, Vector3 inPosition)
	{
		return AudioController.Play(inName, inPosition);
	}
	
	public AudioObject PlaySFX(string inName, float inVolume, Transform inParent)
	{
		return AudioController.Play(inName, inVolume, inParent);
	}
	
	public void StopSFX(string inName)
	{
		AudioController.Stop(inName);
	}
	
	/// <summary>
	/// Only sounds playing at this moment in category "SFX" are changed; sounds started later keep
	/// their own pitch.
	/// </summary>
	public void SetSFXPitch(float inPitch)
	{
		foreach(AudioObject sfx in AudioController.GetPlayingAudioObjects())
		{
			if(sfx.category == "SFX")
			{
				sfx.pitch = inPitch;
			}
		}
	}
	
	/// <summary>
	/// Sets the whole "SFX" category and hands back the same value. SetMusicVol works the same way
	/// for "Music".
	/// </summary>
	public float SetSFXVol(float inVolume)
	{
		AudioController.SetCategoryVolume("SFX", inVolume);
		return inVolume;
	}
	
	public float SetMusicVol(float inVolume)
	{
		AudioController.SetCategoryVolume("Music", inVolume);
		return inVolume;
	}
	
	public void PlayMusic(string inName)
	{
		AudioController.PlayMusic(inName);
	}
	
	public void StopMusic()
	{
		// The same as StopMusic(0f): the music stops with no fade.
		AudioController.StopMusic(0f);
	}
	
	public void StopMusic(float inFade)
	{
		AudioController.StopMusic(inFade);
	}
	
	public void PauseMusic()
	{
		AudioController.PauseMusic();
	}
	
	public void ResumeMusic()
	{
		// Resuming maps to AudioController.UnpauseMusic.
		AudioController.UnpauseMusic();
	}
	
	public void PauseAllSounds()
	{
		AudioController.PauseAll();
	}
	
	public void StopAll(float inFade)
	{
		AudioController.StopAll(inFade);
	}
}
