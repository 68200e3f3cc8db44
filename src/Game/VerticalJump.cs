using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game {
    public class VerticalJump : MonoBehaviour {

        [SerializeField]
        private AutoMove autoMove;

        public System.Action<bool> OnJump;

        /// Whether the ball is currently performing a jump move.
        public bool IsJumping {
            get { return isJumping; }
        }

        private bool   isJumping;
        private float  steepness;
        private float  height;
        private float  originZ;
        private float  originalY;

        /// <summary>
        /// The ball follows a parabola over z while physics is turned off; a second call mid-jump
        /// is ignored.
        /// </summary>
        public void PerformJump(float steepness, float height) {
            if (isJumping) {
                Log.Trace("The ball is already jumping.");
                return;
            }

            Rigidbody rigid = GameLevel.BallRigidbody;
            rigid.useGravity = false;
            rigid.isKinematic = true;

            isJumping = true;
            this.steepness = steepness;
            this.height = height;
            float otherRoot = 0;
            float halfLength = 0;
            QuadraticUtils.Formula(steepness, 0, height, out otherRoot, out halfLength);
            // originZ is offset by halfLength from the take-off z, and Update measures from it; the
            // jump length is taken as 2 * halfLength.
            originZ = GameLevel.Ball.position.z + halfLength;

            // Time to cover 2 * halfLength at autoMove speed; example: halfLength = 3 and speed 6
            // give 1 second.
            float duration = halfLength * 2 / autoMove.Speed;
            Invoke("StopJump", duration);

            Log.Trace("Starting jump.");

            if (OnJump != null) {
                OnJump(true);
            }
        }
        
        /// Cancel the jump motion earlier.
        public void CancelJump() {
            // Stops now instead of at the pending StopJump, turning physics back on.
            CancelInvoke();
            StopJump();
        }

        /// Call this function to stop the ball from jumping.
        private void StopJump() {
            Log.Trace("Finish jump.");

            if (OnJump != null) {
                OnJump(false);
            }

            // Reset properties before setting a new distance for jump.
            Transform ball = GameLevel.Ball;
            isJumping = false;
            Vector3 position = ball.position;
            // Puts the ball back at its start height so the jump never changes it.
            position.y = originalY;
            ball.position = position;

            Rigidbody rigid = GameLevel.BallRigidbody;
            rigid.useGravity  = true;
            rigid.isKinematic = false;
        }

        private void Start() {
            // Start height is read once; all jumps are measured from it.
            originalY = GameLevel.Ball.position.y;
        }

        private void Update() {
            if (!isJumping) {
                return;
            }

            Vector3 position = Vector3.zero;
            Transform ball = GameLevel.Ball;
            float x = ball.position.z - originZ;
            float y = QuadraticUtils.CalcY(steepness, 0, height, x);
            position = ball.position;
            position.y = originalY + y;
            ball.position = position;
        }
    }
}
