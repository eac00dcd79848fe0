/*
 * Shows one named statistic whose value is animated by a TextStepper. InitStatDisplay sets the
 * label, the target value and the format, and RefreshDisplay later plays the stepping animation
 * over the given duration.
 */
using UnityEngine;
using UnityEngine.UI;


namespace LorraNex {
	public class StatDisplay : MonoBehaviour {

    /// <summary>
    /// Uses the custom text effect TextStepper
    /// </summary>

		public Text	 			nameLabel;
		public TextStepper		valueLabel;


		public void InitStatDisplay ( string _name, float _value, string _format )
		{
			// Only "normal" and "time" are recognised; any other string leaves the stepper's
			// current format unchanged.
			switch(_format)
			{
            case "normal":
                valueLabel.valueFormat = TextStepper.ValueFormat.Normal;
                break;

            case "time":
                valueLabel.valueFormat = TextStepper.ValueFormat.TimeFormat;
                break;
			}
			
			nameLabel.text = _name;
            valueLabel.FinalValue = _value;
		}


    /// <summary>
    /// Stepper effect, custom class
    /// </summary>
		
		public void RefreshDisplay ( float _duration )
		{
        valueLabel.PlayStepper(_duration);
		}

	}

}
