/*
 * When anything enters, sets the camera controller's midpoint X to a set value.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
	public class ChangeCameraMidpointX : MonoBehaviour
	{
        [SerializeField]
        float midpointX;

        private void OnTriggerEnter()
        {
           GameLevel.CameraControl.SetMidpointX(midpointX);
        }
	 }
}
