// Replacement for TypogenicText: a component holding a text; nothing is drawn.
using UnityEngine;

public class TypogenicText : MonoBehaviour
{
	[SerializeField]
	string text = string.Empty;

	public string Text
	{
		get { return text; }
		set { text = value ?? string.Empty; }
	}
}
