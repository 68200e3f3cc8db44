/*
 * Steps an animator through a list of state names, moving on one each time a RicochetingPlatform
 * reverses. Start subscribes to the platform's event and plays the initial state. OnDestroy
 * unsubscribes so the platform stops calling this handler.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
    public class AnimSwitcher : MonoBehaviour
    {
        [SerializeField]
        private string[] stateNames;

        [SerializeField]
        private int initialIdx;

        [SerializeField]
        private Animator anim;

        [SerializeField]
        private RicochetingPlatform platform;

        int currentIdx;

        #region Mono

        private void Start()
        {
            platform.OnChangeDirection += HandleOnChangeDirection;
            PlayAnim(initialIdx);
        }

        private void OnDestroy()
        {
            platform.OnChangeDirection -= HandleOnChangeDirection;
        }
        #endregion

        #region Methods
        private void PlayAnim(int idx)
        {
            currentIdx = idx;
            string stateName = stateNames[idx];
            anim.Play(stateName);
        }

        #endregion

        #region Event Handling
        private void HandleOnChangeDirection()
        {
            // Wraps around. With three states, index 2 goes back to 0.
            int idx = (currentIdx + 1) % stateNames.Length;
            PlayAnim(idx);
        }

        #endregion
    }
}
