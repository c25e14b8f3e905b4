// Replacement for TypogenicText: a component holding a text and its layout settings; nothing is drawn.
using UnityEngine;

public class TypogenicText : MonoBehaviour
{
	[SerializeField]
	string text = string.Empty;

	public TTextAlignment Alignment = TTextAlignment.Left;
	public TFillMode FillMode = TFillMode.SingleColor;

	public string Text
	{
		get { return text; }
		set { text = value ?? string.Empty; }
	}
}
