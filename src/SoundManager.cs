/*
 * Plays background music on one AudioSource and sound effects through SFXPlayer objects kept one
 * per clip name, as a single persistent instance reached through Get. A clip name sits in at most
 * one of two maps: m_sfxUsedList while its player may be sounding, and m_sfxPoolList once
 * FixedUpdate has found it stopped and deactivated it; PlaySFX moves it back on the next request.
 * Music changes run as coroutines that fade volume over frames and share m_bgmClipName, which
 * records the current track and lets a fade-out notice that a new one has started. GameManager
 * settings gate both kinds of playback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	public static SoundManager Get { get { return instance; } }
	static SoundManager instance = null;

	AudioSource m_bgmAudioSource;
	Transform m_sfxPoolTransform;

	string m_bgmClipName = string.Empty;

	Dictionary<string, SFXPlayer> m_sfxPoolList = new Dictionary<string, SFXPlayer>();
	Dictionary<string, SFXPlayer> m_tempList = new Dictionary<string, SFXPlayer>();

	Dictionary<string, SFXPlayer> m_sfxUsedList = new Dictionary<string, SFXPlayer>();

	void Awake()
	{
		// A second instance destroys its whole GameObject at once, so the first stays the only
		// manager.
		if(null != instance && instance != this)
		{
			DestroyImmediate(this.gameObject);
		}
		else
		{
			Initialize();
		}
	}

	void Initialize()
	{
		instance = this;

		// DontDestroyOnLoad works only on root objects, so a manager placed under a parent is not
		// kept across scene loads by this call.
		if(null == transform.parent)
			DontDestroyOnLoad(this);

		m_bgmAudioSource = gameObject.AddComponent<AudioSource>();
		gameObject.AddComponent<AudioListener>();

		m_sfxPoolTransform = new GameObject("sfxPool").transform;
		DontDestroyOnLoad(m_sfxPoolTransform);
	}

	public void Reset()
	{
		ClearSFXList();
		StopMusic();
	}


	public void StopAll()
	{
		foreach(var key in m_sfxUsedList)
		{
			if(key.Value.IsPlaying())
				key.Value.Stop();
		}

		ClearSFXList();
	}

	public void PlaySFX(string clipName)
	{
		if(GameManager.Get.SFXVolume == false)
			return;

		if(m_sfxPoolList.ContainsKey(clipName))
		{
			SFXPlayer sfx = m_sfxPoolList[clipName];
			m_sfxPoolList.Remove(clipName);

			sfx.gameObject.SetActive(true);
			sfx.Play();

			m_sfxUsedList.Add(clipName, sfx);
		}
		else if(m_sfxUsedList.ContainsKey(clipName))
		{
			SFXPlayer player = m_sfxUsedList[clipName];
			// Only one player exists per clip name, so a repeat request calls Play again on that
			// same player instead of adding another.
			player.Play();
		}
		else
		{
			var clip = Resources.Load<AudioClip>("SFX/"+clipName);
			if(null == clip)
				return;

			GameObject sfx = new GameObject("SFX_Player");
			sfx.transform.parent = m_sfxPoolTransform;

			var player = sfx.AddComponent<SFXPlayer>();
			player.SfxClip = clip;
			player.Play();

			m_sfxUsedList.Add(clipName, player);
		}
	}

	public void PlaySFX3D(string clipName, Vector3 position)
	{
		if(GameManager.Get.SFXVolume == false)
			return;

		if(m_sfxPoolList.ContainsKey(clipName))
		{
			SFXPlayer sfx = m_sfxPoolList[clipName];
			m_sfxPoolList.Remove(clipName);

			sfx.gameObject.SetActive(true);
			sfx.Play(1, position);

			m_sfxUsedList.Add(clipName, sfx);
		}
		else if(m_sfxUsedList.ContainsKey(clipName))
		{
			SFXPlayer player = m_sfxUsedList[clipName];
			player.Play(1,position);
		}
		else
		{
			var clip = Resources.Load<AudioClip>("SFX/"+clipName);
			if(null == clip)
				return;

			GameObject sfx = new GameObject("SFX3D_Player");
			sfx.transform.parent = m_sfxPoolTransform;

			var player = sfx.AddComponent<SFXPlayer>();
			player.SfxClip = clip;
			player.Play(1,position);

			m_sfxUsedList.Add(clipName, player);
		}
	}

	public void ClearSFXList()
	{
		foreach(var key in m_sfxUsedList)
		{
			if(key.Value.gameObject != null)
				Destroy(key.Value.gameObject);
		}

		m_sfxUsedList.Clear();

		foreach(var key in m_sfxPoolList)
		{
			if(key.Value.gameObject != null)
				Destroy(key.Value.gameObject);
		}

		m_sfxPoolList.Clear();
	}

	public void ApplyMusicVolume()
	{
		m_bgmAudioSource.volume = GameManager.Get.BGMVolume ? 1 : 0;
	}

	public void PlayMusic(string bgmClipName, float fadeTime)
	{
		if(string.IsNullOrEmpty(bgmClipName) || m_bgmClipName.Equals(bgmClipName) || GameManager.Get.BGMVolume == false)
			return;

		if(!string.IsNullOrEmpty(m_bgmClipName))
		{
			// Both coroutines run to their first yield at once; with a fade of zero the stop
			// finishes, clearing the old clip, before the new track is assigned, so the order of
			// these two calls matters.
			StartCoroutine(_StopMusic(0));
		}
			
		StartCoroutine(_playMusic(bgmClipName, fadeTime));
	}

	public void StopMusic(float fadeTime = 0.0f)
	{
		if(GameManager.Get.BGMVolume == false || string.IsNullOrEmpty(m_bgmClipName))
			return;
		
		StartCoroutine(_StopMusic(fadeTime));
	}

	IEnumerator _StopMusic(float fadeTime)
	{
		// Cleared before the fade so PlayMusic accepts the same name again and the check in the
		// loop can detect a newly started track.
		m_bgmClipName = string.Empty;

		float curFadeTime = 0;
		if(fadeTime > 0)
		{
			float defVolume = m_bgmAudioSource.volume;
			while(curFadeTime < fadeTime)
			{
				curFadeTime += Time.deltaTime;
				m_bgmAudioSource.volume = Mathf.Lerp(defVolume, 0.0f, curFadeTime / fadeTime);

				yield return true;

				// A track started during the fade is left playing.
				if(!string.IsNullOrEmpty(m_bgmClipName))
					yield break;
			}
		}

		m_bgmAudioSource.volume = 0;
		m_bgmAudioSource.Stop();

		m_bgmAudioSource.clip = null;
	}

	IEnumerator _playMusic(string audioClipName, float fadeTime)
	{
		AudioClip audioClip = Resources.Load<AudioClip>("BGM/"+audioClipName);
		m_bgmClipName = audioClipName;

		m_bgmAudioSource.clip = audioClip;

		if(fadeTime > 0)
		{		
			m_bgmAudioSource.volume = 0;
			m_bgmAudioSource.Play();

			float curFadeTime = 0;
			while(curFadeTime < fadeTime)
			{
				curFadeTime += Time.deltaTime;
				// Mathf.Lerp clamps its factor, so the last frame, where elapsed time reaches
				// fadeTime, sets full volume.
				m_bgmAudioSource.volume = Mathf.Lerp (0.0f, 1.0f, curFadeTime / fadeTime);
				yield return true;
			}
		}
		else
		{
			m_bgmAudioSource.volume = (GameManager.Get.BGMVolume ? 1 : 0);
			m_bgmAudioSource.Play();
		}
	}

	void FixedUpdate()
	{
		// Finished players are gathered first because a Dictionary cannot be changed while it is
		// being enumerated; m_tempList is emptied again at the end.
		foreach(var key in m_sfxUsedList)
		{
			if(!key.Value.IsPlaying())
			{
				m_tempList.Add(key.Key, key.Value);
			}
		}

		foreach(var key in m_tempList)
		{
			key.Value.gameObject.SetActive(false);
			m_sfxPoolList.Add(key.Key, key.Value);

			m_sfxUsedList.Remove(key.Key);
		}

		m_tempList.Clear();
	}
}
