using UnityEngine;
using System.Collections;

using GoogleMobileAds.Api;

public class Ads : MonoBehaviour {

	public static Ads obje = null;

	InterstitialAd reklamObjesi;
	string adFull = "ca-app-pub-0000000000000000/0000000000";

	void Awake()
	{
		// The first instance becomes the shared one and survives scene loads; any later copy
		// destroys itself.
		if (obje == null) {

			obje = this;
			DontDestroyOnLoad (this);

		} else if (this != obje) {

			Destroy (gameObject);
		
		}

	}

	public void show() {
	
		// The last ad and its wait, which may never end if its load failed, are released before a
		// new one is requested.
		StopCoroutine("ReklamiGoster");
		if (this.reklamObjesi != null) {
			this.reklamObjesi.Destroy ();
		}

		this.reklamObjesi = new InterstitialAd (adFull);

		AdRequest istek = new AdRequest.Builder ().Build();

		this.reklamObjesi.LoadAd(istek);
		StartCoroutine("ReklamiGoster");
	
	}

	IEnumerator ReklamiGoster() {
	
		// Checks once per frame until the ad has loaded.
		while (!this.reklamObjesi.IsLoaded())
		{
			yield return null;
		}

		this.reklamObjesi.Show ();

	}


}
