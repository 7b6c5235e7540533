// Stand-in for the localisation library's manager (Lean.Localization.LeanLocalization): phrases with a translation per language, the current language and its change event.
using UnityEngine;
using System.Collections.Generic;

namespace Lean.Localization
{
	public class LeanLocalization : MonoBehaviour
	{
		/// <summary>
		/// Every enabled manager, in the order they were enabled; the static look-ups ask the
		/// first one that knows the phrase.
		/// </summary>
		public static List<LeanLocalization> AllLocalizations = new List<LeanLocalization>();

		/// <summary>
		/// Raised whenever the language (or the set of managers) changes; the localized
		/// components refresh their translation on it.
		/// </summary>
		public static event System.Action OnLocalizationChanged;

		/// <summary>
		/// The language the translations are taken from, e.g. "English" or "Chinese".
		/// </summary>
		public string CurrentLanguage;

		public List<LeanPhrase> Phrases = new List<LeanPhrase>();

		public void SetCurrentLanguage(string newLanguage)
		{
			CurrentLanguage = newLanguage;

			UpdateTranslations();
		}

		/// <summary>
		/// The translation of the phrase in the current language of the first enabled manager
		/// that has one; null when there is none.
		/// </summary>
		public static LeanTranslation GetTranslation(string phraseName)
		{
			if (phraseName == null)
			{
				return null;
			}

			// A destroyed manager that missed its OnDisable compares equal to null.
			AllLocalizations.RemoveAll(l => l == null);

			foreach (var localization in AllLocalizations)
			{
				var phrase = localization.FindPhrase(phraseName);

				if (phrase != null)
				{
					var translation = phrase.FindTranslation(localization.CurrentLanguage);

					if (translation != null)
					{
						return translation;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// The text of GetTranslation, or null when the phrase has no translation in the
		/// current language.
		/// </summary>
		public static string GetTranslationText(string phraseName)
		{
			var translation = GetTranslation(phraseName);

			return translation != null ? translation.Text : null;
		}

		/// <summary>
		/// Adds (or reuses) the phrase and its translation for the language; used to fill the
		/// phrase list the way the inspector would.
		/// </summary>
		public LeanTranslation AddPhrase(string phraseName, string language, string text, Object obj = null)
		{
			var phrase = FindPhrase(phraseName);

			if (phrase == null)
			{
				phrase = new LeanPhrase();

				phrase.Name = phraseName;

				Phrases.Add(phrase);
			}

			var translation = phrase.AddTranslation(language);

			translation.Text   = text;
			translation.Object = obj;

			return translation;
		}

		private LeanPhrase FindPhrase(string phraseName)
		{
			return Phrases.Find(p => p != null && p.Name == phraseName);
		}

		public static void UpdateTranslations()
		{
			if (OnLocalizationChanged != null)
			{
				OnLocalizationChanged();
			}
		}

		/// <summary>
		/// Localized components enabled before this manager showed their fallback; the change
		/// event brings them up to date.
		/// </summary>
		protected virtual void OnEnable()
		{
			if (AllLocalizations.Contains(this) == false)
			{
				AllLocalizations.Add(this);
			}

			UpdateTranslations();
		}

		protected virtual void OnDisable()
		{
			AllLocalizations.Remove(this);
		}
	}
}
