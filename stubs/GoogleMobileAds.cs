// A plain stand-in of the Google Mobile Ads SDK, not the SDK: no network and no ad service. A load
// succeeds at once, and Show prints that the interstitial of that ad unit was shown.
using System;

namespace GoogleMobileAds.Api {

	public class InterstitialAd {
		string adUnitId;
		bool loaded;
		
		public InterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}
		
		public void LoadAd (AdRequest request) {
			loaded = true;
		}
		
		public bool IsLoaded () {
			return loaded;
		}
		
		public void Show () {
			Console.WriteLine("[ad] interstitial " + adUnitId + " shown");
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
