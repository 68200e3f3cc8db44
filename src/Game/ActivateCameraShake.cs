using UnityEngine;

namespace TELVEREN.Game
{
	public class ActivateCameraShake : MonoBehaviour
	{     
		/// <summary>
		/// No caller is shown; Unity can reach this by name, for example through an animation event
		/// or Invoke.
		/// </summary>
		private void ShakeCamera()
		{
			GameLevel.CameraShake.DoShake();
		}
	}
}
