#if UNITY_EDITOR || DEBUG
//how to create predefine symbols in unity? just like this above code
//you can define your own symbols is player setting -> other setting
//you can find this in build setting ->player setting ->other setting

using TELVEREN.Foundation;
using TELVEREN.Game;
using UnityEngine;
using UnityEngine.UI;

namespace TELVEREN.Diagnostics
{
    public class AdjustPlayerControl : MonoBehaviour
    {
        [SerializeField]
        private Text mapDist;

        [SerializeField]
        private Text sensitivity;

        [SerializeField]
        private Text minSens;

        [SerializeField]
        private Text switchDist;

        [SerializeField]
        private Slider mapDistValue;

        [SerializeField]
        private Slider sensitivityValue;
        
        [SerializeField]
        private Slider minSensValue;
        
        [SerializeField]
        private Slider switchDistValue;


        #region Methods

        //use this class to see how the varialbes effect the player speed to adjust the speed when we play the game.
        public void ModifyMapDist(float value)
        {
            Log.Trace("Modify map dist to {0}.", value);

            GameLevel.PlayerControl.SetMapDist(value);
            UpdateControls();
        }

        public void ModifySensitivity(float value)
        {
            Log.Trace("Modify sensitivity to {0}.", value);

            GameLevel.PlayerControl.SetSensitivity(value);
            UpdateControls();
        }

        public void ModifyMinimumSensitivity(float value)
        {
            Log.Trace("Modify minimum sensitivity to {0}.", value);

            GameLevel.PlayerControl.SetMinSens(value);
            UpdateControls();
        }

        public void ModifySwitchDist(float value)
        {
            Log.Trace("Modify switch dist to {0}.", value);

            GameLevel.PlayerControl.SetSwitchDist(value);
            UpdateControls();
        }

        #endregion

        #region Mono

        private void Start()
        {
            PlayerControl playerControl = GameLevel.PlayerControl;

            mapDistValue.value = playerControl.MobileMapDist;
            sensitivityValue.value = playerControl.MobileSensitivity;
            minSensValue.value = playerControl.MinMobileSens;
            switchDistValue.value = playerControl.MobileSwitchDist;

            UpdateControls();
        }

        private void UpdateControls()
        {
            PlayerControl playerControl = GameLevel.PlayerControl;
            mapDist.text = string.Format("Map dist: {0:0.00}", playerControl.MobileMapDist);
            sensitivity.text = string.Format("Sensitivity: {0:0.000}", playerControl.MobileSensitivity);
            minSens.text = string.Format("Min sens: {0:0.0000}", playerControl.MinMobileSens);
            switchDist.text = string.Format("Switch dist: {0:0.000}", playerControl.MobileSwitchDist);
        }

        #endregion

    }
}

#endif
