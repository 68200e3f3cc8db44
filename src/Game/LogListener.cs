/*
 * Forwards the project's log events to the Unity console and picks the console method by severity;
 * unsubscribing in OnDestroy stops the static event from calling a destroyed listener.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
    public class LogListener : MonoBehaviour
    {

        void Awake ()
        {
            Log.OnLog += HandleOnLog;
        }

        void OnDestroy ()
        {
            Log.OnLog -= HandleOnLog;
        }

        void HandleOnLog (TELVEREN.Foundation.Log.LogType logType, string message)
        {
            switch (logType) {
                case TELVEREN.Foundation.Log.LogType.Assert:
                    // Assert messages are dropped here; every type not listed falls to the default
                    // and goes to Debug.Log.
                    break;
                case TELVEREN.Foundation.Log.LogType.Error:
                    Debug.LogError (message);
                    break;
                case TELVEREN.Foundation.Log.LogType.Warning:
                    Debug.LogWarning (message);
                    break;
                default:
                    Debug.Log (message);
                    break;
            }
        }
    }
}
