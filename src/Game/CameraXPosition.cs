using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game {
    
    /// Controls the camera to track ball's horizontal movement.
    public class CameraXPosition : MonoBehaviour {

        [SerializeField]
        private float midpointX;        // x-value of the midpoint range of camera movement.
        [SerializeField]
        private float cameraXRange;     // Horizontal movement of camera to both left and right.
        [SerializeField]
        private float minMovement;      // Minimal distance to start readjusting the camera.
        [SerializeField]
        private float moveScale;        // Scale applied to the ball's horizontal movement for the camera.
        [SerializeField]
        private float moveSpeed;        // Speed of camera movement after it's been set in motion.

        /// <summary>
        /// Ball and camera start positions are captured once in Start, so camera offsets are always
        /// measured from the opening layout.
        /// </summary>
        private float ballStartX;       // x-position the ball started at.
        private float cameraStartX;     // x-position the camera starts at.
        private float lastPosX;
        private float targetX;          // Current target x-position to move to.
        private bool  isMovingToTarget;  // Whether the camera is currently in motion.

        /// <summary>
        /// Takes effect on the next retarget only; a camera already moving keeps its old target.
        /// </summary>
        public void SetMidpointX(float value) {
            midpointX = value;
        }

        private void Start() {
            cameraStartX = transform.localPosition.x;
            Transform ball = GameLevel.Ball;
            ballStartX = ball.localPosition.x;
            lastPosX   = ball.localPosition.x;
        }

        /// <summary>
        /// Retargeting runs before moving, so a new target is used in the same frame it is found.
        /// </summary>
        private void Update() {
            FindTargetX();
            MoveCamera();
        }

        private float GenerateLeftXLimit() {
            return midpointX - cameraXRange;
        }

        private float GenerateRightXLimit() {
            return midpointX + cameraXRange;
        }

        /// Analyzes ball's motion data and find the camera's new target position.
        private void FindTargetX() {
            // Small jitter under minMovement never retargets, which keeps the camera from
            // twitching on tiny ball movements.
            if (!HasSurpassedMinMovement()) {
                return;
            }

            float newTargetX = GameLevel.Ball.localPosition.x;
            float delta = newTargetX - ballStartX;
            // Example: ball moved 4 from its start, moveScale 0.5, camera start 0 gives a target
            // of 2 before clamping.
            newTargetX = cameraStartX + delta * moveScale;

            // Clamp new camera position determined by movement scale.
            float leftLimit = GenerateLeftXLimit();
            // Target is kept within midpointX plus or minus cameraXRange; with midpoint 0 and
            // range 3, a target of 5 becomes 3.
            if (newTargetX < leftLimit) {
                newTargetX = leftLimit;
            }
            float rightLimit = GenerateRightXLimit();
            if (newTargetX > rightLimit) {
                newTargetX = rightLimit;
            }

            targetX = newTargetX;
            isMovingToTarget = true;
        }

        /// Move the camera to the current target position.
        private void MoveCamera() {
            if (!isMovingToTarget) {
                return;
            }

            // Try to cap the currentX position at the target position. And
            // prevent it from going pass the target.
            Vector3 currentPos = transform.localPosition;
            float dist = Mathf.Abs(targetX - currentPos.x);
            float speed = moveSpeed * Time.deltaTime;
            // Snaps when the next step would overshoot, so the camera never oscillates around the
            // target.
            if (speed > dist) {
                currentPos.x = targetX;
                transform.localPosition = currentPos;
                isMovingToTarget = false;
                return;
            }

            // Move the camera to the target position incrementally.
            Vector3 camMovement = Vector3.left;
            if (targetX > currentPos.x) {
                camMovement = Vector3.right;
            }
            transform.localPosition += camMovement * Time.deltaTime * moveSpeed;
        }

        /// Check whether the ball has moved horizontally by a min distance.
        private bool HasSurpassedMinMovement() {
            Transform ball = GameLevel.Ball;
            // Measured from the last position that triggered a retarget, not the previous frame,
            // so slow drift still adds up until it passes minMovement.
            float dist = ball.localPosition.x - lastPosX;
            if (Mathf.Abs(dist) < minMovement) {
                return false;
            }

            lastPosX = ball.localPosition.x;
            return true;
        }
    }
}
