/*
 * References to one level group's grid, background and current-ball image, which LevelSelectUI
 * fills.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELVEREN.Game
{
    public class LevelSelectGroupTemplate : MonoBehaviour
    {
        public GameObject grid;

        public Image background;

        public Image currentBall;
    }
}
