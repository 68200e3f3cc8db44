/*
 * A gold pickup. When anything enters, it adds its amount to the gold cache, hides the gold, shows
 * a "+amount" label for disableDelay seconds and plays the gold sound.
 */
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game
{
    public class CollectGold : MonoBehaviour
    {
        [SerializeField]
        private TextMesh textMesh;

        [SerializeField]
        private GameObject goldObject;

        [SerializeField]
        private int amount = 1;

        [SerializeField]
        private float disableDelay = 1f;

        private void OnTriggerEnter()
        {
            Log.Trace("Collected a gold object.");
            
            PlayerProperties.AddToGoldCache(amount, true);
            goldObject.SetActive(false);
            textMesh.text = string.Format("+{0}", amount);
            textMesh.gameObject.SetActive(true);
            // Invoke goes by the method's name, so renaming DeactivateText stops the label from
            // hiding.
            Invoke("DeactivateText", disableDelay);
            GameLevel.SoundEffect.PlayGoldEffect();
        }

        private void DeactivateText()
        {
            textMesh.gameObject.SetActive(false);
        }
    }
}
