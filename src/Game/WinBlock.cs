/*
 * When anything enters, ends the game as a win.
 */
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game
{
    public class WinBlock : MonoBehaviour
    {
        private void OnTriggerEnter()
        {
            Log.Trace("Triggered win block.");
            GameLevel.I.EndGame(true);
        }
    }
}
