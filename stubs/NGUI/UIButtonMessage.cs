// Stand-in for the NGUI asset's UIButtonMessage (user interface widgets, not available here): forwards a press,
// a release or a click on its button to a function of a target object, as a scene wires its buttons.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    public void OnPress(bool isPressed)
    {
        if (enabled && (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease)) Send();
    }

    public void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Send();
    }

    void Send()
    {
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
