/*
 * Connects the game to Unity IAP: Start registers three non-consumable expansion products and
 * begins asynchronous initialization, and the store then calls back through the IStoreListener
 * methods. OnInitialized stores the controller and extension provider, which later lookups,
 * purchases and restores use, then tells the three expansion panels. Purchases start in
 * BuyProductID and finish in ProcessPurchase or OnPurchaseFailed, which route the result to a
 * panel by product id and report errors in a shared notification dialog. Static helpers map
 * between villain ids and product id strings for other classes.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;

public class Purchaser : MonoBehaviour, IStoreListener
{
		/// <summary>
		/// Within this class expansion1 appears only in the villain mappings, while the other three
		/// are registered with the store. TrophyCase also reads all four as PlayerPrefs keys and
		/// compares their values with 1.
		/// </summary>
		public static string expansion1 = "hostageNegotiator_expansion1_1";
		public static string expansion2 = "hostagenegotiator_expansion2_4";
		public static string expansion3 = "hostagenegotiator_expansion3_1";
		public static string expansion4 = "hostagenegotiator_expansion4_1";

		/// <summary>
		/// Both stay null until OnInitialized runs, and IsInitialized requires both.
		/// </summary>
		private IStoreController m_StoreController;
		private IExtensionProvider m_StoreExtensionProvider;

		public GameObject expansion2PurchasePanel;
		public GameObject expansion3PurchasePanel;
		public GameObject expansion4PurchasePanel;

		public GameObject errorDialog;

		static Action<bool> no;

		void Start ()
		{
				Debug.Log ("Purchaser.Start() - calling InitializePurchasing()");
				InitializePurchasing ();
		}

		/// <summary>
		/// Returns early once initialized, so repeated calls do not register again. The result
		/// arrives later through OnInitialized or OnInitializeFailed, and IsInitialized stays false
		/// until then.
		/// </summary>
		public void InitializePurchasing ()
		{
				if (IsInitialized ()) {
						return;
				}
				var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
				builder.AddProduct (expansion2, ProductType.NonConsumable);
				builder.AddProduct (expansion3, ProductType.NonConsumable);
				builder.AddProduct (expansion4, ProductType.NonConsumable);
				Debug.Log ("Purchaser.InitializePurchasing() - calling UnityPurchasing.Initialize()");
				UnityPurchasing.Initialize (this, builder);
		}

		public bool IsInitialized ()
		{
				return m_StoreController != null && m_StoreExtensionProvider != null;
		}

		/// <summary>
		/// Reads the controller directly, so it needs initialization to have completed. An unknown
		/// id, or a description equal to the literal "Fake description", gives an empty string.
		/// Otherwise the price and ISO code are joined with a space, e.g. "0,99 €" and "EUR" give
		/// "0,99 € EUR".
		/// </summary>
		public string GetLocalizedPriceString (string productId)
		{
				string priceString = string.Empty;
				Product product = m_StoreController.products.WithID (productId);
				if (product != null) {
						if (product.metadata.localizedDescription != "Fake description") {
								priceString = product.metadata.localizedPriceString + " " + product.metadata.isoCurrencyCode;
						}
				}
				return priceString;
		}

		/// <summary>
		/// The given dialog must carry an ExpansionPurchasePanel, because every failure path calls
		/// it after showing the error dialog. A successful start only begins the purchase; the
		/// outcome comes later through ProcessPurchase or OnPurchaseFailed.
		/// </summary>
		public void BuyProductID (string productId, GameObject expansionPurchaseDialog)
		{
				Debug.Log ("BuyProductID() - Attempting to purchase product: " + productId);
				if (IsInitialized ()) {
						Debug.Log ("BuyProductID() - Recognized - Product Count = " + m_StoreController.products.all.Length);
						// Logs every registered product with its store id and availability, to
						// help when a lookup by id fails.
						for (int i = 0; i < m_StoreController.products.all.Length; i++) {
								Debug.Log ("BuyProductID() - product[" + i + "].id = " + m_StoreController.products.all [i].definition.id);
								Debug.Log ("BuyProductID() - product[" + i + "].storeSpecificId = " + m_StoreController.products.all [i].definition.storeSpecificId);
								Debug.Log ("BuyProductID() - product[" + i + "].availableToPurchase = " + m_StoreController.products.all [i].availableToPurchase);
						}
						Product product = m_StoreController.products.WithID (productId);
						if (product != null) {
								Debug.Log ("BuyProductID() - Product found");
								Debug.Log ("BuyProductID() - Product.toString() = " + product.ToString ());
						}
						// Unknown ids and products the store marks unavailable both take the
						// ProductUnavailable path.
						if (product != null && product.availableToPurchase) {
								Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
								m_StoreController.InitiatePurchase (product);
						} else {
								Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

								errorDialog.GetComponentInChildren<Text> ().text = "Unable to complete purchase product " + productId + ".\n" + PurchaseFailureReason.ProductUnavailable.ToString ();
								errorDialog.GetComponent<NotifyDialog> ().ShowDialog ();

								expansionPurchaseDialog.GetComponent<ExpansionPurchasePanel> ().OnFailedPurchase (productId, PurchaseFailureReason.ProductUnavailable);
						}
				} else {
						Debug.Log ("BuyProductID FAIL. Not initialized.");

						errorDialog.GetComponentInChildren<Text> ().text = "Unable to complete purchase for product " + productId + ".\n" + "Not initialized.";
						errorDialog.GetComponent<NotifyDialog> ().ShowDialog ();

						// When initialization is missing, the panel receives an initialization
						// failure with PurchasingUnavailable rather than a purchase failure.
						expansionPurchaseDialog.GetComponent<ExpansionPurchasePanel> ().OnFailedInitialization (InitializationFailureReason.PurchasingUnavailable);
				}
		}

		/// <summary>
		/// Restoring runs only on iPhone and macOS players, through the Apple extension; other
		/// platforms only log. Restored transactions come back through ProcessPurchase like new
		/// purchases.
		/// </summary>
		public void RestorePurchases ()
		{
				if (!IsInitialized ()) {
						Debug.Log ("RestorePurchases FAIL. Not initialized.");
						return;
				}

				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
						Debug.Log ("RestorePurchases started ...");

						var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();

						// The callback's bool only reports whether the restore ran, so the log
						// treats silence afterwards as nothing to restore.
						apple.RestoreTransactions ((result) => {
								Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
						});
				} else {
						Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
				}
		}

		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
				Debug.Log ("OnInitialized: PASS");

				// Setting both references is what makes IsInitialized true. The panels are
				// notified afterwards, so any call they make back into this class finds the
				// controller set.
				m_StoreController = controller;
				m_StoreExtensionProvider = extensions;

				expansion2PurchasePanel.GetComponent<ExpansionPurchasePanel> ().OnInitialized ();
				expansion3PurchasePanel.GetComponent<ExpansionPurchasePanel> ().OnInitialized ();
				expansion4PurchasePanel.GetComponent<ExpansionPurchasePanel> ().OnInitialized ();
		}

		/// <summary>
		/// Only the error is shown, and the references stay null. Later buys therefore report "Not
		/// initialized", and restores log a failure.
		/// </summary>
		public void OnInitializeFailed (InitializationFailureReason error)
		{
				Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
				errorDialog.GetComponentInChildren<Text> ().text = "Unable to initialize IAP purchases.\nError: " + error;
				errorDialog.GetComponent<NotifyDialog> ().ShowDialog ();
		}

		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
		{
				Debug.Log (string.Format ("Entering ProcessPurchase(). Product: '{0}'", args.purchasedProduct.definition.id));

				// The three recognized ids each map to a panel field, and that panel is notified
				// only when the lookup returns non-null.
				GameObject villainPanel = GetVillainPanelForProduct (args.purchasedProduct.definition.id);

				if (string.Equals (args.purchasedProduct.definition.id, expansion2, StringComparison.Ordinal) ||
						string.Equals (args.purchasedProduct.definition.id, expansion3, StringComparison.Ordinal) ||
						string.Equals (args.purchasedProduct.definition.id, expansion4, StringComparison.Ordinal)) {
						Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

						if (villainPanel != null) {
								villainPanel.GetComponent<ExpansionPurchasePanel> ().OnSuccessfulPurchase (args.purchasedProduct.definition.id);
						}
				} else {
						Debug.Log (string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
						// Debug.Break pauses play in the Editor before the error dialog is shown.
						Debug.Break ();
						errorDialog.GetComponentInChildren<Text> ().text = "Unable to complete purchase.\nUnrecognized product: " + args.purchasedProduct.definition.id;
						errorDialog.GetComponent<NotifyDialog> ().ShowDialog ();
				}

				// Complete is returned for recognized and unrecognized products alike. This tells
				// the store that the transaction needs no further processing.
				return PurchaseProcessingResult.Complete;
		}

		/// <summary>
		/// Unlike ProcessPurchase, this uses the store-specific id for both the message and the
		/// panel lookup. A panel is found only when that id equals one of the expansion strings.
		/// </summary>
		public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
		{
				Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

				errorDialog.GetComponentInChildren<Text> ().text = "Unable to complete purchase for product" + product.definition.storeSpecificId + ".\n" + failureReason.ToString ();
				errorDialog.GetComponent<NotifyDialog> ().ShowDialog ();

				GameObject villainPanel = GetVillainPanelForProduct (product.definition.storeSpecificId);
				if (villainPanel != null) {
						villainPanel.GetComponent<ExpansionPurchasePanel> ().OnFailedPurchase (product.definition.storeSpecificId, failureReason);
				}
		}

		/// <summary>
		/// Villains without an expansion get an empty string; e.g. Jackson gives expansion3 and
		/// Connor gives expansion1.
		/// </summary>
		public static string GetProductForVillain (GameSettings.VillainIds villainId)
		{
				string productName = string.Empty;

				if (villainId == GameSettings.VillainIds.Connor) {
						productName = expansion1;
				} else if (villainId == GameSettings.VillainIds.Rolph) {
						productName = expansion2;
				} else if (villainId == GameSettings.VillainIds.Jackson) {
						productName = expansion3;
				} else if (villainId == GameSettings.VillainIds.Gonzalo) {
						productName = expansion4;
				}

				return productName;
		}

		/// <summary>
		/// Inverse of GetProductForVillain for the four expansion ids. Any other string falls back
		/// to SecondInCommand.
		/// </summary>
		public static GameSettings.VillainIds GetVillainForProduct (string product)
		{
				GameSettings.VillainIds villainId = GameSettings.VillainIds.SecondInCommand;

				if (product == expansion1) {
						villainId = GameSettings.VillainIds.Connor;
				} else if (product == expansion2) {
						villainId = GameSettings.VillainIds.Rolph;
				} else if (product == expansion3) {
						villainId = GameSettings.VillainIds.Jackson;
				} else if (product == expansion4) {
						villainId = GameSettings.VillainIds.Gonzalo;
				}

				return villainId;
		}

		/// <summary>
		/// Returns null for expansion1 and for unknown ids, and both callers check for null before
		/// notifying.
		/// </summary>
		GameObject GetVillainPanelForProduct (string product)
		{
				GameObject panel = null;
				if (product == expansion2) {
						panel = expansion2PurchasePanel;
				} else if (product == expansion3) {
						panel = expansion3PurchasePanel;
				} else if (product == expansion4) {
						panel = expansion4PurchasePanel;
				}

				return panel;
		}
}
