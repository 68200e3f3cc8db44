using UnityEngine;

namespace TELVEREN.Foundation {
public static class UITools {

    public enum DeviceTypes { Phone, Tablet }

    private const float TABLET_MIN_DIAGONAL_INCHES = 6.5f;

    public static DeviceTypes GetDeviceType() {
        float w = Screen.width / Screen.dpi;
        float h = Screen.height / Screen.dpi;
        return Mathf.Sqrt(w * w + h * h) >= TABLET_MIN_DIAGONAL_INCHES ? DeviceTypes.Tablet : DeviceTypes.Phone;
    }

    public static string Text(int key) {
        return Locale.Text(key);
    }

    public static string Format(int key, params object[] args) {
        return Locale.Format(key, args);
    }

    /// <summary>
    /// The copy keeps the template's local position, rotation and scale under its new parent.
    /// </summary>
    public static GameObject Instantiate(GameObject template, GameObject parent) {
        GameObject go = Object.Instantiate(template);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Destroys every child of grid except the template itself; Destroy takes effect at the end of
    /// the frame.
    /// </summary>
    public static void ClearObjectsInGrid(GameObject template, GameObject grid) {
        Transform t = grid.transform;
        for (int i = 0; i < t.childCount; ++i) {
            GameObject child = t.GetChild(i).gameObject;
            if (child != template) Object.Destroy(child);
        }
    }
}

} // namespace
