/*
 * On Awake, loads every text asset under a Resources "Configs" folder into ConfigManager, keyed by
 * asset name.
 */
using UnityEngine;
using TELVEREN.Foundation;


namespace TELVEREN.Game {

public class ConfigLoader : MonoBehaviour {

    void Awake() {
        Object[] objs = Resources.LoadAll("Configs", typeof(TextAsset));
        if (objs == null) return;
        foreach (TextAsset asset in objs) {
            ConfigManager.I.LoadConfig (asset.name, asset.text);
        }
    }
}

} // namespace
