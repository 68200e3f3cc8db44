using UnityEngine;
using TELVEREN.Foundation;


namespace TELVEREN.Game
{
    /// <summary>
    /// It could be used as jumping tile / block
    /// Just a matter of how we setup.
    /// </summary>
    public class JumpTile : MonoBehaviour
    {
        [SerializeField]
        private float steepness;

        [SerializeField]
        private float height;

        [SerializeField]
        private float jumpDelay;
        
        /// <summary>
        /// Jumps jumpDelay seconds after contact.
        /// </summary>
        private void OnCollisionEnter()
        {
            Log.Trace("Collision detected with object {0}, triggering jump.", name);

            // find call verticaljump class to cast jump method.
            Invoke("TriggerJump", jumpDelay);
        }

        /// <summary>
        /// Called on every physics step of contact; it queues a jump only when none is pending, so
        /// one contact gives one jump.
        /// </summary>
        private void OnCollisionStay()
        {
            if (IsInvoking("TriggerJump"))
                return;

            Log.Trace("Collision detected with object {0}, triggering jump.", name);

            // find call verticaljump class to cast jump method.
            Invoke("TriggerJump", jumpDelay);
        }

        private void TriggerJump()
        {
            // The steepness is passed negated.
            GameLevel.VerticalJump.PerformJump(-steepness, height);
        }
    }
}
