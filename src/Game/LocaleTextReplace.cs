/*
 * Sets the required Text component to the localized string for localeKey at Start, and again
 * whenever SetLocaleKey changes the key.
 */
using TELVEREN.Foundation;
using UnityEngine;
using UnityEngine.UI;

namespace TELVEREN.Game
{
    [RequireComponent(typeof(Text))]
    public class LocaleTextReplace : MonoBehaviour
    {

        [SerializeField]
        private int localeKey;

        public void SetLocaleKey(int key)
        {
            localeKey = key;
            UpdateLocale();
        }
        
        private void UpdateLocale()
        {

            GetComponent<Text>().text = UITools.Text(localeKey);

        }

        private void Start()
        {
            UpdateLocale();
        }

    }
}
