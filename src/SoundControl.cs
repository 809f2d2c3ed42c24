/*
 * Plays all game audio through the AudioSources on this object's children. Sources 0 and 1 carry
 * background music, source 2 plays one-shot effects, and sources 3 to 6 are slots for longer
 * sounds, so at least seven sources are needed. Init registers the first instance as Game.sound
 * and attaches it to the camera, and any later instance destroys itself. Update runs volume fades
 * each frame and switches between the two music sources at stored sample positions to loop a
 * track. Effects are limited to one play per clip name per frame through duplicateList, which
 * LateUpdate empties.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundControl : MonoBehaviour 
{
	/// <summary>
	/// Full music volume, and the level at which a fade-in stops.
	/// </summary>
	public float maxVolume;
	/// <summary>
	/// Volume changes by 1 / rollOffSpeed per second, so at 2 a fade from 1 to 0 takes about 2
	/// seconds.
	/// </summary>
	public float rollOffSpeed = 1f;
	
	public AudioClip armorStrike;
	public AudioClip shockStrike;
	public AudioClip iceStrike;
	public AudioClip chakramStirke;
	public AudioClip lightningShock;
	public AudioClip poofSound;
	
	AudioClip bgmIntro;
	AudioClip bgmLoop;
	/// <summary>
	/// Compared against AudioSource.timeSamples, so the value is in samples, not seconds.
	/// </summary>
	private float bgmIntroTime;
	private float bgmLoopTime;
	private bool playIntro;
	
	bool playBGM = true;
	int bgmIndex = 1;
	
	/// <summary>
	/// Clip names already played this frame; a listed name blocks that effect until LateUpdate
	/// clears the list.
	/// </summary>
	List<string> duplicateList;
	/// <summary>
	/// Names of clips started in a long-sound slot. A listed name blocks a second start of the same
	/// clip while its source still plays; a sound that ended or faded out can start again.
	/// </summary>
	List<string> longList;
	
	List<AudioSource> rollOffList;
	List<AudioSource> rollOnList;

	/// <summary>
	/// start and max bound the long-sound slots inclusively, which gives four slots, 3 to 6.
	/// </summary>
	int start = 3;
	int max = 6;
	int next = 2;
	AudioSource[] audio;
	
	void LateUpdate()
	{
		duplicateList.Clear();	
	}
	
	float t;
	// Update is called once per frame
	void Update () 
	{
		t += Time.unscaledDeltaTime;
		// Fades run before the playBGM check, so they continue while music is paused. After
		// RemoveAt, i steps back so the entry that moved into that position is not skipped.
		for(int i = 0; i < rollOffList.Count; i ++)
		{
			if(rollOffList[i].volume <= 0)
			{
				rollOffList[i].Stop();
				rollOffList.RemoveAt(i);
				i --;
			}
			else
			{
				rollOffList[i].volume -= 1f/rollOffSpeed * Time.unscaledDeltaTime;
			}
		}
		for(int i = 0; i < rollOnList.Count; i ++)
		{
			// The volume is clamped so the last step does not overshoot maxVolume.
			if(rollOnList[i].volume >= maxVolume)
			{
				rollOnList[i].volume = maxVolume;
				rollOnList.RemoveAt(i);
				i --;
			}
			else
			{
				rollOnList[i].volume += 1f/rollOffSpeed * Time.unscaledDeltaTime;
			}
		}
		
		if(!playBGM)
		{
			return;
		}
		
		
		// Intro phase: once audio[0] reaches bgmIntroTime, audio[1] starts the loop and becomes
		// the current source.
		if(playIntro)
		{
			
			if(audio[0].timeSamples >= bgmIntroTime)
			{
				audio[0].clip = audio[1].clip;
				audio[1].Play();
				bgmIndex = 1;
				playIntro = false;
			}
		}
		else
		{
			// Loop phase: when the current source reaches bgmLoopTime, the other source starts
			// from the beginning, so the two alternate. The previous source is not stopped here.
			if(audio[bgmIndex].timeSamples >= bgmLoopTime)
			{
				if(bgmIndex == 0)
				{
					bgmIndex ++;
				}
				else
				{
					bgmIndex = 0;
				}
				audio[bgmIndex].Play();
			}
		}
	}
	
	/// <summary>
	/// Creates the lists and the source array that Update, LateUpdate and every play method use.
	/// </summary>
	public void Init()
	{
		if(Game.sound == null)
		{
			duplicateList = new List<string>();
			longList = new List<string>();
			audio = GetComponentsInChildren<AudioSource>();

			// Parenting to the camera keeps this object at the camera's position as the camera
			// moves.
			transform.parent = Game.camera.transform;
			transform.position = Game.camera.transform.position;
			Game.sound = this;
			rollOffList = new List<AudioSource>();
			rollOnList = new List<AudioSource>();
		}
		else
		{
			Destroy(gameObject);	
		}
	}
	
	/// <summary>
	/// Also stops the music switching in Update, because Update returns early while playBGM is
	/// false.
	/// </summary>
	public void PauseBGM()
	{
		playBGM = false;	
		
		audio[0].Pause();
		audio[1].Pause();
		
		for(int i = 2;i<audio.Length;i ++)
		{
			audio[i].volume = 0;
			audio[i].Pause();
		}
	}
	
	public void MenuVolume()
	{
		audio[0].volume = maxVolume/2f;	
		audio[1].volume = maxVolume/2f;	
	}
	
	public void MenuCloseVolume()
	{
		audio[0].volume = maxVolume;	
		audio[1].volume = maxVolume;	
	}
	
	/// <summary>
	/// Effect and long-sound sources come back at volume 1, not at their earlier volume.
	/// </summary>
	public void ResumeBGM()
	{
		playBGM = true;	
		audio[0].UnPause();
		audio[1].UnPause();

		for(int i = 2;i<audio.Length;i ++)
		{
			audio[i].volume = 1;
			audio[i].UnPause();
		}
	}
	
	public void PlayDungeonSong()
	{
		if(Game.roomManager.dungeonLoop == null)
		{
			return;	
		}
		PlayBGM(Game.roomManager.dungeonLoop,Game.roomManager.dungeonLoopTime, true);
	}
	
	public void PlayBossSong()
	{
		if(Game.roomManager.bossLoop == null)
		{
			return;	
		}
		PlayBGM(Game.roomManager.bossIntro,Game.roomManager.bossLoop,Game.roomManager.bossIntroTime, Game.roomManager.bossLoopTime, false);
	}
	
	/// <summary>
	/// Both sources get loopClip and audio[1] starts as the current source. With rollOn, audio[1]
	/// starts silent and Update fades it up to maxVolume.
	/// </summary>
	public void PlayBGM(AudioClip loopClip, float loopTime, bool rollOn)
	{
		playIntro = false;
		// A fade still running would stop the new song.
		rollOffList.RemoveAll(a => a == audio[0] || a == audio[1]);
		
		audio[0].clip = loopClip;
		bgmIntroTime = 0;
		
		audio[1].clip = loopClip;
		bgmLoopTime = loopTime;
		
		audio[0].volume = maxVolume;
		audio[1].volume = maxVolume;
		
		audio[1].Play();
		audio[0].Stop();
		
		bgmIndex = 1;
		
		if(rollOn)
		{
			rollOnList.Add(audio[1]);
			audio[1].volume = 0;
		}
	}
	
	/// <summary>
	/// introClip plays on audio[0], and loopClip waits on audio[1] until Update sees introTime.
	/// With rollOn, only the intro fades in.
	/// </summary>
	public void PlayBGM(AudioClip introClip, AudioClip loopClip, float introTime, float loopTime, bool rollOn)
	{
		playIntro = true;
		rollOffList.RemoveAll(a => a == audio[0] || a == audio[1]);
		
		audio[0].clip = introClip;
		bgmIntroTime = introTime;
		
		audio[1].clip = loopClip;
		bgmLoopTime = loopTime;
		
		audio[0].volume = maxVolume;
		audio[1].volume = maxVolume;
		
		audio[0].Play();
		audio[1].Stop();
		
		bgmIndex = 0;
		
		if(rollOn)
		{
			rollOnList.Add(audio[0]);
			audio[0].volume = 0;
		}
	}
	
	/// <summary>
	/// No duplicate check is made here. Each entry lowers the volume once per frame, so adding a
	/// source twice makes it fade twice as fast.
	/// </summary>
	public void RollOffBGM()
	{
		rollOffList.Add(audio[0]);
		rollOffList.Add(audio[1]);
	}
	
	public void RollOnBGM()
	{
		rollOnList.Add(audio[0]);
		rollOnList.Add(audio[1]);
	}
	
	/// <summary>
	/// Has no per-frame limit, unlike the hit sounds.
	/// </summary>
	public void PlayPlayerSound(AudioClip clip)
	{
		audio[2].PlayOneShot(clip,1);	
	}
	
	/// <summary>
	/// Plays at most once per frame; later calls in the same frame return without playing.
	/// </summary>
	public void PlayArmorHit()
	{
		for(int i = 0; i < duplicateList.Count;i ++)
		{
			if(armorStrike.name == duplicateList[i])
			{
				return;	
			}
		}
		duplicateList.Add(armorStrike.name);
		
		audio[2].PlayOneShot(armorStrike,1);	
	}
	
	public void PlayShockHit()
	{
		for(int i = 0; i < duplicateList.Count;i ++)
		{
			if(shockStrike.name == duplicateList[i])
			{
				return;	
			}
		}
		duplicateList.Add(shockStrike.name);
		
		audio[2].PlayOneShot(shockStrike,1);	
	}
	
	public void PlayIceBreak()
	{
		for(int i = 0; i < duplicateList.Count;i ++)
		{
			if(iceStrike.name == duplicateList[i])
			{
				return;	
			}
		}
		duplicateList.Add(iceStrike.name);
		
		audio[2].PlayOneShot(iceStrike,1);	
	}
	
	public void PlayChakramHit()
	{
		for(int i = 0; i < duplicateList.Count;i ++)
		{
			if(chakramStirke.name == duplicateList[i])
			{
				return;	
			}
		}
		duplicateList.Add(chakramStirke.name);
		audio[2].PlayOneShot(chakramStirke,1);	
	}

	public void PlayerLightningShock()
	{
		for(int i = 0; i < duplicateList.Count;i ++)
		{
			if(lightningShock.name == duplicateList[i])
			{
				return;	
			}
		}
		duplicateList.Add(lightningShock.name);
		audio[2].PlayOneShot(lightningShock,1);		
	}
	
	public void PlayPoofSound()
	{
		PlaySound(poofSound);	
	}
	
	/// <summary>
	/// Same per-frame limit as the hit sounds; a null clip is ignored.
	/// </summary>
	public void PlaySound(AudioClip clip)
	{
		if(clip == null)
		{
			return;	
		}
		for(int i = 0; i < duplicateList.Count;i ++)
		{
			if(clip.name == duplicateList[i])
			{
				return;	
			}
		}
		duplicateList.Add(clip.name);
		audio[2].PlayOneShot(clip);	
	}

	/// <summary>
	/// Returns the slot used (start to max), or 0 when nothing starts: while paused, when the clip
	/// is still playing in a slot, or when every slot is busy. 0 is outside the slot range, so
	/// IsLongPlaying and StopLongSound treat it as no sound.
	/// </summary>
	public int PlayLongSound(AudioClip clip)
	{
		// 0 while paused: a paused source is not playing, so the checks below would restart it.
		if(!playBGM)
		{
			return 0;
		}
		for(int i = 0; i < longList.Count;i ++)
		{
			if(clip.name == longList[i])
			{
				for(int j = start; j <= max; j ++)
				{
					if(audio[j].isPlaying && audio[j].clip.name == clip.name)
					{
						return 0;
					}
				}
				// The name is listed but no slot plays it any more, so the stale entry is removed
				// and the clip may start again.
				longList.RemoveAt(i);
				break;
			}
		}
		//Loop through dynamic sounds
		for(int i = start;i<=max;i ++)
		{
			if(!audio[i].isPlaying)
			{
				longList.Add(clip.name);
				audio[i].volume = 1;
				audio[i].clip = clip;
				audio[i].Play();
				return i;
			}
		}
		return 0;
	}

	public bool IsLongPlaying(int index)
	{
		if(index <= max &&
			index >= start)
		{
			return audio[index].isPlaying;	
		}
		return false;
	}

	/// <summary>
	/// Acts only if the slot is playing, and removes one longList entry with that clip's name.
	/// </summary>
	public void StopLongSound(int index)
	{
		if(index <= max &&
			index >= start &&
		   audio[index] != null)
		{
			if(audio[index].isPlaying)
			{
				RemoveLongList(audio[index].clip.name);
				audio[index].Stop();
			}
		}
	}

	void RemoveLongList(string str)
	{
		for(int i = 0; i < longList.Count; i ++)
		{
			if(longList[i] == str)
			{
				longList.RemoveAt(i);
				return;	
			}
		}
	}

	/// <summary>
	/// A slot with no clip is stopped without changing longList.
	/// </summary>
	public void StopAllLongSounds()
	{
		for(int i = start; i <= max; i ++)
		{
			if(audio[i].isPlaying)
			{
				if(audio[i].clip != null)
				{
					RemoveLongList(audio[i].clip.name);
				}
				audio[i].Stop();
			}
		}
	}

	/// <summary>
	/// Update fades the slot out, and the slot is added at most once. index is used as given, with
	/// no range check, and longList is not changed.
	/// </summary>
	public void RollOffLongSound(int index)
	{
		for(int i = 0; i < rollOffList.Count; i ++)
		{
			if(rollOffList[i] == audio[index])
			{
				return;	
			}
		}
		rollOffList.Add(audio[index]);
	}
}
