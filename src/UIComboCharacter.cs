/*
 * A floating combo label that grows in with a small random tilt and removes itself after 0.9
 * seconds, optionally following its target each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIComboCharacter : MonoComponent
{
	public Text labelText;
	public Transform scaler;
	public Transform rotater;
	public Transform at;
    public bool attach = false;
    public Vector3 offset;
    Vector3 scaleOriginal;
    bool removed = false;
	void Start()
    {
     	scaler.localScale = Vector3.one * 0.1f; 
     	scaler.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(rotater.DOLocalRotate(new Vector3(0, 0, Random.Range(-2f, 2f)), 0.35f).SetEase(Ease.InSine));
        // The rotation to return to is read when the sequence is built, before the tilt runs, so
        // the label settles back to its starting angle.
        sequence.Append(rotater.DOLocalRotate(rotater.localEulerAngles, 0.25f).SetEase(Ease.OutSine));
        sequence.Play();
    	Invoke("Remove", 0.9f);
    }
	public void SetText(string text)
	{
		// An empty string leaves the prefab's own text, which is what the Spawn methods pass by
		// default.
		if(text != string.Empty) labelText.text = text;
	}

    void Update()
    {
        if (attach && at)
        {
            transform.position = at.position + offset;
        }
    }

    public void Remove()
    {
    	// The flag makes Remove run once, because it may be called both by the 0.9-second Invoke
    	// and by CombatGUI when a newer label for the same target replaces this one.
    	if(removed) return;
    	removed = true;
   		scaler.DOScale(Vector3.zero, 0.45f).SetEase(Ease.InBack);
    	Destroy(gameObject, 0.45f);
    }
}
