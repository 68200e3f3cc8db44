/*
 * Trigger has an empty body, so calling it, even by name, does nothing.
 */
using UnityEngine;
using TELVEREN.Foundation;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TELVEREN.Game
{
	public class MovingPlatform : MonoBehaviour
	{
		public void Trigger()
		{

		}
	}
}
