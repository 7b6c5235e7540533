/*
 * One language's entry, with Text for text targets and Object for assets such as a Font.
 */
using UnityEngine;

namespace Lean.Localization
{
	[System.Serializable]
	public class LeanTranslation
	{
		public string   Language;
		public string   Text;
		public Object Object;
	}
}
