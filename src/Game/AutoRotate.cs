/*
 * Rotates the object each frame about a normalized direction at speed degrees per second. Unlike
 * AutoMove, it does not wait for the level to start.
 */
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game
{
    public class AutoRotate : MonoBehaviour
    {
        [SerializeField]
        private float speed;

        [SerializeField]
        private Vector3 direction;

        public float Speed
        {
            get { return speed; }
        }

        public void SetSpeed(float speed)
        {
            this.speed = speed;
        }

        void Update()
        {
            transform.Rotate(direction.normalized * speed * Time.deltaTime);
        }
    }
}
