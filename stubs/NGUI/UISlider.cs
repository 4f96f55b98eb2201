// Stand-in for the NGUI asset's UISlider (user interface widgets, not available here): keeps its value from 0 to 1,
// shows the percentage the game gives it, steps a tenth with Left and Right and sends the new value, as a whole
// percentage, to its event receiver's function.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float sliderValue = 1f;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";

    public void Establecer(int percent) { sliderValue = Mathf.Clamp01(percent / 100f); }
    public void Left() { Step(-0.1f); }
    public void Right() { Step(0.1f); }

    void Step(float step)
    {
        float value = Mathf.Clamp01(sliderValue + step);
        if (value == sliderValue) return;
        sliderValue = value;
        eventReceiver.SendMessage(functionName, Mathf.RoundToInt(sliderValue * 100f), SendMessageOptions.DontRequireReceiver);
    }
}
