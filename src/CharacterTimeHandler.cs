/*
 * Runs a timed slow-down curve in the public current value. Trigger restarts a coroutine that
 * eases current from its present value to the event's timeScale, holds it there for duration, then
 * eases it back to 1. The easing uses DOTween tweens on the fixed update. tweenIn and tweenOut
 * hold the running tweens, and their OnKill callbacks clear them. This class only updates current
 * and never sets Time.timeScale itself.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

[Serializable]
public class CharacterTimeEvent
{
		public string name;
		public float timeScale;
		public float duration;
		public float transitionInTime;
		public float transitionOutTime;
		/// <summary>
		/// Entering eases out and leaving eases in by default.
		/// </summary>
		public Ease transitionInType = Ease.OutSine;
		public Ease transitionOutType = Ease.InSine;
}

public class CharacterTimeHandler : MonoComponent
{
		public CharacterTimeEvent timeEvent;
		public float current = 1f;
		Tweener tweenIn;
		Tweener tweenOut;
	
		public void Trigger()
		{
				// An earlier trigger still running stops here, so it can't end the new hold early.
				StopAllCoroutines();
				StartCoroutine(DoTrigger());
		}
	
		IEnumerator DoTrigger()
		{
				// Stopping the coroutine leaves its tweens running, so they are killed here or
				// they would keep writing current during the new run.
				if (tweenIn != null) {
						tweenIn.Kill();
				}
				if (tweenOut != null) {
						tweenOut.Kill();
				}
			
				// A zero transition time skips the tween and jumps straight to the target value.
				if (!Mathf.Approximately(timeEvent.transitionInTime, 0)) {
						tweenIn = DOTween.To(() => {
								return current;
						}, x => current = x, //updates time 
						                     timeEvent.timeScale, timeEvent.transitionInTime).SetEase(timeEvent.transitionInType).OnKill(() => {
								tweenIn = null;
						}).SetUpdate(UpdateType.Fixed);
						yield return tweenIn.WaitForCompletion();
				}
			
				// Sets the exact target after the tween, or makes the jump when no tween ran. The
				// hold is then waited through Global's WaitForRealSeconds.
				current = timeEvent.timeScale;
				yield return MonoGlobal<Global>.use.WaitForRealSeconds(timeEvent.duration);
				
				if (!Mathf.Approximately(timeEvent.transitionOutTime, 0)) {
						tweenOut = DOTween.To(() => {
								return current;
						}, x => current = x, //updates time 
						                     1, timeEvent.transitionOutTime).SetEase(timeEvent.transitionOutType).OnKill(() => {
								tweenOut = null;
						}).SetUpdate(UpdateType.Fixed);
						yield return tweenOut.WaitForCompletion();
				}
							
				current = 1;
		}
}
