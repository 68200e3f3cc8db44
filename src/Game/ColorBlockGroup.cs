/*
 * Links a SwitchBallColor to a set of ColorCheckBlocks. Start shuffles the switcher's colors and
 * gives block i color i, so there must be at least as many colors as blocks. It also subscribes to
 * each block's trigger event. Entering the group's own trigger paints every block in its color.
 * When any block fires, all blocks play their animation state.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
    public class ColorBlockGroup : MonoBehaviour
    {
        [SerializeField]
        private SwitchBallColor switchBallColor;

        [SerializeField]
        private ColorCheckBlock[] colorCheckBlocks;

        #region Mono

        private void Start()
        {
            Log.Trace("Set matching color to corresponding colors.");
            Color[] colors = switchBallColor.Colors;
            // Colors returns the switcher's own array, not a copy, so an in-place shuffle here
            // also reorders the switcher's list.
            Utils.Shuffle(colors);

            for (int i = 0; i < colorCheckBlocks.Length; i++)
            {
                ColorCheckBlock block = colorCheckBlocks[i];
                block.SetColor(colors[i]);
                block.OnTrigger += HandleOnTrigger;
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < colorCheckBlocks.Length; i++)
            {
                ColorCheckBlock block = colorCheckBlocks[i];
                // Mirrors the subscriptions made in Start, so blocks that outlive this group stop
                // calling back into it.
                block.OnTrigger -= HandleOnTrigger;
            }
        }

        private void OnTriggerEnter()
        {
            Log.Trace("Collision detected, set matching mesh renderers to corresponding colors.");
            foreach (var item in colorCheckBlocks)
            {
                item.ChangeMeshRendererColor();
            }
        }
        #endregion


        #region Event Handling

        private void HandleOnTrigger()
        {
            for (int i = 0; i < colorCheckBlocks.Length; i++)
            {
                ColorCheckBlock block = colorCheckBlocks[i];
                Animator anim = block.Anim;
                anim.Play(block.StateName);
            }
        }

        #endregion
    }
}
