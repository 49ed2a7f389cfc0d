using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the music and the sound effects. The sounds are the SoundClip entries of SoundClipList,
/// set in the inspector and found by m_audio_id; Awake loads each clip from Resources by m_path.
/// Music runs on one AudioSource, each effect id on one of its own, with the entry's volume and
/// loop.
/// </summary>
public class SoundManager : SingletonDontDestoryUnity<SoundManager>
{
	public List<SoundClip> SoundClipList;

	private Dictionary<int, SoundClip> mSoundClipDic = new Dictionary<int, SoundClip>();
	private Dictionary<int, AudioSource> mSFXSourceDic = new Dictionary<int, AudioSource>();
	private AudioSource mBGMSource;

	private bool mEnableBGM = true;
	private bool mEnableSFX = true;

	/// <summary>
	/// The track that plays, or that starts once music is enabled again.
	/// </summary>
	private SoundClip mCurBGM;

	protected override void Awake()
	{
		base.Awake();
		// A second copy has already destroyed itself in base.Awake.
		if(!IsInit)
		{
			return;
		}

		for(int i = 0; i < SoundClipList.Count; i++)
		{
			SoundClip clip = SoundClipList[i];
			clip.AudioClip = Resources.Load<AudioClip>(clip.m_path);
			mSoundClipDic[clip.m_audio_id] = clip;
		}

		mBGMSource = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Off stops the music at once; on starts the current track again.
	/// </summary>
	public bool EnableBGM
	{
		get
		{
			return mEnableBGM;
		}
		set
		{
			mEnableBGM = value;
			if(!mEnableBGM)
			{
				mBGMSource.Stop();
			}
			else if(mCurBGM != null && !mBGMSource.isPlaying)
			{
				Play(mBGMSource, mCurBGM, 1.0f);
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
				foreach(AudioSource source in mSFXSourceDic.Values)
				{
					source.Stop();
				}
			}
		}
	}

	/// <summary>
	/// Switches the music to the track id; the same track keeps playing. With music disabled the
	/// track is only remembered. The fade times are not used.
	/// </summary>
	public void PlayBGMusic(int id, float fadeOutTime, float fadeInTime)
	{
		SoundClip clip;
		if(!mSoundClipDic.TryGetValue(id, out clip) || (clip == mCurBGM && mBGMSource.isPlaying))
		{
			return;
		}
		mCurBGM = clip;
		if(mEnableBGM)
		{
			Play(mBGMSource, clip, 1.0f);
		}
	}

	public void PlaySoundEffect(int id, float volume = 1.0f)
	{
		SoundClip clip;
		if(!mEnableSFX || !mSoundClipDic.TryGetValue(id, out clip))
		{
			return;
		}

		AudioSource source;
		if(!mSFXSourceDic.TryGetValue(id, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			mSFXSourceDic.Add(id, source);
		}
		Play(source, clip, volume);
	}

	private void Play(AudioSource source, SoundClip clip, float volume)
	{
		source.Stop();
		source.clip = clip.AudioClip;
		source.loop = clip.m_isLoop;
		source.volume = clip.m_volume * volume;
		source.Play();
	}
}
