// Ads stand-in (GoogleMobileAds.Api): an ad request and its builder; nothing is asked of a network.
namespace GoogleMobileAds.Api {
	public class AdRequest {
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder {
			public Builder AddTestDevice(string deviceId) {
				return this;
			}

			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}
}
