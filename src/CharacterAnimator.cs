/*
 * Wraps the legacy Animation component on the same object. It keeps a name-to-clip map so that
 * full blends and crossfades can be reported to the owning Character's replay recording, using the
 * clip's own name. Clips are registered under a setup name or under their own name. Re-registering
 * a name through RegisterAnimations replaces the clip while keeping its playback time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAnimator : MonoComponent
{
	public CharacterAnimationSetup[] animations;
	private Character character;
	private Dictionary<string, AnimationClip> lookupClipsByName = new Dictionary<string, AnimationClip>();
	
	private void Awake()
	{
		// The Character is searched from the root downward, so this component can sit on a child
		// object.
		this.character = this.transform.root.GetComponentInChildren<Character>();
		this.RegisterAnimations(this.animations);
	}

	public void Blend(string clipName, float amount)
	{
		this.animation.Blend(clipName, amount);

		// Do not record blending clips unless they are unique.
		if (MonoSingleton<ReplayRecorder>.exists && Mathf.Approximately(amount, 1f) && this.character.currentMove == null)
			this.character.RecordAnimation(this.lookupClipsByName[clipName].name);
	}

	public void CrossFade(string clipName, float speed)
	{
		this.animation.CrossFade(clipName, speed);

		// Do not record clip blend if there is a move playing.
		if (this.character.currentMove == null && MonoSingleton<ReplayRecorder>.exists)
			this.character.RecordAnimation(this.lookupClipsByName[clipName].name);
	}

	public void RegisterAnimations(CharacterAnimationSetup[] animations)
	{
		foreach (CharacterAnimationSetup reference in animations)
			this.AddClip(reference.clip, reference.wrap, reference.layer, reference.name, true);
	}

	/// <summary>
	/// Used by DoMove for move clips: plays once, on layer 0, under the clip's own name, starting
	/// at time 0.
	/// </summary>
	public AnimationState AddClip(AnimationClip clip)
	{
		return this.AddClip(clip, WrapMode.Once, 0, string.Empty);
	}

	public AnimationState AddClip(AnimationClip clip, WrapMode wrapMode, int layer, string name, bool reset = false)
	{
		if (!clip)
		{
			Debug.Log("Warning:  Adding null clip!");
			return null;
		}

		string clipName = name == string.Empty ? clip.name : name;

		// Remove old clip if it exists & retrieve old time.
		float time = 0f;
		// With reset, the old state's time carries over. Example: a looping clip at 0.4 s that is
		// re-registered for a new weapon continues from 0.4 s instead of 0.
		if (reset && this.animation[clipName] != null)
		{
			time = this.animation[clipName].time;
			this.animation.RemoveClip(clipName);
		}

		// Inelegant.
		this.animation.AddClip(clip, clipName);
		this.lookupClipsByName[clipName] = clip;

		AnimationState state = this.animation[clipName];
		state.wrapMode = wrapMode;
		state.layer = layer;
		state.time = time;

		return state;
	}

	public void RemoveClip(AnimationClip clip)
	{
		// Oh man, this happens sometimes...
		if (this.animation != null && clip != null)
			this.animation.RemoveClip(clip);
	}
}

[System.Serializable]
public class CharacterAnimationSetup
{
	public string name;
	public AnimationClip clip;

	public int layer;
	
	public WrapMode wrap = WrapMode.Loop;

	/// <summary>
	/// Shallow copy: the clone shares the same clip asset.
	/// </summary>
	public CharacterAnimationSetup Clone()
	{
		return new CharacterAnimationSetup()
		{
			clip = this.clip,
			wrap = this.wrap,
			layer = this.layer,
			name = this.name
		};
	}
}
