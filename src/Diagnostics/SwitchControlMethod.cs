/*
 * A button handler that switches player control between two control methods and shows the current
 * method's name. Start caches the player control from GameLevel, applies the serialized start
 * method and sets the label. ToggleControlMethod relies on that cached reference, so it works only
 * after Start.
 */
using TELVEREN.Game;
using UnityEngine;
using UnityEngine.UI;

namespace TELVEREN.Diagnostics
{
    [RequireComponent(typeof(Button))]
    public class SwitchControlMethod : MonoBehaviour
    {
        [SerializeField]
        private Text methodName;

        PlayerControl playerControl;
        PlayerControl.ControlMethods currentMethod;

        [SerializeField]
        private PlayerControl.ControlMethods startMethod = PlayerControl.ControlMethods.MethodOne;

        #region Methods

        public void ToggleControlMethod()
        {
            // Any value other than MethodOne becomes MethodOne, so the toggle only ever alternates
            // between these two methods.
            currentMethod = currentMethod == PlayerControl.ControlMethods.MethodOne ? PlayerControl.ControlMethods.MethodTwo :
                PlayerControl.ControlMethods.MethodOne;
            playerControl.SetControlMethod(currentMethod);
            UpdateControl();
        }

        void UpdateControl()
        {
            methodName.text = currentMethod.ToString();
        }

        #endregion

        #region Mono

        private void Start()
        {
            playerControl = GameLevel.PlayerControl;
            currentMethod = startMethod;
            playerControl.SetControlMethod(currentMethod);
            UpdateControl();
        }
        #endregion

    }
}
