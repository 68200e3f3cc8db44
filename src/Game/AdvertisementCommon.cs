/*
 * Decides whether an ad can be shown now, checking in order that ads are initialized, supported,
 * not already showing and ready; the first failed check is logged and returns false.
 */
using UnityEngine.Advertisements;
using TELVEREN.Foundation;


namespace TELVEREN.Game {

public class AdvertisementCommon {

	public AdvertisementCommon () {}

	public static bool IsAdvertisementReady () {
		if (!Advertisement.isInitialized) {
            UnityAdsHelper.Initialize (); // Always initialize for next time.
			Log.Error ("Advertisement is not initialized.");
			return false;
		}
		if (!Advertisement.isSupported) {
			Log.Error ("Advertisement is not supported for current platform.");
			return false;
		}
		if (Advertisement.isShowing) {
			Log.Trace ("Already showing another advertisement.");
			return false;
		}
		if (!Advertisement.IsReady ()) {
			Log.Error ("Advertisement is not ready.");
			return false;
		}
		return true;
	}
}

} // namespace
