// Ads stand-in (GoogleMobileAds.Api): a banner that shows nothing and logs when shown or hidden.
using UnityEngine;

namespace GoogleMobileAds.Api {
	public enum AdPosition {
		Top,
		Bottom
	}

	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
	}

	public class BannerView {
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
		}

		public void LoadAd(AdRequest request) {
		}

		public void Show() {
			Debug.Log("Ads: banner shown");
		}

		public void Hide() {
			Debug.Log("Ads: banner hidden");
		}
	}
}
