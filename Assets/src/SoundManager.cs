using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects (clips under Resources/Sound/, named after
/// their SoundType), and keeps the user's on/off choice for each.
/// </summary>
public class SoundManager : TMonoSingleton<SoundManager>
{
	private const string m_kSoundPath = "Sound/";

	private AudioSource m_bgmSource;
	private Dictionary<SoundType, AudioSource> m_fxSources;
	private bool m_isBGMOn = true;
	private bool m_isFXOn = true;

	public override void Initialize()
	{
		m_bgmSource = gameObject.AddComponent<AudioSource>();
		m_bgmSource.loop = true;
		m_fxSources = new Dictionary<SoundType, AudioSource>();
	}

	public void PlayBGM(SoundType type)
	{
		m_bgmSource.clip = TMonoSingleton<ResourceManager>.Instance.Load<AudioClip>(m_kSoundPath + type);
		if (m_isBGMOn)
		{
			m_bgmSource.Play();
		}
	}

	/// <summary>
	/// Plays an effect; with allowOverlap false, an effect that is still playing starts over
	/// instead of playing a second time.
	/// </summary>
	public void PlayFX(SoundType type, bool allowOverlap = true)
	{
		if (!m_isFXOn)
		{
			return;
		}

		AudioSource source;
		if (!m_fxSources.TryGetValue(type, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			source.clip = TMonoSingleton<ResourceManager>.Instance.Load<AudioClip>(m_kSoundPath + type);
			m_fxSources.Add(type, source);
		}

		if (allowOverlap)
		{
			source.PlayOneShot(source.clip);
		}
		else
		{
			source.Stop();
			source.Play();
		}
	}

	public void SetBGM(bool isOn)
	{
		m_isBGMOn = isOn;
		if (isOn)
		{
			m_bgmSource.Play();
		}
		else
		{
			m_bgmSource.Stop();
		}
	}

	public void SetFX(bool isOn)
	{
		m_isFXOn = isOn;
		if (!isOn)
		{
			foreach (AudioSource source in m_fxSources.Values)
			{
				source.Stop();
			}
		}
	}

	public bool IsBGMOn()
	{
		return m_isBGMOn;
	}

	public bool IsFXOn()
	{
		return m_isFXOn;
	}
}
