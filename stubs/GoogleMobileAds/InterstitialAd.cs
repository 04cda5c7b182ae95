// Ads stand-in (GoogleMobileAds.Api): an interstitial that shows nothing. Loading always succeeds,
// and the player closes it as soon as it is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class InterstitialAd {
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
#pragma warning disable 0067
		// Never raised: loading does not fail here and the player never leaves the game.
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdLeftApplication;
#pragma warning restore 0067

		private bool loaded;
		private bool destroyed;

		public InterstitialAd(string adUnitId) {
		}

		public void LoadAd(AdRequest request) {
			if (destroyed) {
				return;
			}
			loaded = true;
			Raise(AdLoaded);
		}

		public bool IsLoaded() {
			return loaded;
		}

		/// <summary>
		/// Raises AdOpened, AdClosing and AdClosed at once. Once shown it must be loaded again.
		/// </summary>
		public void Show() {
			if (!loaded || destroyed) {
				return;
			}
			loaded = false;
			Debug.Log("Ads: interstitial shown");
			Raise(AdOpened);
			Raise(AdClosing);
			Raise(AdClosed);
		}

		public void Destroy() {
			destroyed = true;
			loaded = false;
		}

		private void Raise(EventHandler<EventArgs> handler) {
			if (handler != null) {
				handler(this, EventArgs.Empty);
			}
		}
	}
}
