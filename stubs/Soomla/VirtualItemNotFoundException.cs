// Billing stand-in (Soomla.Store): thrown when an item or product id is not in the catalogue.
using System;

namespace Soomla.Store {
	public class VirtualItemNotFoundException : Exception {
		public VirtualItemNotFoundException(string lookupBy, string lookupVal) : base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal) {
		}
	}
}
