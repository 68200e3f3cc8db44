/*
 * Moves a platform back and forth along local X between leftEndX and rightEndX in FixedUpdate.
 * Speed depends on position: minSpeed at either end, rising to maxSpeed at the midpoint. At an end
 * it reverses and raises OnChangeDirection, which AnimSwitcher listens to, and it does not move on
 * that step. It starts in Start when autoStart is set. StartRunning is private, so otherwise only
 * a call by name starts it.
 */
using System;
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
    public class RicochetingPlatform : MonoBehaviour
    {
        [SerializeField]
        private Vector3 initialDir;

        [SerializeField]
        private float leftEndX;

        [SerializeField]		
        private float rightEndX;

        [SerializeField]
        private float maxSpeed;

        [SerializeField]
        private float minSpeed;

        [SerializeField]
        private bool autoStart = true;

        private bool isRunning;
        private Vector3 currentDir;        
        private float midPointX;
        private float speedDiff;

        public Action OnChangeDirection;

        private void StartRunning()
        {
            isRunning = true;
        }

        private void Start()
        {
            currentDir = initialDir.normalized;
            midPointX = (rightEndX + leftEndX) / 2.0f;
            speedDiff = maxSpeed - minSpeed;

            if (autoStart)
            {
                StartRunning();
            }
        }

        private void FixedUpdate()
        {
            if (!isRunning)
            {
                return;
            }

            // Only the end ahead in the direction of travel is checked, so a reversal happens only
            // when an end is reached head-on.
            if (currentDir.x > 0)
            {
                if (transform.localPosition.x >= rightEndX)
                {
                    currentDir = -currentDir;
                    if (OnChangeDirection != null)
                    {
                        OnChangeDirection();
                    }
                    return;
                }
            }

            if (currentDir.x < 0)
            {
                if (transform.localPosition.x <= leftEndX)
                {
                    currentDir = -currentDir;
                    if (OnChangeDirection != null)
                    {
                        OnChangeDirection();
                    }
                    return;
                }
            }

            float rValue = 0.0f;
            if (transform.localPosition.x < midPointX)
            {
                // A linear ramp. With ends 0 and 10, midpoint 5, min 1 and max 3, x = 2.5 gives
                // rValue 0.5 and speed 2. At an end, rValue is 0, so minSpeed must be above zero
                // or the platform stalls there.
                rValue = (transform.localPosition.x - leftEndX) / (midPointX - leftEndX);
            }
            else
            {
                rValue = (rightEndX - transform.localPosition.x) / (rightEndX - midPointX);
            }

            float speed = speedDiff * rValue + minSpeed;

            // Inside FixedUpdate, Time.deltaTime is the fixed step. A step can overshoot an end,
            // so the clamps below pull x back onto it, and the next step then counts that as
            // reaching the end.
            transform.localPosition += currentDir * speed * Time.deltaTime;

            if (transform.localPosition.x > rightEndX)
            {
                Vector3 pos = transform.localPosition;
                pos.x = rightEndX;
                transform.localPosition = pos;
            }

            if (transform.localPosition.x < leftEndX)
            {
                Vector3 pos = transform.localPosition;
                pos.x = leftEndX;
                transform.localPosition = pos;
            }
        }
    }
}
