/*
 * Ends the game as a loss when the ball hits this obstacle, by solid collision or by trigger,
 * unless the level is invincible. Both handlers then switch off the camera's MaintainDistance and
 * start CameraSlide, which eases the camera cameraSlideDist forward in Z at a rate set by factor.
 * The two handlers hold the same steps, so a change to one belongs in the other.
 */
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game
{
    public class CollisionDetection : MonoBehaviour
    {
        [SerializeField]
        private float cameraSlideDist = 4;

        [SerializeField]
        private float factor = 2;
        

        private void OnCollisionEnter()
        {
            if (GameLevel.IsInvincible)
            {
                return;
            }

            Log.Trace("Collision detected with object {1}/{0}.", 
				name, transform.parent.name);

            // if collide then stop.
			GameLevel.I.EndGame(false);

            CameraXPosition camera = GameLevel.CameraControl;
            var cameraDistControl = camera.GetComponent<MaintainDistance>();
            cameraDistControl.enabled = false;

            // The target comes from the current camera Z: at z 10 with the default 4, the camera
            // eases to 14. CameraSlide uses unscaled time, and the coroutine runs on this object,
            // so disabling this object stops the slide.
            StartCoroutine(CameraSlide.CameraSlideOverTime(cameraSlideDist + camera.transform.position.z, factor));

        }
        
        //we cannot modify the colider, so we use the collider of the building but the opposite flag.
        private void OnTriggerEnter()
        {
            if (GameLevel.IsInvincible)
            {
                return;
            }

            Log.Trace("Collision trigger detected with object {1}/{0}.",
                name, transform.parent.name);

            // if collide then stop.
            GameLevel.I.EndGame(false);

            CameraXPosition camera = GameLevel.CameraControl;
            var cameraDistControl = camera.GetComponent<MaintainDistance>();
            cameraDistControl.enabled = false;

            StartCoroutine(CameraSlide.CameraSlideOverTime(cameraSlideDist + camera.transform.position.z, factor));

        }
    }
}
