/*
 * Tints a UI image by blending between neighbouring entries of an evenly spaced color list. The
 * entries are chosen by a horizontal position in the 0 to 1 range, and Start must run first to set
 * the spacing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELVEREN.Game {
    public class ColorLerp : MonoBehaviour {

        [SerializeField]
        private Color[] colors;
        [SerializeField]
        private Image targetSprite;

        private float interval;
        private int largestIdx;

        private void Start() {
            targetSprite.color = colors[0];
            interval = 1f / (colors.Length - 1);
            largestIdx = colors.Length - 1;
        }

        /// position is within the 0 - 1 range, with 1 being the rightmost of
        /// the screen.
        public void LerpColor(Vector2 position) {
            float x = position.x;
            // Example with three colors: interval is 0.5, so x = 0.75 gives idxf 1.5, left 1,
            // right 2, leftX 0.5 and a blend factor of 0.5 between colors 1 and 2.
            float idxf = x / interval;
            int left = Mathf.FloorToInt(idxf);
            if (left < 0) {
                left = 0;
            }
            int right = Mathf.CeilToInt(idxf);
            if (right > largestIdx) {
                right = largestIdx;
            }

            // Get color 1 and color 2
            Color c1 = colors[left];
            Color c2 = colors[right];
            float leftX = interval * left;
            float l = (x - leftX) / interval;
            Color target = Color.Lerp(c1, c2, l);
            targetSprite.color = target;
        }
    }
}
