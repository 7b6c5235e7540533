using UnityEngine;
using UnityEngine.UI;

namespace Lean.Localization
{
	// This component will overwrite the Text component with a new value based on the LeanLocalizedBehaviour's PhraseName
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Text))]
	[ExecuteInEditMode]
	public class LeanLocalizedText : LeanLocalizedBehaviour
	{
		[Tooltip("If PhraseName couldn't be found, this text will be used")]
		public string FallbackText;

		// This gets called every time the translation needs updating
		public override void UpdateTranslation(LeanTranslation translation)
		{
			var text = GetComponent<Text>();

			if (translation != null)
			{
				// A found translation always wins, even if its text is empty.
				text.text = translation.Text;
			}
			else
			{
				text.text = FallbackText;
			}
		}

		protected virtual void Awake()
		{	
			// Empty counts as unset because an inspector string field starts empty; the Text's
			// current content becomes the fallback.
			if (string.IsNullOrEmpty(FallbackText) == true)
			{
				var text = GetComponent<Text>();
				
				FallbackText = text.text;
			}	
		}
	}
}
