using UnityEngine;

namespace TELVEREN.Game
{
	public class ActivateCameraShake : MonoBehaviour
	{     
		/// <summary>
		/// Called by name, for example through TriggerBlock's Invoke or an animation event.
		/// </summary>
		private void ShakeCamera()
		{
			GameLevel.CameraShake.DoShake();
		}
	}
}
