/*
 * A trigger that, when anything enters, pushes the ball's rigidbody with a set force and force
 * mode and then turns its gravity on or off.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
    public class AddForceBlock : MonoBehaviour
    {
        [SerializeField]
        private Vector3 force;

        [SerializeField]
        private ForceMode forceMode;

        [SerializeField]
        private bool gravityOn = true;

        private void OnTriggerEnter()
        {
            GameLevel.BallRigidbody.AddForce(force, forceMode);
            GameLevel.BallRigidbody.useGravity = gravityOn;
        }
    }
}
