// Stand-in for the InformeGA analytics reporter: keeps the values set and logs what it would send, never sending anything.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class InformeGA : MonoBehaviour
{
	private bool fullVersion, derrotado, victorioso;
	private string version;
	private int vidas, soles, puntos, record, maximoVidas, solesPrimerBoss, puntosPrimerBoss, vidasPrimerBoss, levelGameOver;
	private float tiempo;
	private List<int> muertesByLevel, reiniciosByLevel, puntosByLevel;
	private List<bool> solesByLevel;

	public void SetFullVersion(bool value) { fullVersion = value; }
	public void SetVersion(string value) { version = value; }
	public void SetDerrotado(bool value) { derrotado = value; }
	public void SetVictorioso(bool value) { victorioso = value; }
	public void SetVidas(int value) { vidas = value; }
	public void SetSoles(int value) { soles = value; }
	public void SetPuntos(int value) { puntos = value; }
	public void SetTiempo(float value) { tiempo = value; }
	public void SetRecord(int value) { record = value; }
	public void SetMaximoVidas(int value) { maximoVidas = value; }
	public void SetMuertesByLevel(List<int> value) { muertesByLevel = value; }
	public void SetReiniciosByLevel(List<int> value) { reiniciosByLevel = value; }
	public void SetPuntosByLevel(List<int> value) { puntosByLevel = value; }
	public void SetSolesByLevel(List<bool> value) { solesByLevel = value; }
	public void SetSolesPrimerBoss(int value) { solesPrimerBoss = value; }
	public void SetPuntosPrimerBoss(int value) { puntosPrimerBoss = value; }
	public void SetVidasPrimerBoss(int value) { vidasPrimerBoss = value; }
	public void SetLevelGameOver(int value) { levelGameOver = value; }

	public void SendGreenlight() { Send("event=Greenlight"); }
	public void SendTwitter() { Send("event=Twitter"); }
	public void SendFacebook() { Send("event=Facebook"); }

	public void SendInformeGA()
	{
		Send("event=Informe fullVersion=" + fullVersion + " version=" + version + " derrotado=" + derrotado + " victorioso=" + victorioso
			+ " vidas=" + vidas + " soles=" + soles + " puntos=" + puntos + " tiempo=" + tiempo.ToString("0.##", CultureInfo.InvariantCulture)
			+ " record=" + record + " maximoVidas=" + maximoVidas + " muertesByLevel=" + Join(muertesByLevel)
			+ " reiniciosByLevel=" + Join(reiniciosByLevel) + " puntosByLevel=" + Join(puntosByLevel) + " solesByLevel=" + Join(solesByLevel)
			+ " solesPrimerBoss=" + solesPrimerBoss + " puntosPrimerBoss=" + puntosPrimerBoss + " vidasPrimerBoss=" + vidasPrimerBoss
			+ " levelGameOver=" + levelGameOver);
	}

	private static string Join<T>(List<T> values)
	{
		return values == null ? "" : string.Join(",", values.Select(v => v.ToString()));
	}

	private static void Send(string fields)
	{
		Debug.Log("InformeGA: " + fields);
	}
}
