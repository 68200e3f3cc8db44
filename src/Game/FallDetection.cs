using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game
{
    /// <summary>
    /// Ends the run once the ball drops more than dipHeight below its starting local height.
    /// </summary>
    public class FallDetection : MonoBehaviour
    {
        private bool ended;
        private float deathHeight;

        [SerializeField]
        private float dipHeight = 2.0f;

        private void Start()
        {
            deathHeight = GameLevel.Ball.localPosition.y - dipHeight;
        }

        private void Update()
        {
            // check if the sphere has dropped below the death height, if so. Call off the game.
            if (GameLevel.Ball.localPosition.y >= deathHeight)
            {
                return;
            }
            // The ended flag makes EndGame fire only once, however long the ball keeps falling.
            if (ended)
            {
                return;
            }
            Log.Trace("Falling out of world.");
            ended = true;
            GameLevel.I.EndGame(false);
        }
    }
}
