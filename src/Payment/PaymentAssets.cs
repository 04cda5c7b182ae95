/*
 * Declares the in-app store catalogue handed to SoomlaStore: product id constants, the single-use
 * star packs and the non-consumable no-ads and weapon items built from them, and the lists the
 * IStoreAssets methods return. Each item uses its id string both as the item id and as the market
 * product id, so a purchase event can be matched back to one of the constants. GetIds and
 * GetTitleAndDescriptionById are static helpers for code that works with the same ids without
 * going through the store. Currencies, currency packs and categories are returned empty, so only
 * goods and non-consumable items are registered.
 */
using Soomla.Store;

namespace Payment {
	public class PaymentAssets : IStoreAssets {

		/* eternal ids */
		public const string ID_NO_ADS                = "com.garrivo.lostknight.1001_no_ads";

		public const string ID_WEAPON_AX             = "com.garrivo.lostknight.2001_weapon_ax";
		public const string ID_WEAPON_HAMMER         = "com.garrivo.lostknight.2002_weapon_hammer";
		public const string ID_WEAPON_SPEAR          = "com.garrivo.lostknight.2003_weapon_spear";

		/* consumable ids */
		public const string ID_STAR_5                = "com.garrivo.lostknight.3005_5stars";
		public const string ID_STAR_30               = "com.garrivo.lostknight.3030_30stars";

		/// <summary>
		/// The android.test.* ids are Google Play billing test product ids; only ID_TEST_PURCHASED
		/// gets an item below, and none of the three appear in GetIds.
		/// </summary>
		public const string ID_TEST_REFUNDED         = "android.test.refunded";
		public const string ID_TEST_CANCELED         = "android.test.canceled";

		public const string ID_TEST_PURCHASED        = "android.test.purchased";
		/// <summary>
		/// Consumable test item handled like a star pack: PaymentHandler credits it 5 stars per
		/// unit. It is not listed in GetGoods, so this class does not register it as a good.
		/// </summary>
		public static VirtualGood ITEM_TEST_PURCHASED = new SingleUseVG(
			"test 5 stars",
			GrUtil.SelectMessage (new string[] { "test 5 stars.", "test スター 5 個" }),
			"android.test.purchased",
			new PurchaseWithMarket( new MarketItem("android.test.purchased", MarketItem.Consumable.CONSUMABLE, 100.00) )
		);

		/// <summary>
		/// Star packs are SingleUseVG goods bought through the market; the last MarketItem argument
		/// is the price value given to the market item, 100.00 here and 500.00 for the 30-star
		/// pack.
		/// </summary>
		public static VirtualGood ITEM_STAR_5 = new SingleUseVG(
			"5 stars",
			GrUtil.SelectMessage (new string[] { "5 stars.", "スター 5 個" }),
			"com.garrivo.lostknight.3005_5stars",
			new PurchaseWithMarket( new MarketItem("com.garrivo.lostknight.3005_5stars", MarketItem.Consumable.CONSUMABLE, 100.00) )
		);
		public static VirtualGood ITEM_STAR_30 = new SingleUseVG(
			"30 stars",
			GrUtil.SelectMessage (new string[] { "30 stars.", "スター 30 個" }),
			"com.garrivo.lostknight.3030_30stars",
			new PurchaseWithMarket( new MarketItem("com.garrivo.lostknight.3030_30stars", MarketItem.Consumable.CONSUMABLE, 500.00) )
		);

		/// <summary>
		/// Non-consumable items are owned at most once; PaymentBase.NoAds checks ownership of this
		/// one to keep banners and interstitials off.
		/// </summary>
		public static NonConsumableItem ITEM_NO_ADS = new NonConsumableItem (
			GrUtil.SelectMessage (new string[] { "No Ads", "No Ads" }),
			GrUtil.SelectMessage (new string[] { "No display Ads", "広告非表示" }),
			"com.garrivo.lostknight.1001_no_ads",
			new PurchaseWithMarket( new MarketItem("com.garrivo.lostknight.1001_no_ads", MarketItem.Consumable.NONCONSUMABLE, 200.00) )
		);

		/// <summary>
		/// The weapon items differ only in id and text; the name is a plain literal, while the
		/// description is picked by GrUtil.SelectMessage from an English and a Japanese variant.
		/// </summary>
		public static NonConsumableItem ITEM_WAEPON_AX = new NonConsumableItem (
			"AX | weapon",
			GrUtil.SelectMessage (new string[] { "AX is a weapon", "斧 | 武器" }),
			"com.garrivo.lostknight.2001_weapon_ax",
			new PurchaseWithMarket( new MarketItem("com.garrivo.lostknight.2001_weapon_ax", MarketItem.Consumable.NONCONSUMABLE, 200.00) )
		);

		public static NonConsumableItem ITEM_WAEPON_HAMMER = new NonConsumableItem (
			"Hammer | weapon",
			GrUtil.SelectMessage (new string[] { "Hammer is a weapon.", "ハンマー | 武器" }),
			"com.garrivo.lostknight.2002_weapon_hammer",
			new PurchaseWithMarket( new MarketItem("com.garrivo.lostknight.2002_weapon_hammer", MarketItem.Consumable.NONCONSUMABLE, 200.00) )
		);

		public static NonConsumableItem ITEM_WAEPON_SPEAR = new NonConsumableItem (
			"Spear | weapon",
			GrUtil.SelectMessage (new string[] { "Spear is a weapon.", "槍 | 武器" }),
			"com.garrivo.lostknight.2003_weapon_spear",
			new PurchaseWithMarket( new MarketItem("com.garrivo.lostknight.2003_weapon_spear", MarketItem.Consumable.NONCONSUMABLE, 200.00) )
		);


		public int GetVersion() {
			return 0;
		}

		/// <summary>
		/// Maps a product id to a two-element array of name then description, for the ids in GetIds
		/// plus ID_TEST_PURCHASED; any other id, including the refunded and canceled test ids,
		/// yields null, so callers must check for null.
		/// </summary>
		public static string[] GetTitleAndDescriptionById(string item_id) {
			switch (item_id) {
			case ID_STAR_5:
				return new string[] { ITEM_STAR_5.Name, ITEM_STAR_5.Description };
			case ID_STAR_30:
				return new string[] { ITEM_STAR_30.Name, ITEM_STAR_30.Description };

			case ID_NO_ADS:
				return new string[] { ITEM_NO_ADS.Name, ITEM_NO_ADS.Description };

			case ID_WEAPON_AX:
				return new string[] { ITEM_WAEPON_AX.Name, ITEM_WAEPON_AX.Description };
			case ID_WEAPON_HAMMER:
				return new string[] { ITEM_WAEPON_HAMMER.Name, ITEM_WAEPON_HAMMER.Description };
			case ID_WEAPON_SPEAR:
				return new string[] { ITEM_WAEPON_SPEAR.Name, ITEM_WAEPON_SPEAR.Description };
			
			case ID_TEST_PURCHASED:
				return new string[] { ITEM_TEST_PURCHASED.Name, ITEM_TEST_PURCHASED.Description };
			}
			return null;
		}

		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[]{};
		}

		/// <summary>
		/// Only the two star packs are listed as goods; the test item can be looked up by id but is
		/// not in this list.
		/// </summary>
		public VirtualGood[] GetGoods() {
			return new VirtualGood[]{ 
				ITEM_STAR_5,
				ITEM_STAR_30,
			};
		}

		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[]{};
		}

		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[]{};
		}

		/// <summary>
		/// Adding a new non-consumable means adding its id constant, its item, an entry here, a
		/// case in GetTitleAndDescriptionById and an entry in GetIds.
		/// </summary>
		public NonConsumableItem[] GetNonConsumableItems() {
			return new NonConsumableItem[]{ 
				ITEM_NO_ADS,

				ITEM_WAEPON_AX,
				ITEM_WAEPON_HAMMER,
				ITEM_WAEPON_SPEAR,
			};
		}

		/// <summary>
		/// Returns the six product ids, non-consumables first and then star packs, with the test
		/// ids excluded; PaymentBase.CheckVirtualItems walks this list.
		/// </summary>
		public static string[] GetIds() {
			return new string[]{
				ID_NO_ADS,

				ID_WEAPON_AX,
				ID_WEAPON_HAMMER,
				ID_WEAPON_SPEAR,

				ID_STAR_5,
				ID_STAR_30,
			};
		}
	}

}
