using UnityEngine;

/// <summary>
/// The display after a level is won: a star for each of the level's thresholds its points reach,
/// one after another, the medal for that many stars, and then the game goes on.
/// </summary>
[System.Serializable]
public class Estrellas : MonoBehaviour {

	public float intervalo = 0.5f;
	int estrellas;
	int paso;

	public virtual void Start()
	{
		MainScript mainScript = MainScript.Instance();
		int puntos = mainScript.GetPuntos();
		estrellas = (puntos >= mainScript.threeStars) ? 3 : (puntos >= mainScript.twoStars) ? 2 : (puntos >= mainScript.oneStar) ? 1 : 0;
		InvokeRepeating("Siguiente", intervalo, intervalo);
	}

	public virtual void Siguiente()
	{
		paso++;
		if (paso <= estrellas)
			SendMessage("star" + paso);
		else if (paso == estrellas + 1 && estrellas > 0)
		{
			if (estrellas == 3)
				MedallaControl.Instance().ShowGold();
			else if (estrellas == 2)
				MedallaControl.Instance().ShowSilver();
			else
				MedallaControl.Instance().ShowBronze();
		}
		else if (paso > estrellas + 3)
		{
			CancelInvoke("Siguiente");
			MedallaControl.Instance().Hide();
			MainScript.Instance().estrellasEnded();
			Destroy(gameObject);
		}
	}
}
