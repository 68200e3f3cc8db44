/*
 * An empty component with no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace TELVEREN.Game
{
	public class LeavePlatformDetection : MonoBehaviour
	{
	}
}
