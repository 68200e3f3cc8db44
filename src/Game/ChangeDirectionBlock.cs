/*
 * When anything enters, sets the level's AutoMove direction. AutoMove normalizes it, so its length
 * does not matter.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
    public class ChangeDirectionBlock : MonoBehaviour
    {       
        [SerializeField]
        private Vector3 direction;

        private void OnTriggerEnter()
        {
            GameLevel.AutoMove.SetDirection(direction);
        }
    }
}
