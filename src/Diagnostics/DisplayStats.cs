#if UNITY_EDITOR || DEBUG
//how to create predefine symbols in unity? just like this above code
//you can define your own symbols is player setting -> other setting
//you can find this in build setting ->player setting ->other setting

using TELVEREN.Foundation;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace TELVEREN.Diagnostics
{
    public class DisplayStats : MonoBehaviour
    {
        [SerializeField]
        private Text stats;

        public float verticle;
        public float batch;

        public bool timeEnabled;

        void Update()
        {
           

        }
    }
}

#endif
