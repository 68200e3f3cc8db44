/*
 * Grows or shrinks the local scale at a fixed rate toward a requested scale, and snaps to it once
 * it is within one frame's step.
 */
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game {
    public class ObjectScaler : MonoBehaviour {

        private bool isScaling;
        private Vector3 targetScale;
        private Vector3 rate = new Vector3(1.9f, 1.9f, 1.9f);

        public void ScaleTo(Vector3 targetScale) {
            isScaling = true;
            this.targetScale = targetScale;
        }

        private void Update() {
            if (!isScaling) {
                return;
            }

            // Unscaled time keeps the scaling going while timeScale is zero.
            if ((targetScale - transform.localScale).magnitude < rate.magnitude * Time.unscaledDeltaTime) {
                transform.localScale = targetScale;
                isScaling = false;
                return;
            }

            // The direction comes from overall magnitudes, so all axes grow together or all shrink
            // together.
            Vector3 delta = targetScale.magnitude > transform.localScale.magnitude ? rate : -rate;

            transform.localScale += delta * Time.unscaledDeltaTime;
        }
    }
}
