/*
 * Handles in-app purchases through Unity IAP. Initialize registers each product ID for the current
 * platform as a consumable and starts UnityPurchasing with this object as listener. OnInitialized
 * stores the controller that every product lookup uses, so price, purchase and consume calls need
 * it first. A purchase runs from InitiatePurchase to ProcessPurchase, which reads the receipt,
 * hands the transaction ID and payload to _purchaseFinish and leaves it Pending until ConsumeItem
 * confirms it. Store failure reasons become UI messages shown in a popup or passed to
 * _purchaseFailed.
 */
using UnityEngine;
using AOT;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	/// <summary>
	/// Unity IAP 핸들러 (Engine 내부 처리용, 유니티 IAP 사용)
	/// </summary>
	public class UnityIAP : IAPBase, IStoreListener
	{
		// IAP 시스템
		private IStoreController _storeController;
		/// <summary>
		/// Set together with the controller in OnInitialized.
		/// </summary>
		private IExtensionProvider _storeExtensionProvider;

		//=========================================================================================
		// Public
		//=========================================================================================
		public UnityIAP() {}

		public override void Initialize()
		{
			ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			// Only the dictionary values are used; each value is a product ID string and the keys
			// are ignored.
			System.Collections.IDictionaryEnumerator pairs = shopIAPProductIDData.GetCurrentPlatformIAPProductIDDictionaryEnumerator();
			string productID = string.Empty;
			while (pairs.MoveNext() == true)
			{
				productID = pairs.Value as string;
				// Consumable lets the same product be bought again once its pending purchase is
				// confirmed.
				configurationBuilder.AddProduct(productID, ProductType.Consumable);
            }

			// The outcome arrives through OnInitialized or OnInitializeFailed.
			UnityPurchasing.Initialize(this, configurationBuilder);
		}


		public override string GetLocalizedPrice(string productID)
		{
			// Looks up by the store-specific ID. A missing or unpurchasable product shows "-"
			// instead of a price.
			Product product = _storeController.products.WithStoreSpecificID(productID);
			if (product == null) return "-";

			if (product.availableToPurchase == false) return "-";

			return product.metadata.localizedPriceString;
		}

		/// <summary>
		/// Shows its own error popup, message 11 for an unknown product and 12 for an unavailable
		/// one, so callers only need the bool.
		/// </summary>
		public override bool IsPurchaseAble(string productID)
		{
			Product product = _storeController.products.WithStoreSpecificID(productID);
			if (product == null)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableContentsClientError.GetMessage(11));
                Debug.LogErrorWithAdditionalData("[UnityIAP] IsPurchaseAble, product is null. productID= ", productID);
                return false;
			}

			if (product.availableToPurchase == false)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableContentsClientError.GetMessage(12));
                Debug.LogErrorWithAdditionalData("[UnityIAP] IsPurchaseAble, product.availableToPurchase is false. productID= ", productID);
                return false;
			}

			return true;
		}

		public override void PurchaseItem(string productID, string orderID)
		{
			Product product = _storeController.products.WithStoreSpecificID(productID);
			if (product == null)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableContentsClientError.GetMessage(11));
                Debug.LogErrorWithAdditionalData("[UnityIAP] PurchaseItem, product is null. productID= ", productID);
                return;
			}

			// The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
			_storeController.InitiatePurchase(product);
		}

		public override void ConsumeItem(string productID, string orderID)
		{
			Product product = _storeController.products.WithStoreSpecificID(productID);
			if (product == null)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableContentsClientError.GetMessage(11));
                Debug.LogErrorWithAdditionalData("[UnityIAP] ConsumeItem, product is null. productID= ", productID);
                return;
			}
			
			// Confirming ends the Pending state that ProcessPurchase returned, which completes the
			// purchase with the store.
			_storeController.ConfirmPendingPurchase(product);
		}


		//=========================================================================================
		// UnityIAP interface(IStoreListener)
		//=========================================================================================
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			_storeController = controller;
			_storeExtensionProvider = extensions;

			// Tells IAPBase that initialization succeeded; _storeController is usable from here
			// on.
			InitializationFinish(isSuccess: true);
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
            Debug.LogErrorWithAdditionalData("[UnityIAP] OnInitializeFailed, Initialize fail reason= ", error);

            string message = string.Empty;
			// Three known reasons map to UI strings 956 to 958; any other reason uses client error
			// 27.
			switch(error)
			{
				case InitializationFailureReason.PurchasingUnavailable:		message = TableUIString.GetUIString(956); /* "결제가 불가능한 상태입니다.\n시스템 설정 확인 후 결제를 시도해 주세요." */ break;
				case InitializationFailureReason.NoProductsAvailable:		message = TableUIString.GetUIString(957); /* "판매 상품이 존재하지 않습니다." */ break;
				case InitializationFailureReason.AppNotKnown:				message = TableUIString.GetUIString(958); /* "알 수 없는 앱 정보입니다." */ break;
				default:													message = TableContentsClientError.GetMessage(27); /* 알 수 없는 오류입니다.\n(ErrorCode : {0}) */ break;
			}

			GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), message);

			// The popup opens first, then IAPBase is told initialization failed.
			InitializationFinish(isSuccess: false);
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
            Debug.LogErrorWithAdditionalData("[UnityIAP] OnPurchaseFailed, Purchase fail reason= ", failureReason);

            string message = string.Empty;
			// Each known reason maps to a UI string from 959 to 966. Any other reason has its name
			// formatted into client error message 16.
			switch(failureReason)
			{
				case PurchaseFailureReason.PurchasingUnavailable:		message = TableUIString.GetUIString(959); /* "결제가 불가능한 상태입니다.\n시스템 설정 확인 후 결제를 시도해 주세요." */ break;
				case PurchaseFailureReason.ExistingPurchasePending:		message = TableUIString.GetUIString(960); /* "이미 진행중인 결제입니다.\n잠시 후 다시 시도해 주세요." */ break;
				case PurchaseFailureReason.ProductUnavailable:			message = TableUIString.GetUIString(961); /* "판매 상품이 존재하지 않습니다." */ break;
				case PurchaseFailureReason.SignatureInvalid:			message = TableUIString.GetUIString(962); /* "결제 영수증이 올바르지 않습니다.\n잠시 후 다시 시도해 주세요." */ break;
				case PurchaseFailureReason.UserCancelled:				message = TableUIString.GetUIString(963); /* "결제가 취소되었습니다." */ break;
				case PurchaseFailureReason.PaymentDeclined:				message = TableUIString.GetUIString(964); /* "결제가 거부되었습니다.\n잠시 후 다시 결제해 주세요." */ break;
				case PurchaseFailureReason.DuplicateTransaction:		message = TableUIString.GetUIString(965); /* "중복 결제입니다.\n결제 내역을 다시 결제한 경우, 결제되신 금액은 환불 처리됩니다." */ break;
				case PurchaseFailureReason.Unknown:						message = TableUIString.GetUIString(966); /* "결제가 실패하였습니다.\n잠시 후 다시 시도해 주세요." */ break;
				default:												message = string.Format(TableContentsClientError.GetMessage(16), failureReason.ToString() ); /* 결제가 실패하였습니다.\nReason Type({0}) */ break;
			} 
			// The failure is reported with the product's store-specific ID and the chosen message.
			_purchaseFailed(product.definition.storeSpecificId, message);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs parameter)
		{
			Product product = parameter.purchasedProduct;
			string productID = product.definition.storeSpecificId;

			Debug.Log("[UnityIAP] ProcessPurchase, productID= " + productID);
			Debug.Log("[UnityIAP] ProcessPurchase, receipt= " + product.receipt);

			// The receipt is read as a flat string-to-string JSON object; the Payload and
			// TransactionID keys are required below.
			Dictionary<string, string> receiptInfo = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, string>>(product.receipt);
			
			if (receiptInfo.ContainsKey("Payload") == false)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableContentsClientError.GetMessage(17));
				Debug.LogErrorWithAdditionalData("[UnityIAP] ProcessPurchase, Receipt[Payload] has not data. userNo= " + GSingleton<StorageUser>.instance.userNo + ", storeSpecificId= ", product.definition.storeSpecificId);
				// Returns Pending without calling _purchaseFinish, so the purchase stays
				// unconfirmed with the store.
				return PurchaseProcessingResult.Pending;
			}
			string payload = receiptInfo["Payload"];

            if (receiptInfo.ContainsKey("TransactionID") == false)
            {
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableContentsClientError.GetMessage(18));
                Debug.LogErrorWithAdditionalData("[UnityIAP] ProcessPurchase, Receipt[TransactionID] has not data. userNo= " + GSingleton<StorageUser>.instance.userNo + ", storeSpecificId= ", product.definition.storeSpecificId);
                return PurchaseProcessingResult.Pending;
            }
            string transactionID = receiptInfo["TransactionID"];

            _purchaseFinish(productID, transactionID, payload);
			// Always Pending: the purchase completes only when ConsumeItem later calls
			// ConfirmPendingPurchase for this product.
			return PurchaseProcessingResult.Pending;
		}
	}
}
