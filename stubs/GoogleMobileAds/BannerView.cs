// Ads stand-in (GoogleMobileAds.Api): a banner that shows nothing and logs when shown or hidden.
using UnityEngine;

namespace GoogleMobileAds.Api {
	public enum AdPosition {
		Top,
		Bottom
	}

	public class AdSize {
		public static readonly AdSize Banner = new AdSize(320, 50);

		public int Width;
		public int Height;

		public AdSize(int width, int height) {
			Width = width;
			Height = height;
		}
	}

	public class BannerView {
		private string adUnitId;
		private AdSize adSize;
		private AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
			this.adSize = adSize;
			this.position = position;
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
