using UnityEngine;

namespace Lean.Localization
{
	// This component will look for an AudioSource
	// This component will overwrite the AudioSource value with a translation
	[RequireComponent(typeof(AudioSource))]
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	public class LeanLocalizedAudioSource : LeanLocalizedBehaviour
	{
		[Tooltip("If PhraseName couldn't be found, this clip will be used")]
		public AudioClip FallbackAudioClip;

		// This gets called every time the translation needs updating
		public override void UpdateTranslation(LeanTranslation translation)
		{
			var audioSource = GetComponent<AudioSource>();

			if (translation != null)
			{
				// If the translation's Object is not an AudioClip, the clip becomes null, not the
				// fallback.
				audioSource.clip = translation.Object as AudioClip;
			}
			else
			{
				audioSource.clip = FallbackAudioClip;
			}
		}
		
		/// <summary>
		/// Awake runs before OnEnable, so the clip set in the inspector becomes the fallback before
		/// the first translation replaces it.
		/// </summary>
		protected virtual void Awake()
		{	
			if (FallbackAudioClip == null)
			{
				var audioSource = GetComponent<AudioSource>();
				
				FallbackAudioClip = audioSource.clip;
			}	
		}
	}
}
