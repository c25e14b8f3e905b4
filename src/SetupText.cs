/*
 * Animates a text with 0 to 3 trailing dots, changing every 0.4 seconds.
 */
using UnityEngine;
using System.Collections;

public class SetupText : MonoBehaviour 
{
	TypogenicText text;
	
	IEnumerator Start()
	{
		text = GetComponent<TypogenicText>();
		// The starting text is kept so dots never build up: "X", "X.", "X..", "X...", then back to
		// "X", with a cycle of 1.6 seconds.
		var baseText = text.Text;
				
		while ( true )
		{
			for ( int i = 0; i <= 3; i++ )
			{
				var display = baseText;
				for ( int j = 0; j < i; j++ )
					display += ".";
				
				text.Text = display;
				yield return new WaitForSeconds(0.4f);
			}
		}
	}
}
