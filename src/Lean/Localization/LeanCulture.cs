/*
 * Serializable pair of strings: a language name and its alias.
 */
using UnityEngine;

namespace Lean.Localization
{
	[System.Serializable]
	public class LeanCulture
	{
		public string Language;
		public string Alias;
	}
}
