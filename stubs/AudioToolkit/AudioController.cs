// Replacement for the audio toolkit (AudioController, AudioItem, AudioObject): sounds are played by name as silent
// AudioObjects that live for one second; nothing is heard.
using System;
using System.Collections.Generic;
using UnityEngine;

// The settings of a playing sound.
[Serializable]
public class AudioItem
{
	// Slow motion leaves its pitch alone.
	public bool DoNotTimeShift;
}

// Can sit on a scene object (or a prefab the game instantiates); the static calls work without one too.
public class AudioController : MonoBehaviour
{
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
		var go = new GameObject("AudioObject " + audioID);
		go.transform.position = worldPosition;
		if (parentObj != null) go.transform.SetParent(parentObj, true);
		var source = go.AddComponent<AudioSource>();
		source.pitch = 1f;
		var obj = go.AddComponent<AudioObject>();
		obj.Begin(audioID, new AudioItem(), source, 1f);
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
}

// One playing sound. It plays in real time, sped up or slowed down by its source's pitch, for
// its length, then destroys its GameObject.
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
		if (playTime >= length) Stop();
	}

	public void Stop()
	{
		if (finished) return;
		finished = true;
		if (primaryAudioSource != null) primaryAudioSource.Stop();
		Destroy(gameObject);
	}
}
