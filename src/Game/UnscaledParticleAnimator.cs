/*
 * Advances a particle system by real elapsed time every frame, so it keeps animating when
 * Time.timeScale is lowered or zero. Simulate runs without restarting, adding the time to the
 * current state.
 */
using UnityEngine;

namespace TELVEREN.Game
{
    public class UnscaledParticleAnimator : MonoBehaviour
    {
        #region Private
        float lastTime;
        ParticleSystem particle;
        #endregion

        #region Mono
        void Start()
        {
            particle = GetComponent<ParticleSystem>();
            lastTime = Time.realtimeSinceStartup;
        }

        void Update()
        {
            float deltaTime = Time.realtimeSinceStartup - lastTime;
            particle.Simulate(deltaTime, true, false);
            lastTime = Time.realtimeSinceStartup;
        }
        #endregion

    }
}
