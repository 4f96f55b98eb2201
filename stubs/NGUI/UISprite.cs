// Stand-in for the NGUI asset's UISprite (user interface widgets, not available here): keeps how much of the
// sprite is filled, as the fuse bar's SetValue message sets it; nothing is drawn.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public float fillAmount = 1f;

    public void SetValue(float value) { fillAmount = Mathf.Clamp01(value); }
}
