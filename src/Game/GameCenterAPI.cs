using TELVEREN.Foundation;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_IPHONE
using UnityEngine.SocialPlatforms.GameCenter;
#endif

namespace TELVEREN.Game
{
    public class GameCenterAPI : MonoBehaviour
    {
    }
}
