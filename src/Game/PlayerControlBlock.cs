/*
 * When anything enters, enables or disables the level's player control according to the state
 * flag.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
    public class PlayerControlBlock : MonoBehaviour
    {
        [SerializeField]
        private bool state;

        private void OnTriggerEnter()
        {
            GameLevel.PlayerControl.enabled = state;
        }
    }
}
