/*
 * Handles the ball dropping through this trigger. It disables player control and the ball
 * collider, switches off the camera's MaintainDistance and slides the camera forward as
 * CollisionDetection does. A jump in progress is cancelled; otherwise the ball gets an impulse
 * down and back. It makes no EndGame call itself.
 */
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game
{
    public class FallBlock : MonoBehaviour
    {
        [SerializeField]
        private float cameraSlideDist = 4;

        [SerializeField]
        private float factor = 2;

        private void OnTriggerEnter()
        {
            Log.Trace("Trigger detected with object {1}/{0}.",
                name, transform.parent.name);

            // stop player control
            GameLevel.PlayerControl.enabled = false;

            // With its collider off, the ball passes through the geometry below.
            GameLevel.BallCollider.enabled = false;

            CameraXPosition camera = GameLevel.CameraControl;
            var cameraDistControl = camera.GetComponent<MaintainDistance>();
            cameraDistControl.enabled = false;

            StartCoroutine(CameraSlide.CameraSlideOverTime(cameraSlideDist + camera.transform.position.z, factor));

            VerticalJump verticalJump = GameLevel.VerticalJump;


            if (verticalJump.IsJumping)
            {
                verticalJump.CancelJump();
            }
            else
            {
                // The impulse (0, -6, -2) is applied once and changes velocity by the impulse
                // divided by mass.
                GameLevel.BallRigidbody.AddForce(new Vector3(0, -6, -2), ForceMode.Impulse);
            }
        }
    }
}
