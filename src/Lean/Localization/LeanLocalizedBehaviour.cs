using UnityEngine;

namespace Lean.Localization
{
	// This base class handles registration/deregistration for derived components
	public abstract class LeanLocalizedBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Data saved under the name PhraseName still loads into this field.
		/// </summary>
		[SerializeField]
		[LeanPhraseName]
		[Tooltip("The name of the phrase we want to use for this localized component")]
		[UnityEngine.Serialization.FormerlySerializedAs("PhraseName")]
		private string phraseName;
		
		// This gets called every time the translation needs updating
		public abstract void UpdateTranslation(LeanTranslation translation);
		
		// This allows you to change the value via code and refresh the translation
		public string PhraseName
		{
			set
			{
				// Setting the same name does nothing, so no lookup or refresh happens.
				if (value != phraseName)
				{
					phraseName = value; UpdateLocalization();
				}
			}

			get
			{
				return phraseName;
			}
		}

		// This updates the translation for this specific component, e.g. will grab the latest value
		public void UpdateLocalization()
		{
			UpdateTranslation(LeanLocalization.GetTranslation(phraseName));
		}

		/// <summary>
		/// Disabled components miss language changes; the forced update here catches them up.
		/// </summary>
		protected virtual void OnEnable()
		{
			LeanLocalization.OnLocalizationChanged += UpdateLocalization;

			// Force an update
			UpdateLocalization();
		}

		/// <summary>
		/// Unsubscribing stops the static event from calling disabled or destroyed components.
		/// </summary>
		protected virtual void OnDisable()
		{
			LeanLocalization.OnLocalizationChanged -= UpdateLocalization;
		}
	}
}
