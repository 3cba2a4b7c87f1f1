using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays sounds: one-shots on a shared source kept across scenes, loops each on a source of its
/// own, addressed by id, in the scene that starts it, so that leaving the scene ends the loop.
/// </summary>
public class AudioManager : MonoBehaviour
{
	private static AudioManager instance = null;
	
	private AudioSource oneShotSource = null;
	private Dictionary<int, AudioSource> loopingSources = new Dictionary<int, AudioSource>();
	private int nextLoopID = 0;
	
	/// <summary>
	/// The one manager, made on first use.
	/// </summary>
	public static AudioManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AudioManager");
				instance = go.AddComponent<AudioManager>();
				instance.oneShotSource = go.AddComponent<AudioSource>();
				Object.DontDestroyOnLoad(go);
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Plays the clip once.
	/// </summary>
	public void PlayAudioOneShot(AudioClip clip)
	{
		oneShotSource.PlayOneShot(clip);
	}
	
	/// <summary>
	/// Starts the clip looping and returns the id that stops it.
	/// </summary>
	public int PlayAudioLooping(AudioClip clip)
	{
		AudioSource source = new GameObject("AudioLoop").AddComponent<AudioSource>();
		source.clip = clip;
		source.loop = true;
		source.Play();
		
		int id = nextLoopID;
		nextLoopID++;
		loopingSources.Add(id, source);
		return id;
	}
	
	/// <summary>
	/// Stops the loop with this id; an unknown id is ignored.
	/// </summary>
	public void StopAudioLooping(int id)
	{
		AudioSource source;
		if (loopingSources.TryGetValue(id, out source))
		{
			source.Stop();
			Destroy(source.gameObject);
			loopingSources.Remove(id);
		}
	}
}
