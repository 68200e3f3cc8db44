/*
 * When anything enters, uses Invoke to call the named method on each listed component after
 * delayTime seconds. Invoke also reaches private methods.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
	public class TriggerBlock : MonoBehaviour
	{		
		[SerializeField]
		private MonoBehaviour[] mechanisms;

		[SerializeField]
		private string methodName;

		[SerializeField]
		private float delayTime;

		private void OnTriggerEnter()
		{
            foreach (var mechanism in mechanisms)
            {
                mechanism.Invoke(methodName, delayTime);
            }
		}
	}
}
