/*
 * Forwards each slider change to RobotInput.MouseSensitive, so the slider value is used directly
 * as the mouse sensitivity.
 */
using UnityEngine;
using UnityEngine.UI;


public class MouseSensitiveWidget : MonoBehaviour
{
    public RobotInput robotInput;
    public Slider sensitiveSlider;

    void Start()
    {
        sensitiveSlider.onValueChanged.AddListener(OnSliderValueChange_Sensitive);
    }

    void OnSliderValueChange_Sensitive(float sens)
    {
        robotInput.MouseSensitive = sens;
    }
}
