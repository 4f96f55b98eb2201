// Stand-in for the NGUI asset's UICheckbox (user interface widgets, not available here): keeps whether it is checked,
// shows the value the game gives it and, clicked, turns over and sends the new state to its event receiver's function.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    public bool isChecked;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    public void Establecer(bool value) { isChecked = value; }

    public void OnClick()
    {
        isChecked = !isChecked;
        eventReceiver.SendMessage(functionName, isChecked, SendMessageOptions.DontRequireReceiver);
    }
}
