// Stand-in for the NGUI asset's UIButton (user interface widgets, not available here): keeps whether the button
// is enabled, hovered and pressed, as the messages the game sends it say; nothing is drawn.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public bool hovered;
    public bool pressed;

    public void OnHover(bool isOver) { hovered = isOver && isEnabled; }
    public void OnHoverSpecial(bool isOver) { OnHover(isOver); }
    public void OnPress(bool isPressed) { pressed = isPressed && isEnabled; }
    public void PlaySound(bool play) { }

    public void DisableButton()
    {
        isEnabled = false;
        hovered = pressed = false;
        if (collider != null) collider.enabled = false;
    }

    public void EnableButton()
    {
        isEnabled = true;
        if (collider != null) collider.enabled = true;
    }
}
