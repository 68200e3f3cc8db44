/*
 * Animates a Text's integer from its shown value to a target over about duration seconds.
 * StartIncrement parses the displayed number, derives a constant speed and starts a coroutine.
 * Each frame the coroutine adds speed times unscaled frame time, clamps at the target and writes
 * the rounded value back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
    [RequireComponent(typeof(Text))]
    public class NumberIncrementAnim : MonoBehaviour
    {
        [SerializeField]
        Text number;

        [SerializeField]
        float duration;

        /// <summary>
        /// Unrounded running value, shared by StartIncrement and the coroutine.
        /// </summary>
        private float now;
        
        public void StartIncrement(int target)
        {
            Log.Trace("Start increment towards target {0}.", target);

            // The text must hold a plain integer, otherwise int.Parse throws.
            int current = int.Parse(number.text);

            int delta = target - current;

            // Going from 100 to 250 over 0.5 seconds gives a speed of 300 per second.
            float speed = delta / duration;

            now = current;

            StartCoroutine(IncrementOverTime(speed, target));
        }

        IEnumerator IncrementOverTime(float speed, int target)
        {
            Log.Trace("Increment over time with speed {0} target {1}.", speed, target);

            while(true)
            {
                // A target equal to the shown number gives speed 0, so the loop stops without
                // touching the text.
                if(Mathf.Abs(speed) < 0.0001f)
                {
                    break;
                }

                // Unscaled time keeps the count moving even while Time.timeScale is 0.
                float increment = speed * Time.unscaledDeltaTime;

                now += increment;

                bool end = false;

                if(speed > 0 && now >= target)
                {
                    end = true;
                    now = target;
                }

                if(speed < 0 && now <= target)
                {
                    end = true;
                    now = target;
                }

                number.text = Mathf.RoundToInt(now).ToString();

                if(end)
                {
                    break;
                }

                yield return null;
            }

            Log.Trace("End of increment over time.");
        }
    }
}
