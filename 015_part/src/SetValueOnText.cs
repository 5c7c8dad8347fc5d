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
        // Setting the value here only fires ValueChanged if the slider held a different value,
        // e.g. 0.5 shows "0.5000".
        slider.value = 0;
    }

    private void ValueChanged(float value)
    {
        text.text = value.ToString("F4");
    }
}
