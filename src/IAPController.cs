/*
 * Turns store purchases from Google Play billing and Amazon into in-game rewards: cash bundles add
 * to the player's money, and one product switches the app to its full version. Start subscribes
 * the handlers to both stores' events, and each successful grant goes through purchaseSuccessful,
 * which matches the product identifier against the bundle keys. Restore results reach listeners
 * through the static restoration events, and each granted product raises purchaseItemDoneEvent.
 * Awake publishes the component as the static INSTANCE.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class IAPController : MonoBehaviour {

	public static IAPController INSTANCE;

	/// <summary>
	/// Raised with no arguments when an inventory query or an Amazon purchase update succeeds or
	/// fails; listeners decide what to show.
	/// </summary>
	public static event System.Action restorationDoneEvent;
	public static event System.Action restorationFaildEvent;
	public static event System.Action<string> purchaseItemDoneEvent;

	void Awake(){
		INSTANCE = this;
	}

	/// <summary>
	/// Cash granted per bundle, paired with KEYS.BUNDLE1 through KEYS.BUNDLE8 in
	/// purchaseSuccessful.
	/// </summary>
	private static int BUNDLE1_CASH = 20000;
	private static int BUNDLE2_CASH = 45000;
	private static int BUNDLE3_CASH = 70000;
	private static int BUNDLE4_CASH = 95000;
	private static int BUNDLE5_CASH = 125000;
	private static int BUNDLE6_CASH = 275000;
	private static int BUNDLE7_CASH = 750000;
	private static int BUNDLE8_CASH = 9000000;
	
	void Start () {
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;

		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		
		AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
		AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
	}

	/// <summary>
	/// The N0 format adds group separators and drops decimals, so 20000 shows as $20,000 with the
	/// current culture's separator.
	/// </summary>
	private void ShowPurchasedPopup(int amount){
		UISoundController.GetInstance().PlaySoundById (UISound.POPUP_APPEAR);

		string amountFormatted = "$" + amount.ToString("N0");
		PopUpController.INSTANCE.ShowInfoPopup (Language.Get("text_purchased"), string.Format(Language.Get("text_amount_added"), amountFormatted), null, null, false);
	}

	/// <summary>
	/// Identifiers match case-insensitively. On a match the cash is added, the popup appears only
	/// when PluginsController.Activepopup is set, and listeners receive the product identifier.
	/// </summary>
	private bool TryAddCash(string productIdentifier, string bundleName, int bundleCash){
		if (productIdentifier.ToLower() == bundleName.ToLower ()) {
			GameManager.Instance.Player.Money += bundleCash;
			if(PluginsController.Activepopup == true){
				ShowPurchasedPopup(bundleCash);
			}
			if(purchaseItemDoneEvent != null){
				purchaseItemDoneEvent(productIdentifier);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Marks the app as full in both GAME_SETTINGS and CONST, then saves PlayerPrefsExt so that
	/// GameManager.Initialize picks up the full type on later launches, and hides ads.
	/// </summary>
	private bool TryUpgrade(string productIdentifier, string bundleName){
		if (productIdentifier.ToLower () == bundleName.ToLower ()) {
			GAME_SETTINGS.AppType = eAppType.full;

			CONST.APP_TYPE = eAppType.full;

			PlayerPrefsExt.Save ();

			RRAndroidAdController.Instance.HideAd();

			if (PluginsController.Activepopup == true) {
				PopUpController.INSTANCE.ShowUpgradePopup ();
			}
			if(purchaseItemDoneEvent != null){
				purchaseItemDoneEvent(productIdentifier);
			}
			return true;
		}
		return false;
	} 

	/// <summary>
	/// Checks the bundles in order and stops at the first match; an identifier that matches no key
	/// grants nothing. Both stores and the restore paths end up here.
	/// </summary>
	public void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
	{
		Debug.Log("purchased product: " + productIdentifier);
		if(TryAddCash (productIdentifier, KEYS.BUNDLE1, BUNDLE1_CASH)){
			return;
		}
		if(TryAddCash (productIdentifier, KEYS.BUNDLE2, BUNDLE2_CASH)){
			return;
		}
		if(TryAddCash (productIdentifier, KEYS.BUNDLE3, BUNDLE3_CASH)){
			return;
		}
		if(TryAddCash (productIdentifier, KEYS.BUNDLE4, BUNDLE4_CASH)){
			return;
		}
		if(TryAddCash (productIdentifier, KEYS.BUNDLE5, BUNDLE5_CASH)){
			return;
		}
		if(TryAddCash (productIdentifier, KEYS.BUNDLE6, BUNDLE6_CASH)){
			return;
		}
		if(TryAddCash (productIdentifier, KEYS.BUNDLE7, BUNDLE7_CASH)){
			return;
		}
		if(TryAddCash (productIdentifier, KEYS.BUNDLE8, BUNDLE8_CASH)){
			return;
		}
		if(TryUpgrade (productIdentifier, KEYS.BUNDLE9)){
			return;
		}
	}
	
	void restoreTransactionsFinished()
	{
		Debug.Log("restoreTransactionsFinished");
	}
	
	/// <summary>
	/// BUNDLE8 and BUNDLE9 are kept as non-consumables: a flag is stored under the product id and
	/// the reward is granted at once. Any other product is consumed first, and its reward comes
	/// only when consumePurchaseSucceededEvent fires, so a failed consume grants nothing.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log("purchaseSucceededEvent: " + purchase.productId + ", payload: " + purchase.developerPayload );
		if(purchase.productId == KEYS.BUNDLE8 || purchase.productId == KEYS.BUNDLE9){
			Debug.Log ("Non-consumable Item: " + purchase.productId);
			PlayerPrefsExt.SetInt(purchase.productId, 1);
			purchaseSuccessful(purchase.productId, purchase.purchaseToken, 1);
		}
		else {
			Debug.Log ("Consumable Item: " + purchase.productId);
			GoogleIAB.consumeProduct(purchase.productId);
		}
	}
		
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log("transactionRestoreFailedEvent: " + error );
	}
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase.productId );
		purchaseSuccessful (purchase.productId, purchase.purchaseToken, 1);
	}

	/// <summary>
	/// Restore path for Google. When IAB_RESTORE_ENABLE is set, owned non-consumables are granted
	/// again through purchaseSuccessful, and leftover consumables are consumed, which grants them
	/// via consumePurchaseSucceededEvent. restorationDoneEvent fires whether or not restoring is
	/// enabled.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( "queryInventorySucceededEvent" );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );

		if (CONST.IAB_RESTORE_ENABLE) {
			foreach(GooglePurchase purchase in purchases)
			{
				if(purchase.productId == KEYS.BUNDLE8 || purchase.productId == KEYS.BUNDLE9){
					Debug.Log("Restoring: " + purchase.productId);
					PlayerPrefsExt.SetInt(purchase.productId, 1);
					purchaseSuccessful(purchase.productId, purchase.purchaseToken, 1);
				}else {
					Debug.Log("Consuming: " + purchase.productId);
					GoogleIAB.consumeProduct(purchase.productId);
				}
			}
		}
		
		if(restorationDoneEvent != null){
			restorationDoneEvent ();
		}
	}

	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
				
		if(restorationFaildEvent != null){
			restorationFaildEvent ();
		}
	}

	/// <summary>
	/// Amazon grants directly on success, with no consume step.
	/// </summary>
	void purchaseSuccessfulEvent( AmazonReceipt receipt )
	{
		Debug.Log("purchaseSuccessfulEvent: " + receipt);
		purchaseSuccessful (receipt.sku, receipt.token, 1);
	}
	
	/// <summary>
	/// Start wires this handler to both Google and Amazon failures. When the reason contains the
	/// response: 7: marker, a purchase restore is requested through PluginsController.
	/// </summary>
	void purchaseFailedEvent( string reason )
	{
		Debug.Log("purchaseFailedEvent: " + reason);

		if(reason.Contains("response: 7:")){
			PluginsController.INSTANCE.RestoreIAP();
		}
	}

	void purchaseUpdatesRequestFailedEvent()
	{
		Debug.Log("purchaseUpdatesRequestFailedEvent");
				
		if(restorationFaildEvent != null){
			restorationFaildEvent ();
		}
	}

	/// <summary>
	/// Receipts are only logged here. The restored flag is set and listeners are told restoration
	/// is done, however many receipts or revoked skus arrived.
	/// </summary>
	void purchaseUpdatesRequestSuccessfulEvent( List<string> revokedSkus, List<AmazonReceipt> receipts )
	{
		Debug.Log("purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count);
		
		foreach(AmazonReceipt receipt in receipts)
			Debug.Log(receipt);
		
		PlayerPrefsExt.SetInt (CONST.KEY_IAP_RESTORED, 1);
		
		if (restorationDoneEvent != null) {
			restorationDoneEvent ();
		}
	}
}
