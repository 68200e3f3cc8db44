/*
 * Moves the object in local space along a direction at a set speed each frame, but only after
 * GameLevel reports that the level has started. Other blocks change direction and speed through
 * the setters. Start and EndAutoMove toggle the component, which stops or resumes Update.
 */
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game
{
    public class AutoMove : MonoBehaviour
    {
        [SerializeField]
        private float speed;

        [SerializeField]
        private Vector3 direction;

        public float Speed
        {
            get { return speed; }
        }

        public void SetDirection(Vector3 dir)
        {
            direction = dir;
        }

        public void SetSpeed(float speed)
        {
            this.speed = speed;
        }

        public void StartAutoMove()
        {
            this.enabled = true;
        }

        public void EndAutoMove()
        {
            this.enabled = false;
        }

        void Update()
        {
            if (!GameLevel.I.Started)
            {
                return;
            }
            // The direction is normalized, so only speed sets the rate, in units per second. A
            // zero direction gives no motion.
            transform.localPosition += direction.normalized * speed * Time.deltaTime;
        }
    }
}
