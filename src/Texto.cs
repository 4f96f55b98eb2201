using UnityEngine;

/// <summary>
/// A label of the menus and the HUD: the scripts send it the text to show, or the key of a
/// translated text, and its colour.
/// </summary>
[System.Serializable]
public class Texto : MonoBehaviour {

	public TipoTexto tipo = TipoTexto.defaultText;
	public string text;
	public string key;
	public Color color = Color.white;

	public virtual void Update()
	{
		// The HUD's points label follows the points of the run.
		if (tipo == TipoTexto.HUDPuntos)
			text = MainScript.Instance().GetPuntosTotales().ToString("0000000");
	}

	public virtual void SetText(string t)
	{
		text = t;
	}

	public virtual void SetKey(string k)
	{
		key = k;
		LateUpdate();
	}

	// A label sent a key shows its text in the loaded language, and follows the language when it changes.
	public virtual void LateUpdate()
	{
		if (!string.IsNullOrEmpty(key))
			text = SmartLocalization.LanguageManager.Instance.GetTextValue(key);
	}

	public virtual void SetColor(Vector4 c)
	{
		color = new Color(c.x, c.y, c.z, c.w);
	}

	public virtual void SetAlpha(float a)
	{
		color.a = a;
	}
}
