// Replacement for TypogenicText: a component holding a text and its layout settings; nothing is drawn.
using UnityEngine;

public class TypogenicText : MonoBehaviour
{
	[SerializeField]
	string text = string.Empty;

	public float Size = 16f;
	public float Leading = 0f;
	public float Tracking = 0f;
	// Line width in world units to wrap at; 0 means no wrapping.
	public float WordWrap = 0f;
	public TTextAlignment Alignment = TTextAlignment.Left;
	public TFillMode FillMode = TFillMode.SingleColor;
	public Color ColorTopLeft = Color.white;
	public Color ColorTopRight = Color.white;
	public Color ColorBottomLeft = Color.white;
	public Color ColorBottomRight = Color.white;

	public string Text
	{
		get { return text; }
		set { text = value ?? string.Empty; }
	}
}
