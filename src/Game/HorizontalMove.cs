/*
 * Slides the ball along a fixed direction at constant speed until its world x reaches a target,
 * then snaps it there and stops. The target can be set outright or as an offset. It starts at the
 * ball's own x, so offsets count from its start position.
 */
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game {
    public class HorizontalMove : MonoBehaviour {

        [SerializeField]
        private Vector3 rightDir;
        [SerializeField]
        private float speed;

        private bool isMoving;
        private float targetX;

        public bool IsMoving {
            get { return isMoving; }
        }

        public float TargetX {
            get { return targetX; }
        }

        public void MoveToX(float x) {
            targetX = x;
            StartMoving();
        }

        public void MoveXDistance(float dist) {
            // This adds to the current target rather than to the ball's position, so calls made
            // during a move stack up.
            targetX += dist;
            StartMoving();
        }

        private void StartMoving() {
            isMoving = true;
        }

        private void Start() {
            isMoving = false;
            targetX = GameLevel.Ball.position.x;
        }

        private void Update() {
            if (!isMoving) {
                return;
            }

            Transform ball = GameLevel.Ball;

            Vector3 position = ball.position;
            float x = position.x;

            float delta = targetX - x;
            // This is the frame's step. Only its x part is checked against the target, but the
            // whole vector is applied to the ball.
            Vector3 dist =  rightDir.normalized * Time.deltaTime * speed;

            if (delta < 0) {
                // If the step would carry x past the target, x is set to the target exactly and
                // moving stops, so the ball never overshoots.
                if (x - dist.x < targetX) {
                    position.x = targetX;
                    ball.position = position;
                    isMoving = false;
                    return;
                }
                ball.position -= dist;
            }
            else {
                if (x + dist.x > targetX) {
                    position.x = targetX;
                    ball.position = position;
                    isMoving = false;
                    return;
                }
                ball.position += dist;
            }
        }
    }
}
