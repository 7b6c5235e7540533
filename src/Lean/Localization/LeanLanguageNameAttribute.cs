/*
 * Empty property attribute with no fields; it only marks the field it tags.
 */
using UnityEngine;

namespace Lean.Localization
{
	public class LeanLanguageNameAttribute : PropertyAttribute
	{
		public LeanLanguageNameAttribute()
		{
		}
	}
}
