/*
 * A named phrase holding translations per language; AddTranslation returns the existing entry for
 * a language, so each language has at most one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lean.Localization
{
	[System.Serializable]
	public class LeanPhrase
	{
		public string              Name;
		public List<LeanTranslation> Translations = new List<LeanTranslation>();

		public LeanTranslation FindTranslation(string language)
		{
			return Translations.Find(t => t.Language == language);
		}

		public LeanTranslation AddTranslation(string language)
		{
			var translation = FindTranslation(language);

			if (translation == null)
			{
				translation = new LeanTranslation();

				translation.Language = language;

				Translations.Add(translation);
			}

			return translation;
		}
	}
}
