/*
 * Decides whether an interstitial may play and starts it through Unity Ads. Start initializes the
 * SDK. ShowInterstitial first bails out for the paid version. It then asks InterstitialShouldShow,
 * which both tests and advances the shared cooldown state (nextInterstitialDisplay and the
 * remaining skips). Last, it needs some network reachability before calling Advertisement.Show.
 * GameManager falls back to a banner when the result is false.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Assets.Scripts;

public class AdManager : MonoBehaviour {
	public GameManager gameManager;
	[Tooltip("Ads to skip until they start showing to not bother players too early.")]
	[SerializeField] private int autoSkipFirstInterstitials = 2;
	[SerializeField] [Range(0, 600)] private int interstitialCooldown = 300;
	[SerializeField] [Range(0, 30)] private float offlineSkipDelay = 2f;
	[SerializeField] private bool loadAdsViaMobileData = true;

	public event Action adCompleted;
	
	private DateTime nextInterstitialDisplay;

	void Start() {
		Debug.Log("Starting UnityAds version: " + Advertisement.version);
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
	}	
	
	public bool ShowInterstitial(bool force = false ) {
		Debug.Log("show interstitial");
		if (gameManager != null && gameManager.settingsManager != null &&
			gameManager.settingsManager.isPaidVersion) {
			Debug.Log("PaidVersion");
			DebugText.staticGuiText.text = "PaidVersion: " + gameManager.settingsManager.isPaidVersion;
			return false;
		}
		
		// InterstitialShouldShow runs before force is checked, so a forced call still uses up a
		// skip and restarts the cooldown.
		if (!InterstitialShouldShow(DateTime.Now) && !force) {
			TimeSpan span = nextInterstitialDisplay - DateTime.Now;
			Debug.LogWarning("Interstitial on cooldown. Time to wait: " + span.TotalSeconds + " secs.");
			DebugText.staticGuiText.text = "Interstitial on cooldown. Time to wait: " + span.TotalSeconds + " secs. Next: " + nextInterstitialDisplay + 
				" Skips: " + autoSkipFirstInterstitials;
			// A cooldown skip raises adCompleted and returns true, so callers carry on as if an ad
			// had been shown.
			if (adCompleted != null) {
				adCompleted();
			}
			return true;
		}		

		bool showAds = loadAdsViaMobileData && (Application.internetReachability != NetworkReachability.NotReachable);
		bool showingAdsViaWiFi = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
		
		if (showAds || showingAdsViaWiFi) {				
			Advertisement.Show();	
			return true;
		}		
		
		return false;
	}

	private bool InterstitialShouldShow(DateTime aCurrentTime) {
		Debug.Log("show interstitial. Current time: " +aCurrentTime + " nextInterstitalTime: " +
			nextInterstitialDisplay + " skipsleft: " + autoSkipFirstInterstitials);
		// With the defaults 2 and 300, the first call finds the unset time in the past, drops
		// skips to 1 and moves the next slot 300 s ahead. The next eligible call drops skips to 0.
		// Only the third eligible call, at least 600 s after the first, returns true.
		if (nextInterstitialDisplay > aCurrentTime) {
			return false;
		}
		
		if (autoSkipFirstInterstitials > 0) {
			autoSkipFirstInterstitials--;
			nextInterstitialDisplay = DateTime.Now.AddSeconds(interstitialCooldown);
			return false;
		}
		nextInterstitialDisplay = DateTime.Now.AddSeconds(interstitialCooldown);
		
		return true;
	}
}
