/*
 * Shows a sliding row of combo bonus entries, one per combo event id. Bonus creates an entry the
 * first time an id reaches its minimum and updates its text and value afterwards. GetBonusCount
 * sums the latest values, and End flips the panel away, then shrinks and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class UIComboBonus : MonoComponent
{
	public UIComboBonusItem prefabBonusItem;
	public Transform scaler;
	public Transform rotater;
	public Transform slider;
    public Dictionary<string, UIComboBonusItem> items = new Dictionary<string, UIComboBonusItem>(System.StringComparer.Ordinal);
	void Start()
	{
		if(Global.use.debugDisableAllGUI)
		{
			GetComponent<Canvas>().enabled = false;
		}
	}
	public int GetBonusCount()
	{
        int total = 0;
        foreach (var item in items)
        {
            total += item.Value.value;
        }
        return total;
	}
	public void Bonus(DataComboEvent combo, int value)
	{
		// Values below the event's minimum are ignored, so no entry is created and no existing
		// entry is changed.
		if(value < combo.minimum) return;
		
		if(!items.ContainsKey(combo.id))
		{
			var newItem = MonoComponent.Instantiate<UIComboBonusItem>(prefabBonusItem);
			items[combo.id] = newItem;
			newItem.transform.SetParent(slider);
			// Entries sit 365 units apart, and the slider moves left by count times 365; for the
			// second entry the item goes to x=365 and the slider to x=-730.
			newItem.transform.localPosition = Vector3.right * (items.Count - 1) * 365;
			slider.DOLocalMove(Vector3.right * -1 * items.Count * 365, 0.5f).SetEase(Ease.OutBack);
		}	
		UIComboBonusItem item = items[combo.id];
		item.SetText(string.Format(combo.text, value));
		item.value = value;
	}
	Tweener tweenFinish;
    public void End(string reason)
    {
		tweenFinish = rotater.DOLocalRotate(new Vector3(90, 0, 0), 0.8f).SetEase(Ease.InSine);
		// Remove runs as the 0.8-second flip ends; it kills that tween, then shrinks the scaler
		// over 0.45 seconds, the same delay used for Destroy.
		Invoke("Remove", 0.8f);
    }
    void Remove()
    {
		if(tweenFinish != null) tweenFinish.Kill();
   		scaler.DOScale(Vector3.zero, 0.45f).SetEase(Ease.InBack);
    	Destroy(gameObject, 0.45f);
    }
}
