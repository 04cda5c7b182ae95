// Ads stand-in (GoogleMobileAds.Api): an ad request and its builder; the test devices are only kept.
using System.Collections.Generic;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public const string TestDeviceSimulator = "SIMULATOR";

		public List<string> TestDevices;

		private AdRequest(List<string> testDevices) {
			TestDevices = testDevices;
		}

		public class Builder {
			private List<string> testDevices = new List<string>();

			public Builder AddTestDevice(string deviceId) {
				testDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build() {
				return new AdRequest(new List<string>(testDevices));
			}
		}
	}
}
