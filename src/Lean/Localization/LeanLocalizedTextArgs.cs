/*
 * Sets the attached Text from the current translation or from FallbackText, with Args filled in
 * through string.Format. SetArg grows or changes Args and refreshes the text only when something
 * changed. Awake takes the Text's initial content as the fallback when none was set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lean.Localization
{
	// This component will allow you to translate the attached Text UI component on the fly
	[ExecuteInEditMode]
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Text))]
	public class LeanLocalizedTextArgs : LeanLocalizedBehaviour
	{
		[Tooltip("If PhraseName couldn't be found, this text will be used")]
		public string FallbackText;

		[System.NonSerialized]
		public object[] Args;

		public void SetArg(object arg, int index)
		{
			// A negative index is ignored.
			if (index >= 0)
			{
				var dirty = false;

				if (Args == null)
				{
					Args  = new object[index + 1];
					dirty = true;
				}
				else if (index >= Args.Length)
				{
					// Growth pads with nulls, e.g. length 2 and index 4 give length 5.
					System.Array.Resize(ref Args, index + 1);
					dirty = true;
				}

				// Reference comparison, so two equal values boxed separately still count as a
				// change.
				if (Args[index] != arg)
				{
					Args[index] = arg;
					dirty       = true;
				}

				if (dirty == true)
				{
					UpdateLocalization();
				}
			}
		}

		// This gets called every time the translation needs updating
		public override void UpdateTranslation(LeanTranslation translation)
		{
			var text = GetComponent<Text>();

			if (translation != null)
			{
				if (Args != null)
				{
					// A placeholder beyond the length of Args makes string.Format throw.
					text.text = string.Format(translation.Text, Args);
				}
				else
				{
					text.text = translation.Text;
				}
			}
			else
			{
				if (Args != null)
				{
					text.text = string.Format(FallbackText, Args);
				}
				else
				{
					text.text = FallbackText;
				}
			}
		}

		protected virtual void Awake()
		{
			if (string.IsNullOrEmpty(FallbackText) == true)
			{
				var text = GetComponent<Text>();

				FallbackText = text.text;
			}
		}
	}
}
