// Billing stand-in (Soomla.Store): how an item is bought (only through the market here) and the
// market's product for it.
namespace Soomla.Store {
	public abstract class PurchaseType {
	}

	public class PurchaseWithMarket : PurchaseType {
		public MarketItem MarketItem;

		public PurchaseWithMarket(MarketItem marketItem) {
			MarketItem = marketItem;
		}
	}

	public class MarketItem {
		public enum Consumable {
			NONCONSUMABLE,
			CONSUMABLE,
			SUBSCRIPTION
		}

		public string ProductId;
		public Consumable consumable;
		public double Price;

		public MarketItem(string productId, Consumable consumable, double price) {
			ProductId = productId;
			this.consumable = consumable;
			Price = price;
		}
	}
}
