using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SetValueOnText : MonoBehaviour
{
    public Text text;

    private void Awake()
    {
        var slider = GetComponent<Slider>();
        slider.onValueChanged.AddListener(ValueChanged);
        // Shows the slider's starting value without changing it, e.g. 0.5 shows "0.5000".
        ValueChanged(slider.value);
    }

    private void ValueChanged(float value)
    {
        text.text = value.ToString("F4");
    }
}
