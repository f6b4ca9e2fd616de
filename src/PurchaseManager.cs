/*
 * Wraps Unity IAP. Start registers three consumable products and begins initialization, and the
 * store then calls OnInitialized to fill the two static references. Every other method checks
 * those references first. BuyProductID starts a purchase, ProcessPurchase credits it, and
 * getLocalizedPrice supplies price labels, returning empty until initialization is done. Because
 * the references are static, a later instance finds them set and skips initializing again.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	public static string ANDROID_VAULT_OF_COINS = "android.vault.coins";
	public static string ANDROID_PILE_OF_COINS = "android.pile.coins";
	public static string ANDROID_BARREL_OF_COINS = "android.barrel.coins";
	/// <summary>
	/// Not registered in InitializePurchasing, so getLocalizedPrice returns empty for it.
	/// </summary>
	public static string ANDROID_PACK_OF_CONTINUES = "android.pack.of.continues";

	void Start()
	{
		InitializePurchasing();
	}

	public void InitializePurchasing()
	{
		if (m_StoreController != null && m_StoreExtensionProvider != null) {
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		builder.AddProduct(ANDROID_VAULT_OF_COINS, ProductType.Consumable);
		builder.AddProduct(ANDROID_PILE_OF_COINS, ProductType.Consumable);
		builder.AddProduct(ANDROID_BARREL_OF_COINS, ProductType.Consumable);
		
		// Initialization is asynchronous: until OnInitialized runs, IsInitialized is false, so
		// buying only logs and price lookups return empty.
		UnityPurchasing.Initialize(this, builder);
	}

	void Update()
	{
	}

	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized()) {
			Product product = m_StoreController.products.WithID(productId);

			if (product != null && product.availableToPurchase) {
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// The outcome arrives later in ProcessPurchase or OnPurchaseFailed.
				m_StoreController.InitiatePurchase(product);
			} else {
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		} else {
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}


	public void RestorePurchases()
	{
		if (!IsInitialized()) {
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// Restoring is attempted only on Apple platforms; elsewhere it only logs.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log("RestorePurchases started ...");
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

			apple.RestoreTransactions((result) => {
				Debug.Log("RestorePurchases continuing: " + result
					+ ". If no further messages, no purchases available to restore.");
			});
		} else {
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{	
        // Only the pile-of-coins id adds coins, 1,000,000 of them. Every purchase, this one or
        // another, is answered Complete, which tells the store it was consumed.
        if (string.Equals(args.purchasedProduct.definition.id, ANDROID_PILE_OF_COINS, System.StringComparison.Ordinal)) {
            GameEngine.engine.Data.coinCount += 1000000;
        }

		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
			product.definition.storeSpecificId, failureReason));
	}

	public string getLocalizedPrice(string item){
		if (!IsInitialized()) {
			return string.Empty;
		}
		// Linear scan by product id; an unknown id gives an empty string, the same as before
		// initialization.
		foreach (Product product in m_StoreController.products.all) {
			if(product.definition.id == item){
				return product.metadata.localizedPriceString;
			}
		}
		return string.Empty;
	}

}
