// Replacement for the audio toolkit (AudioController, AudioItem, AudioObject): sounds are played by name as silent
// AudioObjects that live for the clip's length; nothing is heard.
using System;
using System.Collections.Generic;
using UnityEngine;

// A sound the controller knows by name.
[Serializable]
public class AudioItem
{
	public string Name = string.Empty;
	public AudioClip clip;
	public bool Loop;
	// Slow motion leaves its pitch alone.
	public bool DoNotTimeShift;
}

// Can sit on a scene object (or a prefab the game instantiates) holding the known sounds; the
// static calls work without one too. A name the controller does not know plays as a plain
// one-shot of defaultLength seconds.
public class AudioController : MonoBehaviour
{
	public List<AudioItem> items = new List<AudioItem>();
	// Seconds an AudioObject lasts when its item has no clip with a length.
	public float defaultLength = 1f;

	static AudioController instance;
	static readonly List<AudioObject> playing = new List<AudioObject>();

	void Awake()
	{
		if (instance == null) instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public static bool DoesInstanceExist()
	{
		return instance != null;
	}

	public static AudioObject Play(string audioID)
	{
		return Play(audioID, Vector3.zero, null);
	}

	// Plays at the parent's position and follows it.
	public static AudioObject Play(string audioID, Transform parentObj)
	{
		return Play(audioID, parentObj != null ? parentObj.position : Vector3.zero, parentObj);
	}

	public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj)
	{
		AudioItem item = Find(audioID) ?? new AudioItem { Name = audioID };
		float length = item.clip != null && item.clip.length > 0f ? item.clip.length : (instance != null ? instance.defaultLength : 1f);

		var go = new GameObject("AudioObject " + audioID);
		go.transform.position = worldPosition;
		if (parentObj != null) go.transform.SetParent(parentObj, true);
		var source = go.AddComponent<AudioSource>();
		source.clip = item.clip;
		source.loop = item.Loop;
		source.pitch = 1f;
		var obj = go.AddComponent<AudioObject>();
		obj.Begin(audioID, item, source, length);
		source.Play();
		playing.Add(obj);
		return obj;
	}

	// Stops every playing sound of this name; false when there was none.
	public static bool Stop(string audioID)
	{
		bool any = false;
		foreach (var obj in GetPlayingAudioObjects())
		{
			if (obj.audioID != audioID) continue;
			obj.Stop();
			any = true;
		}
		return any;
	}

	public static List<AudioObject> GetPlayingAudioObjects()
	{
		playing.RemoveAll(o => o == null || o.finished);
		return new List<AudioObject>(playing);
	}

	static AudioItem Find(string audioID)
	{
		if (instance == null) return null;
		foreach (var item in instance.items)
		{
			if (item != null && item.Name == audioID) return item;
		}
		return null;
	}
}

// One playing sound. It plays in real time, sped up or slowed down by its source's pitch, for
// its length (a looping item until it is stopped), then destroys its GameObject.
public class AudioObject : MonoBehaviour
{
	public string audioID;
	public AudioItem audioItem;
	public AudioSource primaryAudioSource;
	// The pitch the sound started with.
	public float _originalPitch = 1f;
	public float length;
	public float playTime;

	internal bool finished;

	internal void Begin(string id, AudioItem item, AudioSource source, float clipLength)
	{
		audioID = id;
		audioItem = item;
		primaryAudioSource = source;
		_originalPitch = source.pitch;
		length = clipLength;
	}

	void Update()
	{
		if (finished) return;
		float pitch = primaryAudioSource != null ? Mathf.Abs(primaryAudioSource.pitch) : 1f;
		playTime += Time.unscaledDeltaTime * pitch;
		if (playTime >= length)
		{
			if (audioItem != null && audioItem.Loop && length > 0f) playTime %= length;
			else Stop();
		}
	}

	public void Stop()
	{
		if (finished) return;
		finished = true;
		if (primaryAudioSource != null) primaryAudioSource.Stop();
		Destroy(gameObject);
	}
}
