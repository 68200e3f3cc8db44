using System.Collections;
using UnityEngine;

namespace TELVEREN.Foundation {
public static class UnityTools {

    /// <summary>
    /// Waits on real time, so it also ends while Time.timeScale is 0, unlike UnityEngine's
    /// WaitForSeconds.
    /// </summary>
    public static IEnumerator WaitForSeconds(float seconds) {
        float end = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < end) {
            yield return null;
        }
    }
}

} // namespace
