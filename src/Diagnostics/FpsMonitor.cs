/*
 * Counts frames and their summed time, and each quarter second turns them into a frames-per-second
 * figure; the label is rewritten every frame with the last figure.
 */
using TELVEREN.Foundation;
using UnityEngine;
using UnityEngine.UI;

namespace TELVEREN.Diagnostics
{
    [RequireComponent(typeof(Text))]
    public class FpsMonitor : MonoBehaviour
    {
        [SerializeField]
        private Text fpsDisplay;

        private int frameCount;
        private float dt;
        private float fps;
        private float updateRate = 4.0f;

        void Update()
        {
            frameCount++;
            dt += Time.deltaTime;
            if (dt > 1.0 / updateRate)
            {
                fps = frameCount / dt;
                frameCount = 0;
                // Only one window is subtracted, so the extra time carries into the next window.
                // For example, 16 frames in 0.26 s show 61.5, and the 0.01 s left over is kept.
                dt -= 1.0f / updateRate;
            }

            fpsDisplay.text = string.Format("Fps: {0:0}", fps);
        }
    }
}
