using UnityEngine;

namespace Lean.Localization
{
	// This component will look for a SpriteRenderer component on this GameObject
	// It will overwrite the SpriteRenderer component's Sprite with a new value based on the LeanLocalization's current language
	[RequireComponent(typeof(SpriteRenderer))]
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	public class LeanLocalizedSpriteRenderer : LeanLocalizedBehaviour
	{
		[Tooltip("If PhraseName couldn't be found, this sprite will be used")]
		public Sprite FallbackSprite;

		// This gets called every time the translation needs updating
		public override void UpdateTranslation(LeanTranslation translation)
		{
			var spriteRenderer = GetComponent<SpriteRenderer>();

			if (translation != null)
			{
				// If the translation's Object is not a Sprite, the renderer gets null rather than
				// the fallback.
				spriteRenderer.sprite = translation.Object as Sprite;
			}
			else
			{
				spriteRenderer.sprite = FallbackSprite;
			}
		}
		
		/// <summary>
		/// Awake precedes OnEnable, so the renderer's scene sprite is captured as fallback before
		/// any translation overwrites it.
		/// </summary>
		protected virtual void Awake()
		{	
			if (FallbackSprite == null)
			{
				var spriteRenderer = GetComponent<SpriteRenderer>();
				
				FallbackSprite = spriteRenderer.sprite;
			}	
		}
	}
}
