using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
    public static SoundManager	Instance = null;

	public AudioSource[]	sfxChannels;		//Drag a reference to the audio source which will play the sound effects.
	public AudioSource		musicSource;		//Drag a reference to the audio source which will play the music.

	public float		originalSFXVolume = 1.00f;
	public float		originalMusicVolume = 0.80f;

	private Dictionary<AudioClip, float> sfxStartTimes = new Dictionary<AudioClip, float>();	//When PlayRandomizedSfx last started each clip (for its cool-down).

	//Awake is always called before any Start functions
	void Awake()
	{
		//Check if there is already an instance of SoundManager
		if (Instance == null)
			
			//if not, set it to this.
			Instance = this;
		
		//If instance already exists:
		else if(Instance != this)
			
			//Destroy this, this enforces our singleton pattern so there can only be one instance of SoundManager.
			Destroy(gameObject);	
		
		//Set SoundManager to DontDestroyOnLoad so that it won't be destroyed when reloading our scene.
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		originalMusicVolume = PrefsManager.GetMusicVolume();
	}

	/// <summary>
	/// Play the specified clip on the first free channel
	/// </summary>
	/// <param name="clip">Clip.</param>
	/// <param name="allowSoundOverlap">If set to <c>true</c> allow sound overlap.</param>
	/// <param name="volumeMultiplier"> Volume multiplexer. If set to 1 then default value is used.</param>
	public void PlaySingle(AudioClip clip, bool allowSoundOverlap = true, float volumeMultiplier = 1f)
	{
		int emptyChannel = 0;
		float delayForClip = 0f;
		if (allowSoundOverlap)
		{
			emptyChannel = FirstEmptyChannel(clip, out delayForClip);
		}

		sfxChannels[emptyChannel].volume = originalSFXVolume * volumeMultiplier;
		sfxChannels[emptyChannel].pitch = 1f;
		sfxChannels[emptyChannel].clip = clip;
		sfxChannels[emptyChannel].PlayDelayed(delayForClip);
	}

	/// <summary>
	/// Play the specified clip on the first free channel with modified pitch within provided pitch ranges. 
	/// </summary>
	/// <param name="clip">Clip.</param>
	/// <param name="pitchRangeMin">Low pitch range.</param>
	/// <param name="pitchRangeMax">High pitch range.</param>
	/// <param name="volumeMultiplier"> Volume multiplexer.</param>
	/// <param name="allowSoundOverlap">If set to <c>true</c> allow sound overlap.</param>
	/// <param name="useSfxCoolDown">If set to <c>true</c> the clip is not started again within coolDownTime.</param>
	/// <param name="coolDownTime">Cool-down time in seconds.</param>
	public void PlayRandomizedSfx(AudioClip clip, float pitchRangeMin, float pitchRangeMax, bool allowSoundOverlap = true, float volumeMultiplier = 1f, bool useSfxCoolDown = false, float coolDownTime = 0f)
	{
		//With the cool-down, a clip started here less than coolDownTime ago is not started again.
		if (clip != null)
		{
			float lastStartTime;
			if (useSfxCoolDown && sfxStartTimes.TryGetValue(clip, out lastStartTime) && Time.time - lastStartTime < coolDownTime)
			{
				return;
			}
			sfxStartTimes[clip] = Time.time;
		}

		//Generate a random number between pitchRangeMin and pitchRangeMax and assign it to randomPitch
		float randomPitch = Random.Range (pitchRangeMin, pitchRangeMax);

		//Set the pitch of the audio source to the randomly chosen pitch.
		int emptyChannel = 0;
		float delayForClip = 0f;
		if (allowSoundOverlap)
		{
			emptyChannel = FirstEmptyChannel(clip, out delayForClip);
		}

		sfxChannels [emptyChannel].volume = originalSFXVolume * volumeMultiplier;
		sfxChannels[emptyChannel].pitch = randomPitch;
		sfxChannels[emptyChannel].clip = clip;
		sfxChannels[emptyChannel].PlayDelayed(delayForClip);
	}


	/// <summary>
	/// Plays the music.
	/// </summary>
	/// <param name="clip">Clip.</param>
	/// <param name="volumeMultiplier">Volume multiplexer.</param>
	/// <param name="allowToBreakPreviousClip">Allow to break previous clip.</param>
	public void PlayMusic(AudioClip clip, float volumeMultiplier = 1f, bool allowToBreakPreviousClip = false)
	{
		if (allowToBreakPreviousClip)
		{
			musicSource.Stop();
			musicSource.volume = originalMusicVolume * volumeMultiplier;
			musicSource.clip = clip;
			musicSource.loop = false;
			musicSource.Play();
		}
		else if (!allowToBreakPreviousClip && !musicSource.isPlaying)
		{
			musicSource.volume = originalMusicVolume * volumeMultiplier;
			musicSource.clip = clip;
			musicSource.loop = false;
			musicSource.Play();
		}
		else
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("Tried to play new music but music is allready playing");
			}
		}
	}

	/// <summary>
	/// Blocks all channels and play bully sound on last one.
	/// Used when somoene tries to lick bombs.
	/// </summary>
	/// <param name="bullyClip">Bully clip.</param>
	/// <param name="blockTime">Block time.</param>
	public void BlockAllChannelsAndPlayOnlyMe(AudioClip bullyClip, float blockTime)
	{
		for (int i = 0; i < sfxChannels.Length; i++)
		{
			sfxChannels[i].Stop();
			sfxChannels[i].mute = true;
		}
		sfxChannels[sfxChannels.Length-1].mute = false;
		sfxChannels[sfxChannels.Length-1].clip = bullyClip;
		sfxChannels[sfxChannels.Length-1].pitch = 1f;
		sfxChannels[sfxChannels.Length-1].Play();

		Invoke("UnblockAllChanels", blockTime);
	}

	private void UnblockAllChanels()
	{
		for (int i = 0; i < sfxChannels.Length; i++)
		{
			sfxChannels[i].mute = false;
		}
	}

	public void ChangeSFXVolume(float newVolume)
	{
		originalSFXVolume = newVolume;
	}

	public void ChangeMusicVolume(float newVolume)
	{
		originalMusicVolume = newVolume;
		musicSource.volume = originalMusicVolume;
	}


	private int FirstEmptyChannel(AudioClip clipToPlay, out float delayForClip)
	{
		delayForClip = 0f;
		for (int i = 1; i < sfxChannels.Length; i++)
		{
			if (sfxChannels[i].isPlaying && sfxChannels[i].clip == clipToPlay)
			{
				delayForClip += 0.04f;
			}
			else if (!sfxChannels[i].isPlaying)
			{
				return i;
			}
		}
		return 1;
	}
}
