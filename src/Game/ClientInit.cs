/*
 * Puts Unity's global time scale back to normal speed when the scene starts.
 */
using UnityEngine;
using TELVEREN.Foundation;


namespace TELVEREN.Game {

public class ClientInit : MonoBehaviour {

    public ClientInit ()
    {
    }

    void Start() {
        Time.timeScale = 1.0f;
    }
}

}
