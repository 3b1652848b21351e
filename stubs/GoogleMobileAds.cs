// A plain stand-in of the Google Mobile Ads SDK, not the SDK: no network and no ad service. A load
// succeeds at once, or fails while offline is set; Show and Destroy print what they did to that ad unit.
using System;

namespace GoogleMobileAds.Api {

	public class InterstitialAd {
		public static bool offline;	// Set by a test: every load fails
		string adUnitId;
		bool loaded;
		
		public InterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}
		
		public void LoadAd (AdRequest request) {
			loaded = !offline;
		}
		
		public bool IsLoaded () {
			return loaded;
		}
		
		public void Show () {
			Console.WriteLine("[ad] interstitial " + adUnitId + " shown");
		}
		
		public void Destroy () {
			Console.WriteLine("[ad] interstitial " + adUnitId + " destroyed");
		}
	}
	
	public class AdRequest {
		
		public class Builder {
			
			public AdRequest Build () {
				return new AdRequest();
			}
		}
	}
}
