/*
 * Plays music and sound effects by adding AudioSource components to the main camera's GameObject.
 * Init must run first: it creates the looping music source and a shared effect source used for
 * button, upgrade and purchase taps, and other methods use them without null checks. Other effects
 * each get a temporary source that is destroyed once its clip has finished. Gameplay music steps
 * through day or night clip lists chosen by the IsDay setter, with positions kept in static
 * fields.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public Camera mainCamera;
	public AudioSource[] extraBackgroundSources;

	public AudioClip menuBackgroundClip;
	public AudioClip[] gameplayDayClips;
	public AudioClip[] gameplayNightClips;
	public AudioClip buttonTapClip;
	public AudioClip upgradeClip;
	public AudioClip magicPurchaseClip;
	public AudioClip ambushClip;
	public AudioClip energyLowClip;
	public AudioClip portClip;
	public AudioClip questCompleteClip;
	public AudioClip[] woodBuildClips;
	public AudioClip tamingEatClip;
	public AudioClip tamedClip;
	public AudioClip animalMountClip;
	public AudioClip mateFoundClip;
	public AudioClip mateReplyClip;
	public AudioClip craftButtonClip;
	public AudioClip bookFoundClip;
	public AudioClip nymphFoundClip;
	public AudioClip magicItemFoundClip;
	public AudioClip potionFoundClip;
	public AudioClip bossDefeatClip;
	public AudioClip gameFinishClip;
	public AudioClip mushroomCollectClip;
	public AudioClip bonFireStartClip;
	public AudioClip bonFireLoopClip;

	float sfxVolume;
	float musicVolume;

	AudioSource backgroundSource;
	AudioSource buttonTapSource;

	/// <summary>
	/// Static, so the playlist position carries over to new SoundManager instances instead of
	/// restarting at the first clip.
	/// </summary>
	static int dayBackgroundIndex=0;
	static int nightBackgroundIndex=0;

	public bool IsDay {set{isDay=value;}}

	bool isDay=true;

	/// <summary>
	/// Returns the clip length so callers can wait until the sound ends; the component is destroyed
	/// after that many seconds.
	/// </summary>
	private float PlayTempSource(AudioClip clip)
	{
		AudioSource source=GetEffectAudioSource(clip);
		source.Play();
		Destroy(source, source.clip.length);
		return source.clip.length;
	}

	private AudioSource GetEffectAudioSource(AudioClip clip)
	{
		AudioSource source=Camera.main.gameObject.AddComponent<AudioSource>();
		source.clip=clip;
		source.playOnAwake=false;
		source.rolloffMode=AudioRolloffMode.Linear;
		source.loop=false;
		// Volume is copied at creation, so a later ChangeSfxVolume does not reach sources already
		// playing.
		source.volume=sfxVolume;
		return source;
	}

	private AudioSource GetMusicAudioSource(AudioClip clip, bool playOnAwake=false, AudioRolloffMode rollOff= AudioRolloffMode.Linear)
	{
		AudioSource source=Camera.main.gameObject.AddComponent<AudioSource>();
		source.clip=clip;
		source.playOnAwake=playOnAwake;
		source.rolloffMode=rollOff;
		// Loops, so background music keeps repeating until it is stopped or its clip is changed.
		source.loop=true;
		source.volume=musicVolume;
		return source;
	}

	public void Init(float sfxVolume, float musicVolume)
	{
		this.sfxVolume=sfxVolume;
		this.musicVolume=musicVolume;

		backgroundSource=GetMusicAudioSource(menuBackgroundClip);

		buttonTapSource=GetEffectAudioSource(buttonTapClip);

		// Also pushes the music volume to extraBackgroundSources, which are not created here.
		ChangeBackgroundVolume(musicVolume);
		ChangeSfxVolume(sfxVolume);
	}

	public void PlayMenuBackgroundSound()
	{
		backgroundSource.Stop();
		backgroundSource.clip=menuBackgroundClip;
		backgroundSource.Play();
	}

	public void PlayGameBackgroundSound()
	{
		backgroundSource.Stop();		
		AudioClip clipToPlay=null;

		// Cycles with wrap-around: with three day clips, successive calls play 0, 1, 2, 0; each
		// list needs at least one clip for the first index to exist.
		if(isDay)
		{
			clipToPlay=gameplayDayClips[dayBackgroundIndex];
			dayBackgroundIndex++;
			if(dayBackgroundIndex>=gameplayDayClips.Length)
				dayBackgroundIndex=0;
		}
		else
		{
			clipToPlay=gameplayNightClips[nightBackgroundIndex];
			nightBackgroundIndex++;
			if(nightBackgroundIndex>=gameplayNightClips.Length)
				nightBackgroundIndex=0;
		}

		backgroundSource.clip=clipToPlay;
		backgroundSource.Play();
	}

	public void ChangeSfxVolume(float val)
	{
		sfxVolume=val;
		// Only the shared tap source is updated; temporary effect sources take the new volume when
		// they are next created.
		buttonTapSource.volume=sfxVolume;
	}

	public void ChangeBackgroundVolume(float val)
	{
		musicVolume=val;
		backgroundSource.volume=musicVolume;
		for(int i=0;i<extraBackgroundSources.Length;i++)
		{
			extraBackgroundSources[i].volume=val;
		}
	}

	public void PlayButtonTapSound()
	{
		// PlayOneShot on the shared source lets taps overlap without replacing its clip.
		buttonTapSource.PlayOneShot(buttonTapClip);
	}

	public void PlayUpgradeSound()
	{
		buttonTapSource.PlayOneShot(upgradeClip);
	}

	public void PlayMagicPurchaseSound()
	{
		buttonTapSource.PlayOneShot(magicPurchaseClip);
	}

	public void PlayAmbushSound()
	{
		PlayTempSource(ambushClip);
	}

	public void PlayEnergyLowSound()
	{
		PlayTempSource(energyLowClip);
	}

	public void PlayPortSound()
	{
		PlayTempSource(portClip);
	}

	public void PlayQuestCompleteSound()
	{
		PlayTempSource(questCompleteClip);
	}

	public void PlayWoodBuildSound()
	{
		// Random.Range with int bounds excludes the upper bound, so any index of woodBuildClips
		// can be picked.
		PlayTempSource(woodBuildClips[Random.Range(0, woodBuildClips.Length)]);
	}

	public float PlayTamingEatSound()
	{
		return PlayTempSource(tamingEatClip);
	}

	public void PlayTamingSound()
	{
		PlayTempSource(tamedClip);
	}

	public void PlayAnimalMountSound()
	{
		PlayTempSource(animalMountClip);
	}

	public void PlayMateFoundSound()
	{
		PlayTempSource(mateFoundClip);
	}

	public void PlayMateReplySound()
	{
		PlayTempSource(mateReplyClip);
	}

	public void PlayCraftButtonSound()
	{
		PlayTempSource(craftButtonClip);
	}

	public void PlayBookFoundSound()
	{
		PlayTempSource(bookFoundClip);
	}

	public void PlayNymphFoundSound()
	{
		PlayTempSource(nymphFoundClip);
	}

	public void PlayMagicItemFoundSound()
	{
		PlayTempSource(magicItemFoundClip);
	}

	public void PlayPotionFoundSound()
	{
		PlayTempSource(potionFoundClip);
	}

	public void PlayBossDefeatSound()
	{
		PlayTempSource(bossDefeatClip);
	}

	public void PlayGameFinishSound()
	{
		PlayTempSource(gameFinishClip);
	}

	public void PlayMushroomCollectSound()
	{
		PlayTempSource(mushroomCollectClip);
	}

	public float PlayBonFireStartSound()
	{
		return PlayTempSource(bonFireStartClip);
	}

	public void PlayBonFireLoopSound()
	{
		PlayTempSource(bonFireLoopClip);
	}

	/// <summary>
	/// Temporary effect sources and the tap source are left unmuted.
	/// </summary>
	public void MuteBackgroundSources(bool mute)
	{
		backgroundSource.mute=mute;
		for(int i=0;i<extraBackgroundSources.Length;i++)
		{
			extraBackgroundSources[i].mute=mute;
		}
	}
}
