// Stand-in for the AudioToolkit sound library, a sound device: it keeps category volumes and the
// music state and logs a line for each sound it is asked to play. No sound is made.
using System.Collections.Generic;
using UnityEngine;

public class AudioSubItem
{
	public AudioClip Clip;
}

public class AudioItem
{
	public string Name;
	public AudioSubItem[] subItems = new AudioSubItem[0];
}

public class AudioObject
{
	public string audioID;
	public float pitch = 1;
	public float volume = 1;
}

public static class AudioController
{
	private static Dictionary<string, float> _categoryVolumes = new Dictionary<string, float>();
	private static Dictionary<string, AudioItem> _items = new Dictionary<string, AudioItem>();

	public static string music;
	public static bool musicPaused;
	public static bool allPaused;
	/// <summary>
	/// Every sound asked for, in order.
	/// </summary>
	public static List<string> played = new List<string>();

	public static AudioObject Play(string audioID)
	{
		return Play(audioID, 1, 0, 0);
	}

	public static AudioObject Play(string audioID, float volume, float delay, float startTime)
	{
		played.Add(audioID);
		Debug.Log("Sound: " + audioID + (delay > 0 ? " after " + delay + " s" : ""));
		return new AudioObject { audioID = audioID, volume = volume };
	}

	public static void Stop(string audioID)
	{
		Debug.Log("Sound stopped: " + audioID);
	}

	public static AudioObject PlayMusic(string audioID, float volume, float delay, float startTime)
	{
		music = audioID;
		musicPaused = false;
		Debug.Log("Music: " + audioID);
		return new AudioObject { audioID = audioID, volume = volume };
	}

	public static void PauseMusic(float fadeOut) { musicPaused = true; }
	public static void UnpauseMusic(float fadeIn) { musicPaused = false; }
	public static void StopMusic(float fadeOut) { music = null; }
	public static void PauseAll(float fadeOut) { allPaused = true; }
	public static void UnpauseAll(float fadeIn) { allPaused = false; }

	public static void SetCategoryVolume(string name, float volume)
	{
		_categoryVolumes[name] = volume;
	}

	public static AudioItem GetAudioItem(string audioID)
	{
		AudioItem item;
		return _items.TryGetValue(audioID, out item) ? item : null;
	}
}
