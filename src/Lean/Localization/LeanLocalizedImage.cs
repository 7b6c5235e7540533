using UnityEngine;
using UnityEngine.UI;

namespace Lean.Localization
{
	// This component will look for an Image on this gameObject
	// It will overwrite the Image component's Sprite with the PhraseName specified in the LeanLocalizedBehaviour component
	[ExecuteInEditMode]
	[DisallowMultipleComponent]
	[RequireComponent(typeof(Image))]
	public class LeanLocalizedImage : LeanLocalizedBehaviour
	{
		[Tooltip("If PhraseName couldn't be found, this sprite will be used")]
		public Sprite FallbackSprite;

		// This gets called every time the translation needs updating
		public override void UpdateTranslation(LeanTranslation translation)
		{
			var image = GetComponent<Image>();

			if (translation != null)
			{
				// If the translation holds something other than a Sprite, the sprite becomes null
				// rather than the fallback.
				image.sprite = translation.Object as Sprite;
			}
			else
			{
				image.sprite = FallbackSprite;
			}
		}
		
		/// <summary>
		/// Runs before the first UpdateTranslation from OnEnable, so the sprite set in the scene
		/// becomes the fallback.
		/// </summary>
		protected virtual void Awake()
		{	
			if (FallbackSprite == null)
			{
				var image = GetComponent<Image>();
				
				FallbackSprite = image.sprite;
			}	
		}
	}
}
