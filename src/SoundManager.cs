using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the music and the sound effects. The sounds are the SoundClip entries of SoundClipList,
/// set in the inspector and found by m_audio_id; Awake loads each clip from Resources by m_path.
/// Music runs on one AudioSource and changes track with a fade; each effect id gets sources of its
/// own, at most m_curMaxPlayingCount of them. Both use the entry's volume and loop.
/// </summary>
public class SoundManager : SingletonDontDestoryUnity<SoundManager>
{
	public List<SoundClip> SoundClipList;

	private enum BGM_STATE
	{
		NONE,
		FADE_OUT,
		FADE_IN,
	}

	private Dictionary<int, SoundClip> mSoundClipDic = new Dictionary<int, SoundClip>();
	/// <summary>
	/// Sources per effect id, oldest start first, so the first one is reused when all are busy.
	/// </summary>
	private Dictionary<int, List<AudioSource>> mSFXSourceDic = new Dictionary<int, List<AudioSource>>();
	private AudioSource mBGMSource;

	private bool mEnableBGM = true;
	private bool mEnableSFX = true;

	/// <summary>
	/// The track that plays, or that starts once music is enabled again.
	/// </summary>
	private SoundClip mCurBGM;
	/// <summary>
	/// The track that follows when the current one has faded out.
	/// </summary>
	private SoundClip mNextBGM;
	private BGM_STATE mBGMState = BGM_STATE.NONE;
	private float mFadeTime;
	private float mFadeTimeCount;
	private float mFadeInTime;
	private float mFadeStartVolume;

	protected override void Awake()
	{
		base.Awake();
		// A second copy has already destroyed itself in base.Awake.
		if(!IsInit)
		{
			return;
		}

		mSoundClipDic.Clear();
		for(int i = 0; i < SoundClipList.Count; i++)
		{
			SoundClip clip = SoundClipList[i];
			clip.AudioClip = Resources.Load<AudioClip>(clip.m_path);
			mSoundClipDic[clip.m_audio_id] = clip;
		}

		mBGMSource = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Off stops the music at once; on starts the current track again from its start.
	/// </summary>
	public bool EnableBGM
	{
		get
		{
			return mEnableBGM;
		}
		set
		{
			if(mEnableBGM == value)
			{
				return;
			}
			mEnableBGM = value;

			if(!mEnableBGM)
			{
				// A pending track becomes the current one, so it is the one that resumes.
				if(mNextBGM != null)
				{
					mCurBGM = mNextBGM;
					mNextBGM = null;
				}
				mBGMState = BGM_STATE.NONE;
				mBGMSource.Stop();
			}
			else if(mCurBGM != null)
			{
				StartBGM(mCurBGM, 0);
			}
		}
	}

	/// <summary>
	/// Off stops the effects that are playing, and no effect plays until it is on again.
	/// </summary>
	public bool EnableSFX
	{
		get
		{
			return mEnableSFX;
		}
		set
		{
			mEnableSFX = value;
			if(!mEnableSFX)
			{
				foreach(List<AudioSource> list in mSFXSourceDic.Values)
				{
					for(int i = 0; i < list.Count; i++)
					{
						list[i].Stop();
					}
				}
			}
		}
	}

	/// <summary>
	/// Switches the music to the track id: the playing track fades out over fadeOutTime seconds,
	/// then the new one fades in over fadeInTime seconds up to its entry's volume. The same track
	/// keeps playing. With music disabled the track is only remembered.
	/// </summary>
	public void PlayBGMusic(int id, float fadeOutTime, float fadeInTime)
	{
		SoundClip clip = GetSoundClip(id);
		if(clip == null)
		{
			return;
		}

		if(!mEnableBGM)
		{
			mCurBGM = clip;
			mNextBGM = null;
			return;
		}

		if(clip == mCurBGM && mNextBGM == null && mBGMSource.isPlaying)
		{
			return;
		}

		if(mBGMSource.isPlaying && fadeOutTime > 0)
		{
			mNextBGM = clip;
			mFadeInTime = fadeInTime;
			// A fade-out already running keeps going; only the next track changes.
			if(mBGMState != BGM_STATE.FADE_OUT)
			{
				mBGMState = BGM_STATE.FADE_OUT;
				mFadeTime = fadeOutTime;
				mFadeTimeCount = 0;
				mFadeStartVolume = mBGMSource.volume;
			}
		}
		else
		{
			StartBGM(clip, fadeInTime);
		}
	}

	public void PlaySoundEffect(int id)
	{
		PlaySoundEffect(id, 1.0f);
	}

	/// <summary>
	/// Plays the effect at its entry's volume times volume. Nothing plays while effects are off.
	/// </summary>
	public void PlaySoundEffect(int id, float volume)
	{
		if(!mEnableSFX)
		{
			return;
		}

		SoundClip clip = GetSoundClip(id);
		if(clip == null)
		{
			return;
		}

		AudioSource source = GetSFXSource(clip);
		source.Stop();
		source.clip = clip.AudioClip;
		source.loop = clip.m_isLoop;
		source.volume = clip.m_volume * volume;
		source.Play();
	}

	private SoundClip GetSoundClip(int id)
	{
		SoundClip clip;
		mSoundClipDic.TryGetValue(id, out clip);
		return clip;
	}

	/// <summary>
	/// A free source of this effect, a new one while fewer than m_curMaxPlayingCount exist, or else
	/// the one started longest ago. The returned source moves to the end of the list.
	/// </summary>
	private AudioSource GetSFXSource(SoundClip clip)
	{
		List<AudioSource> list;
		if(!mSFXSourceDic.TryGetValue(clip.m_audio_id, out list))
		{
			list = new List<AudioSource>();
			mSFXSourceDic.Add(clip.m_audio_id, list);
		}

		AudioSource source = null;
		for(int i = 0; i < list.Count; i++)
		{
			if(!list[i].isPlaying)
			{
				source = list[i];
				list.RemoveAt(i);
				break;
			}
		}

		if(source == null)
		{
			if(list.Count < Mathf.Max(1, clip.m_curMaxPlayingCount))
			{
				source = gameObject.AddComponent<AudioSource>();
			}
			else
			{
				source = list[0];
				list.RemoveAt(0);
			}
		}

		list.Add(source);
		return source;
	}

	private void StartBGM(SoundClip clip, float fadeInTime)
	{
		mCurBGM = clip;
		mNextBGM = null;

		mBGMSource.Stop();
		mBGMSource.clip = clip.AudioClip;
		mBGMSource.loop = clip.m_isLoop;
		if(fadeInTime > 0)
		{
			mBGMState = BGM_STATE.FADE_IN;
			mFadeTime = fadeInTime;
			mFadeTimeCount = 0;
			mBGMSource.volume = 0;
		}
		else
		{
			mBGMState = BGM_STATE.NONE;
			mBGMSource.volume = clip.m_volume;
		}
		mBGMSource.Play();
	}

	void Update()
	{
		if(mBGMState == BGM_STATE.NONE)
		{
			return;
		}

		// Unscaled, so the fade goes on while the game is paused with timeScale 0.
		mFadeTimeCount += Time.unscaledDeltaTime;
		float t = Mathf.Clamp01(mFadeTimeCount / mFadeTime);

		if(mBGMState == BGM_STATE.FADE_OUT)
		{
			mBGMSource.volume = mFadeStartVolume * (1 - t);
			if(t >= 1)
			{
				StartBGM(mNextBGM, mFadeInTime);
			}
		}
		else
		{
			mBGMSource.volume = mCurBGM.m_volume * t;
			if(t >= 1)
			{
				mBGMState = BGM_STATE.NONE;
			}
		}
	}
}
