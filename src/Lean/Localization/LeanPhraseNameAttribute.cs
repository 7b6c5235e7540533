/*
 * PropertyAttribute with no members that only marks a field.
 */
using UnityEngine;

namespace Lean.Localization
{
	public class LeanPhraseNameAttribute : PropertyAttribute
	{
	}
}
