/*
 * Keeps this object following the ball on the chosen axes. The x axis copies the ball's x
 * outright, while y and z keep the offsets measured in Start.
 */
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game {
    
    public class MaintainDistance : MonoBehaviour {

        [SerializeField]
        private bool maintainX;
        [SerializeField]
        private bool maintainY;
        [SerializeField]
        private bool maintainZ = true;

        private float deltaY;
        private float deltaZ;

        private void Start() {
            deltaY = transform.position.y - GameLevel.Ball.position.y;
            deltaZ = transform.position.z - GameLevel.Ball.position.z;
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the object follows where the ball ended up this
        /// frame.
        /// </summary>
        private void LateUpdate() {
            Vector3 position = transform.position;
            if (maintainX) {
                position.x = GameLevel.Ball.position.x;
            }
            if (maintainY) {
                position.y = GameLevel.Ball.position.y + deltaY;
            }
            if (maintainZ) {
                position.z = GameLevel.Ball.position.z + deltaZ;
            }
            transform.position = position;
        }
    }
}
