using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Animates one event's local scale in, holds it, and eases back to 1, using unscaled time so its
/// own slow-down cannot stretch it.
/// </summary>
public class TimeDirectorHandler : MonoComponent {

    public TimeEvent timeEvent;
    public float current = 1;

    private Tweener tweenIn;
    private Tweener tweenOut;

    public void Trigger(GameObject cancelIfDestroyed = null) {
        // An earlier trigger still running stops here, so it can't end the new hold early.
        StopAllCoroutines();
        StartCoroutine(DoTrigger(cancelIfDestroyed));
    }

    IEnumerator DoTrigger(GameObject cancelIfDestroyed) {
        bool watchCanceled = cancelIfDestroyed != null;
        // Cancel existing tweens for this event if there are any, since we can only have one slow down at a time
        if (tweenIn != null) tweenIn.Kill();
        if (tweenOut != null) tweenOut.Kill();
        if (!Mathf.Approximately(timeEvent.transitionInTime, 0)) {
            tweenIn = DOTween.To(() => current, x => current = x, timeEvent.timeScale, timeEvent.transitionInTime).SetEase(timeEvent.transitionInType).OnKill(() => tweenIn = null).SetUpdate(true);
            yield return tweenIn.WaitForCompletion();
        }
        current = timeEvent.timeScale;
        bool stillWaiting = true;
        float wait = 0;
        while (stillWaiting) {
            yield return 0;
            wait += Time.unscaledDeltaTime;
            // The hold starts after the fade-in and lasts duration.
            if (wait > timeEvent.duration) stillWaiting = false;
            // A null destroy target ends the hold early; Unity's == null is true for destroyed
            // objects.
            if (watchCanceled && cancelIfDestroyed == null) stillWaiting = false;
        }
        if (!Mathf.Approximately(timeEvent.transitionOutTime, 0)) {
            tweenOut = DOTween.To(() => current, x => current = x, 1f, timeEvent.transitionOutTime).SetEase(timeEvent.transitionOutType).OnKill(() => tweenOut = null).SetUpdate(true);
            yield return tweenOut.WaitForCompletion();
        }
        current = 1;
    }

}
