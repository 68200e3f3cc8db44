using UnityEngine;
using TELVEREN.Foundation;


namespace TELVEREN.Game {

/// <summary>
/// Shakes around the pose saved in DoShake, and the Update step that ends the shake puts the
/// transform back at that pose.
/// </summary>
public class CameraShake : MonoBehaviour {
    private bool isShaking = false;
    private float intensity = 0.0f;
    private Vector3 originalPos;
    private Quaternion originalRot;

    [SerializeField]
    private float ShakeDecay =  0.02f;

    [SerializeField]
    private float ShakeIntensity = 0.3f;

    // Use this for initialization
    void Start () {
        isShaking = false;
    }

    // Update is called once per frame
    void Update () {
        if (!isShaking) return;
        // Intensity falls by ShakeDecay each frame, so 0.3 / 0.02 lasts about 15 frames whatever
        // the frame rate.
        if (intensity > 0){
            transform.position = originalPos + Random.insideUnitSphere * intensity;
            // Components are jittered directly, so this rotation is not normalized.
            transform.rotation = new Quaternion(
                originalRot.x + Random.Range(-intensity,intensity) * .2f,
                originalRot.y + Random.Range(-intensity,intensity) * .2f,
                originalRot.z + Random.Range(-intensity,intensity) * .2f,
                originalRot.w + Random.Range(-intensity,intensity) * .2f);
            intensity -= ShakeDecay;
        } else {
            Log.Trace("Stop camera shake.");
            transform.position = originalPos;
            transform.rotation = originalRot;
            isShaking = false;
        }
    }

    public void DoShake(){
        // Repeated calls during a shake are ignored, keeping the first saved pose.
        if (isShaking) {
            Log.Trace("Camera is already shaking.");
            return;
        }
        Log.Trace("Start camera shake.");
        originalPos = transform.position;
        originalRot = transform.rotation;
        isShaking = true;
        intensity = ShakeIntensity;
    }
}

} // namespace
