/*
 * A one-shot trigger that sets a new move speed, keeps the rotate-to-move ratio, toggles the buff
 * effect and then disables itself.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
    public class ChangeSpeedBlock : MonoBehaviour
    {
        [SerializeField]
        private float modifiedSpeed;

        [SerializeField]
        private bool effectOn;

        private void OnTriggerEnter(Collider col)
        {
            //ball & map
            float ratio = GameLevel.AutoRotate.Speed / GameLevel.AutoMove.Speed;
            // The ratio is taken before the change. For example, rotate 180 and move 6 give 30, so
            // a new move speed of 9 sets rotate to 270.
            GameLevel.AutoMove.SetSpeed(modifiedSpeed);
            GameLevel.AutoRotate.SetSpeed(modifiedSpeed * ratio);

            GameLevel.BuffEffect.SetActive(effectOn);

            gameObject.SetActive(false);
        }
    }
}
