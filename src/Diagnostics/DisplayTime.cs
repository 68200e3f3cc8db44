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
    public class DisplayTime : MonoBehaviour
    {
        [SerializeField]
        private Text timePassed;

        private float startPosZ;
        private Transform player;

        private float startTime;
        private float playedTime;

        void Start()
        {
            player = GameLevel.Player;
            startPosZ = player.position.z;
            startTime = Time.time;
        }

        void Update()
        {
            playedTime = Time.time - startTime;
            timePassed.text = string.Format("{0:F2}, {1:F2}, {2:F}/s", playedTime, 
                player.position.z - startPosZ, (player.position.z - startPosZ) / playedTime);
        }
    }
}

#endif
