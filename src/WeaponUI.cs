/*
 * Drives the weapon wheel. SetLoadout fills the slots from a loadout, fading out any empty slot. A
 * weapon-switch message lights the slot whose weapon name matches, dims the others and briefly
 * opens the wheel. Message listening follows the component's enable and disable. OpenClose tweens
 * openClosePosition to 1 over 0.4 seconds, waits 1.2 real seconds, brings the active slot to the
 * front, then tweens back to 0 over 0.6 seconds. OnUpdate turns that value into the rotator's size
 * and the splat's alpha.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WeaponUI : MonoComponent {
  public RectTransform rotator;
  public Image imageSplat;
  Tweener tweenWheel;
  public float openClosePosition;
  public WeaponSlotUI[] slots;
  WeaponSlotUI activeSlot;
  public float wheelSize = 360;
  bool first = true;

  void OnEnable() {
    Messenger.use.Listen<MessageCombatWeaponSwitched>(_CombatWeaponSwitched);
  }


  void OnDisable() {
    Messenger.use.Stop<MessageCombatWeaponSwitched>(_CombatWeaponSwitched);
  }


  void Awake() {
    // The wheel starts collapsed and the splat hidden until the first open.
    rotator.SetWidth(0);
    rotator.SetHeight(0);
    imageSplat.SetAlpha(0);
  }


  public void SetLoadout(WeaponLoadout loadout) {
    for (int i = 0; i < slots.Length; i++) {
      var slot = slots[i];
      var weapon = loadout.GetWeaponForSlotZeroIndex(i);
      if (weapon == Weapon.None) {
        slot.groupSlot.DOFade(0, 0.5f);
        slot.weapon = "None";
        continue;
      }

      slot.groupSlot.DOFade(1, 0.5f);
      var weaponData = MonoSingleton<CombatDirector>.use.GetWeaponByName(weapon.ToString());
      slot.imageWeapon.sprite = weaponData.uiSpriteWeapon;
      // This name is what incoming switch messages are compared against.
      slot.weapon = weaponData.name;
    }
  }


  void _CombatWeaponSwitched(MessageCombatWeaponSwitched msg) {
    foreach (var slot in slots) {
      if (!slot) continue;
      if (slot.weapon == msg.weaponTo) {
        slot.On();
        slot.Punch();
        activeSlot = slot;
      } else {
        slot.Off();
      }
    }

    // The first switch only brings the active slot to the front, without playing the open
    // animation.
    if (first) {
      first = false;
      if (activeSlot) activeSlot.transform.SetAsLastSibling();
    } else if (this) {
      // Stopping first restarts the open, wait and close sequence on rapid switches instead of
      // overlapping it.
      StopCoroutine("OpenClose");
      StartCoroutine("OpenClose");
    }
  }


  IEnumerator OpenClose() {

    // Open
    if (tweenWheel != null) tweenWheel.Kill();
    tweenWheel = DOTween
      .To(() => openClosePosition, x => { openClosePosition = x; }, 1, 0.4f)        
      .SetEase(Ease.Linear)
      .OnUpdate(OnUpdate)
      .SetUpdate(true)
    ;

    // Wait
    yield return MonoGlobal<Global>.use.WaitForRealSeconds(1.2f);
    // Change order
    if (activeSlot) activeSlot.transform.SetAsLastSibling();

    // Close
    tweenWheel = DOTween
      .To(() => openClosePosition, x => { openClosePosition = x; }, 0, 0.6f)
      .SetEase(Ease.InOutExpo)
      .OnUpdate(OnUpdate)
      .SetUpdate(true)
    ;
  }


  void OnUpdate() {
    float rotatorAmount = Mathfx.EaseOutBounce(openClosePosition, 0, 1, 1);
    // Position wheel
    rotator.sizeDelta = Vector2.one * rotatorAmount * wheelSize;

    // Fade splat
    float splatAmount = Mathfx.EaseOutExpo(0, 1, openClosePosition);
    // The splat never goes above half alpha, even with the wheel fully open.
    imageSplat.SetAlpha(splatAmount * .5f);
  }
}
