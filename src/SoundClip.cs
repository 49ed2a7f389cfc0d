/*
 * Settings for one sound with defaults such as priority 128, volume 1, spread 360, audio id -1 and
 * looping off, plus an AudioClip exposed through a property.
 */
using UnityEngine;

[System.Serializable]
public class SoundClip
{

	AudioClip m_AudioClip;

	public string m_name = string.Empty;

	public string m_path = string.Empty;
	
	public int m_priority = 128;
	
	public float m_minDistance = 10;

	public int m_curMaxPlayingCount = 1;

	public float m_volume = 1.0f;

	public float m_delay = 0;

	public float m_panLevel = 0f;

	public float m_spread = 360f;

	public bool m_isLoop = false;

	public int m_audio_id = -1;

	public float m_LastActiveTime = 0;

	public AudioClip AudioClip
	{
		get
		{
			return m_AudioClip;
		}
		set{
			m_AudioClip = value;
		}
	}
}
