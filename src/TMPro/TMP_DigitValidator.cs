using UnityEngine;


namespace TMPro
{
	[System.Serializable]
	public class TMP_DigitValidator : TMP_InputValidator
	{

		// Custom text input validation function
		public override char Validate (ref string text, ref int pos, char ch)
		{
			// Accepts only ASCII 0–9, adds it to the text and advances the caret by one. Returning
			// '\0' rejects the character.
			if (ch >= '0' && ch <= '9')
			{
				text += ch;
				pos += 1;
				return ch;
			}

			return '\0';
		}

	}
}
