/*
 * Rewrites a TextMeshPro input's text into the form "(123) 456-7890" as digits arrive, inserting
 * the brackets, space and dash itself. Only the case equal to the current length appends; earlier
 * cases just move pos, so the caret ends after the newly added part.
 */
using UnityEngine;


namespace TMPro
{
	[System.Serializable]
	public class TMP_PhoneNumberValidator : TMP_InputValidator
	{

		// Custom text input validation function
		public override char Validate (ref string text, ref int pos, char ch)
		{
			Debug.Log("Trying to validate...");
			// Anything outside 0–9 is turned away before the text changes.
			if (ch < '0' || ch > '9')
			{
				return '\0';
			}

			int length = text.Length;

			// Example: "(12" has length 3, so case 3 appends "3) " and pos becomes 6. From length
			// 14 up no case matches, and the text is left as it is while ch is still returned.
			for (int i = 0; i < length + 1; i++)
			{
				switch (i)
				{
					case 0:
					{
						if (i == length)
							text = "(" + ch;
						pos = 2;
						continue;
					}
					case 1:
					{
						if (i == length)
							text = text + ch;
						pos = 2;
						continue;
					}
					case 2:
					{
						if (i == length)
							text = text + ch;
						pos = 3;
						continue;
					}
					case 3:
					{
						if (i == length)
							text = text + ch + ") ";
						pos = 6;
						continue;
					}
					// Cases 4, 5 and 9 cover text that lacks its separator at that length, so
					// "(123" becomes "(123) 4".
					case 4:
					{
						if (i == length)
							text = text + ") " + ch;
						pos = 7;
						continue;
					}
					case 5:
					{
						if (i == length)
							text = text + " " + ch;
						pos = 7;
						continue;
					}
					case 6:
					{
						if (i == length)
							text = text + ch;
						pos = 7;
						continue;
					}
					case 7:
					{
						if (i == length)
							text = text + ch;
						pos = 8;
						continue;
					}
					case 8:
					{
						if (i == length)
							text = text + ch + "-";
						pos = 10;
						continue;
					}
					case 9:
					{
						if (i == length)
							text = text + "-" + ch;
						pos = 11;
						continue;
					}
					case 10:
					{
						if (i == length)
							text = text + ch;
						pos = 11;
						continue;
					}
					case 11:
					{
						if (i == length)
							text = text + ch;
						pos = 12;
						continue;
					}
					case 12:
					{
						if (i == length)
							text = text + ch;
						pos = 13;
						continue;
					}
					case 13:
					{
						if (i == length)
							text = text + ch;
						pos = 14;
						continue;
					}
				}
			}

			return ch;
		}

	}
}
