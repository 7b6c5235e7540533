using UnityEngine;
using UnityEngine.UI;

namespace Lean.Localization
{
	// This component will allow you to translate the attached Text UI component on the fly
	[ExecuteInEditMode]
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Text))]
	public class LeanLocalizedTextFont : LeanLocalizedBehaviour
	{
		[Tooltip("If PhraseName couldn't be found, this font will be used")]
		public Font FallbackFont;

		// This gets called every time the translation needs updating
		public override void UpdateTranslation(LeanTranslation translation)
		{
			var text = GetComponent<Text>();

			if (translation != null)
			{
				// If Object is not a Font, the cast gives null and the Text is left with no font.
				text.font = translation.Object as Font;
			}
			else
			{
				text.font = FallbackFont;
			}
		}

		protected virtual void Awake()
		{
			// Keeps the font already on the Text as the fallback.
			if (FallbackFont == null)
			{
				var text = GetComponent<Text>();

				FallbackFont = text.font;
			}
		}
	}
}
