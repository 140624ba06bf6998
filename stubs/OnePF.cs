// Stand-in for the OpenIAB billing plug-in (namespace OnePF): there is no store here. Billing is
// supported, and a purchase fails as not paid unless a test's own call put its SKU in OpenIAB.paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnePF {

	public static class OpenIAB_Android {

		public const string STORE_GOOGLE = "com.google.play";
	}

	public enum OptionsVerifyMode { VERIFY_EVERYTHING }

	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public class Options {

		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys;
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public SearchStrategy storeSearchStrategy;
	}

	public class Purchase {

		public string Sku;

		public override string ToString () {
			return "SKU:" + Sku;
		}
	}

	public class Inventory {

		readonly Dictionary<string, Purchase> purchases;

		internal Inventory (IEnumerable<string> skus) {
			purchases = skus.ToDictionary(sku => sku, sku => new Purchase { Sku = sku });
		}

		public Purchase GetPurchase (string sku) {
			purchases.TryGetValue(sku, out Purchase purchase);
			return purchase;
		}

		public override string ToString () {
			return "owned: " + string.Join(", ", purchases.Keys);
		}
	}

	/// <summary>
	/// The store's answers; each is raised at once, inside the OpenIAB call that asks for it.
	/// </summary>
	public static class OpenIABEventManager {

		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<Purchase> purchaseSucceededEvent;
		public static Action<int, string> purchaseFailedEvent;
		public static Action<Purchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class OpenIAB {

		/// <summary>
		/// SKUs whose payment went through: only a test's own call adds to it.
		/// </summary>
		public static readonly HashSet<string> paid = new HashSet<string>();
		public static readonly HashSet<string> owned = new HashSet<string>();

		// One store here, so each SKU stands for itself.
		public static void mapSku (string sku, string storeName, string storeSku) {
		}

		public static void init (Options options) {
			OpenIABEventManager.billingSupportedEvent?.Invoke();
		}

		/// <summary>
		/// Answers with everything owned, whatever SKUs are named.
		/// </summary>
		public static void queryInventory (string[] skus) {
			OpenIABEventManager.queryInventorySucceededEvent?.Invoke(new Inventory(owned));
		}

		public static void purchaseProduct (string sku) {
			if (!paid.Contains(sku)) {
				OpenIABEventManager.purchaseFailedEvent?.Invoke(1, "not paid: " + sku);
				return;
			}
			owned.Add(sku);
			OpenIABEventManager.purchaseSucceededEvent?.Invoke(new Purchase { Sku = sku });
		}

		public static void consumeProduct (Purchase purchase) {
			if (owned.Remove(purchase.Sku)) {
				OpenIABEventManager.consumePurchaseSucceededEvent?.Invoke(purchase);
			} else {
				OpenIABEventManager.consumePurchaseFailedEvent?.Invoke("not owned: " + purchase.Sku);
			}
		}
	}
}
