using UnityEngine;
using UnityEngine.UI;

namespace Lean.Localization
{
	// This component will watch a slider for changes, and pass the value onto the LeanLocalizedTextArgs component
	public class LeanSliderToArg : MonoBehaviour
	{
		[Tooltip("The slider we're getting values from")]
		public Slider Slider;

		[Tooltip("The LeanLocalizedTextArgs we will send arguments to")]
		public LeanLocalizedTextArgs LocalizedTextArgs;

		// This gets called when the slider's value changes
		public void OnValueChanged(float value)
		{
			if (LocalizedTextArgs != null)
			{
				// The slider value is always argument 0.
				LocalizedTextArgs.SetArg(value, 0);
			}
		}

		/// <summary>
		/// Pushes the starting value so the text is right before the slider first moves.
		/// </summary>
		protected virtual void Awake()
		{
			if (Slider != null && LocalizedTextArgs != null)
			{
				LocalizedTextArgs.SetArg(Slider.value, 0);
			}
		}
	}
}
