/*
 * Chooses which UI canvas is shown when the object wakes. A Tablet device type gets the tablet
 * canvas; every other type gets the phone canvas, and the unused canvas is deactivated.
 */
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game {

	public class CanvasSwitcher : MonoBehaviour {

        [SerializeField]
        private GameObject canvasPhone;
        [SerializeField]
        private GameObject canvasTablet;

        private void Awake() {
            UITools.DeviceTypes type = UITools.GetDeviceType();

            switch (type) {
                case UITools.DeviceTypes.Tablet:
                    canvasTablet.SetActive(true);
                    canvasPhone.SetActive(false);
                    break;
                // Any type other than Tablet lands here.
                default:
                    canvasTablet.SetActive(false);
                    canvasPhone.SetActive(true);
                    break;
            }
        }
    }
}
