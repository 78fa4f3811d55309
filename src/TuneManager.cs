/*
 * Starts the Tune SDK in Awake and measures a session at startup and again whenever the app
 * resumes from pause.
 */
using UnityEngine;

public class TuneManager : MonoBehaviour {

	void Awake () {
        TuneSDK.Tune.Init("YOUR_ADVERTISER_ID", "YOUR_CONVERSION_KEY");
		TuneSDK.Tune.SetPackageName(Application.identifier);
		TuneSDK.Tune.SetDelegate(true);
		TuneSDK.Tune.CheckForDeferredDeeplink();
		TuneSDK.Tune.MeasureSession();
	}

    void OnApplicationPause(bool pauseStatus)
    {
        if(!pauseStatus)
        {
            TuneSDK.Tune.MeasureSession();
        }
    }
}
