/*
 * Plays the sidekick's Jump animation when a jump starts and its Move animation when one ends, by
 * subscribing to the level's jump event.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game {
    /// Handling sidekick beast's animation control.
    public class SidekickControl : MonoBehaviour {

        [SerializeField]
        private Animator anim;

        private void Start() {
            GameLevel.VerticalJump.OnJump += HandleOnJump;
        }

        /// <summary>
        /// Unsubscribing stops the jump event from calling into a destroyed object.
        /// </summary>
        private void OnDestroy() {
            GameLevel.VerticalJump.OnJump -= HandleOnJump;
        }

        private void HandleOnJump(bool start) {
            if (start) {
                anim.Play("Jump");
            }
            else {
                anim.Play("Move");
            }
        }
    }
}
