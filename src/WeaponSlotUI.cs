/*
 * Animates one weapon slot. On and Off tween cursor to 1 or 0 over 0.1 seconds and copy it into
 * the active image's alpha on every update. Punch scales the slot up to 1.5 and back down.
 * SetUpdate(true) makes these tweens ignore the time scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlotUI : MonoComponent {


  public string weapon = string.Empty;
  public Image imageActive;
  public Image imageWeapon;
  public CanvasGroup groupSlot;

  [HideInInspector]
  public float cursor;

  Tweener tweenActive;
  Sequence seqPunch;


  public void On() {
    // Animate active state
    if (tweenActive != null) tweenActive.Kill();
    tweenActive = DOTween
      .To(() => cursor, x => { cursor = x; }, 1, 0.1f)
      .SetEase(Ease.InCubic)
      .OnUpdate(OnUpdate)
      .SetUpdate(true)
    ;
  }


  void SetOrder() {
    transform.SetAsLastSibling();
  }


  void OnUpdate() {
    // Update UI
    imageActive.SetAlpha(cursor);
  }


  public void Punch() {
    // Restarts the punch from its first step if it is triggered again mid-animation.
    if (seqPunch != null) seqPunch.Kill();

    seqPunch = DOTween.Sequence();

    seqPunch.Append(transform
      .DOScale(Vector3.one * 1.5f, 0.25f)
      .SetEase(Ease.OutBack)
    );
    seqPunch.Append(transform
      .DOScale(Vector3.one, 0.25f)
      .SetEase(Ease.InCubic)
    );

    seqPunch.Play();
  }


  public void Off() {
    // Animate active state
    if (tweenActive != null) tweenActive.Kill();
    tweenActive = DOTween
      .To(() => cursor, x => { cursor = x; }, 0, 0.1f)
      .SetEase(Ease.InOutQuad)
      .OnUpdate(OnUpdate)
      .SetUpdate(true)
    ;
  }

}
