/*
 * When anything enters, shows the ball mesh and paints it a random color from the list.
 * ColorCheckBlock later compares against that color, and ColorBlockGroup shuffles the same list.
 */
using System;
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game
{
    public class SwitchBallColor : MonoBehaviour
    {
        [SerializeField]
        private Color[] colors;

        public Color[] Colors
        {
            get { return colors; }
        }

        private void OnTriggerEnter()
        {
            int idx = Utils.Range(colors.Length);
            Color color = colors[idx];

            MeshRenderer renderer = GameLevel.BallMeshRenderer;

            // Shows the mesh again after ColorCheckBlock hid it on entry.
            renderer.gameObject.SetActive(true);
            renderer.material.color = color;

            Log.Trace("Switching color to {0}.", color);
        }
    }
}
