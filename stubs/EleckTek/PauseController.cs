// Stand-in for the EleckTek pause controller asset: keeps the pause request that the pause buttons or the Process message toggle.
using UnityEngine;

namespace EleckTek
{
	public class PauseController : MonoBehaviour
	{
		public bool activatePause;

		public void Update()
		{
			if (Input.GetButtonDown("PauseKb") || Input.GetButtonDown("PauseJ1") || Input.GetButtonDown("PauseJ2") || Input.GetButtonDown("PauseJ3"))
				Process();
		}

		public void Process()
		{
			activatePause = !activatePause;
		}

		public void DeactivatePauseProtocol()
		{
			activatePause = false;
		}
	}
}
