/*
 * Runs an in-app purchase from a shop table number to granted items. Initialize picks a store
 * module by configuration and platform. BuyProduct gets a token from the game server, and the
 * billing server turns that token into an order ID. The module then runs the store purchase, the
 * billing server verifies the result, and the item is consumed and delivered by the game server.
 * Each step is an HTTP callback that carries the product ID in its params array.
 * _purchaseItemOrderIDDictionary links in-flight products to order IDs. A loading blocker keyed by
 * BUY_BLOCKER covers the purchase.
 */
using System;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
	public class IAPManager : MonoSingleton<IAPManager>
	{
		#region Definitions *------------------------------------------------------------------------------

		/// <summary>
		/// These are the callback shapes shared with IAPBase subclasses; the manager passes its own
		/// private handlers of these types through SetBaseData.
		/// </summary>
		public delegate void InitializationgFinish(bool isInitialized);
		public delegate void PurchaseFailed(string productID, string errorMessage);
		public delegate void PurchaseFinish(string productID, string transactionID, string payloadData);

		#endregion Definitions ------------------------------------------------------------------------------/

		#region Constants *--------------------------------------------------------------------------------

		/// <summary>
		/// Shown in place of a price by GetProductLocalizedPrice when no module is ready.
		/// </summary>
		private const string NONE_STRING = "-";
		/// <summary>
		/// Seconds Initialize waits before InitializeWaitingTimeOver reports failure if the module
		/// has not answered.
		/// </summary>
		private const float IAP_WAITING_TIME = 30f;
		/// <summary>
		/// Owner ID for the loading event blocker; the same value is passed when raising and
		/// lowering it so the calls pair up.
		/// </summary>
		private const int BUY_BLOCKER = 4949;
		#endregion Constants ------------------------------------------------------------------------------/

		#region Field *------------------------------------------------------------------------------/

		private IAPBase _currentIAPModule;
		private TableCustomDataManager.ShopIAPProductIDData _shopIAPProductIDData;
		/// <summary>
		/// Sent as an int in every billing server request; it keeps its default when the UnityIAP
		/// module runs on a platform other than Android or iPhone.
		/// </summary>
		private MarketType _currentMarketType;
		/// <summary>
		/// Cleared after OnInitializationFinish or InitializeWaitingTimeOver invokes it, so a
		/// result arriving after the timeout does not reach the caller a second time.
		/// </summary>
		private System.Action<bool> _initializationFinishAction;
		/// <summary>
		/// Called with the shop table number when the game server reports the item as disabled.
		/// </summary>
		private System.Action<int> _shopDisableItemAction;
		/// <summary>
		/// One-shot handler for presenting granted items; when it is absent, delivery refreshes the
		/// fixed UI instead.
		/// </summary>
		private System.Action<int, List<ProductData>, List<ProductData>> _shopGetItemPackDirectionAction;

		private bool _isInitialize;
		#endregion Field------------------------------------------------------------------------------/

		#region Properties *-------------------------------------------------------------------------------

		public bool isInitialize
		{
			get{ return this._isInitialize; }
		}

		#endregion Properties ------------------------------------------------------------------------------/

		#region Methods *------------------------------------------------------------------------------
		/// <summary>
		/// Maps product ID to billing order ID for purchases in progress. An entry is added once
		/// the billing server issues an order ID, and removed on module failure or in the delivery
		/// callback. With no entry when the store reports completion, the flow takes the order
		/// restore path.
		/// </summary>
		private Dictionary<string, string> _purchaseItemOrderIDDictionary = new Dictionary<string, string>();

		public void SetInitializationFinishAction(System.Action<bool> initializeFinishAction)
		{
			this._initializationFinishAction = initializeFinishAction;
		}

		public void SetShopDisableItemAction(System.Action<int> shopDisableItemAction)
		{
			this._shopDisableItemAction = shopDisableItemAction;
		}

		public void SetShopGetItemPackDirectionAction(System.Action<int, List<ProductData>, List<ProductData>> shopGetItemPackDirectionAction)
		{
			this._shopGetItemPackDirectionAction = shopGetItemPackDirectionAction;
		}
		/// <summary>
		/// Clearing the flag lets the next Initialize run again instead of returning early; an
		/// existing module component is kept and reused.
		/// </summary>
		public void ReadyForInitialize()
		{
			this._isInitialize = false;
		}
		public void Initialize()
		{
			if(this._isInitialize)
			{
				return;
			}

            // The product ID table is reloaded on every initialization and handed to the module
            // through SetBaseData below.
            this._shopIAPProductIDData = FENNODEX.TableCustomDataManager.GetTableCustomData<FENNODEX.TableCustomDataManager.ShopIAPProductIDData>(FENNODEX.TableCustomDataManager.TableCustomDataType.kShopIAPProductIDData);

			// The module component is added only once; later initializations skip straight to
			// SetBaseData and Initialize on the existing one.
			if(this._currentIAPModule == null)
			{
				var currentIAPModuleType = GSingleton<PJConfigHandler>.instance.GetCurrentIAPModule();

				
				switch(currentIAPModuleType)
				{
				case PJConfigHandler.IAPModule.UnityIAP:
					this._currentIAPModule = gameObject.AddComponent<UnityIAP>();
					switch(UnityEngine.Application.platform)
					{
					case UnityEngine.RuntimePlatform.Android:
						this._currentMarketType = MarketType.PlayStore;
						break;

					case UnityEngine.RuntimePlatform.IPhonePlayer:
						this._currentMarketType = MarketType.Apple;
						break;
					}
					break;

				case PJConfigHandler.IAPModule.OneStoreIAP:
					this._currentIAPModule = gameObject.AddComponent<OneStoreIAP>();
					this._currentMarketType = MarketType.OneStore;
					break;
				}

				// An unrecognised module type leaves the field null, so the caller is told of
				// failure at once and no timeout is scheduled.
				if(this._currentIAPModule == null)
				{
					Debug.LogErrorWithAdditionalData("[IAPManager] Initialize, _currentIAPModule is null. IAPModuleType= ", currentIAPModuleType);
					if(this._initializationFinishAction != null)
					{
						this._initializationFinishAction(false);
					}
					return;
				}

				Debug.Log("[IAPManager] Initialize, Init - IAPModuleType= " + currentIAPModuleType);
			}

			// Base data has to be set before the module's Initialize, because the module reports
			// its result through the callbacks passed here.
			this._currentIAPModule.SetBaseData(this._shopIAPProductIDData, this.OnInitializationFinish, this.OnPurchaseFailed, this.OnModulePurchaseFinish);
			this._currentIAPModule.Initialize();

			// Unity calls InitializeWaitingTimeOver by name after 30 seconds; that method returns
			// without effect if initialization has already succeeded.
			Invoke("InitializeWaitingTimeOver", IAP_WAITING_TIME);
		}

		private void OnInitializationFinish(bool isInitialized_)
		{
			// The flag follows the module's report, so a false result makes BuyProduct and price
			// lookups refuse to proceed.
			this._isInitialize = isInitialized_;
			if(this._initializationFinishAction != null)
			{
				this._initializationFinishAction(isInitialized_);
			}

			this._initializationFinishAction = null;
		}

		private void InitializeWaitingTimeOver()
		{
			if(this._isInitialize)
			{
				return;
			}

			if(this._initializationFinishAction != null)
			{
				this._initializationFinishAction(false);
			}
			this._initializationFinishAction = null;
		}

		/// <summary>
		/// Lowers the loading blocker and shows the store's error text only when there is some. It
		/// then drops the order ID so the product can be bought again.
		/// </summary>
		private void OnPurchaseFailed(string productID, string errorMessage)
		{
			QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false, QUADABEX.EventBlockType.Loading, BUY_BLOCKER);
			
			if(string.IsNullOrEmpty(errorMessage) == false)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										errorMessage,
										string.Empty,
										null,
										string.Empty,
										null);
			}

			this._purchaseItemOrderIDDictionary.Remove(productID);
		}

		/// <param name="productID">SKU id</param>
		/// <param name="transactionID">장터에서 제공하는 결제 고유 ID</param>
		/// <param name="payloadData">나중에 다른 디바이스에서 처리해줄 때, developer payload 부분이 이 값으로 들어옴</param>
		private void OnModulePurchaseFinish(string productID, string transactionID, string payloadData)
		{
			// No order ID is known for this product here, so the billing server is asked to
			// restore one by SKU. The transaction ID and payload ride along as params for
			// ResponseBillingServerRestoreOrderID.
			if(this._purchaseItemOrderIDDictionary.ContainsKey(productID) == false)
			{
				var restoreRequest = this.GetBillingServerOrderIDRestore(productID);
				NetSingleton<BillingHTTPHandler_Clone>.instance.SendRequest(restoreRequest, this.ResponseBillingServerRestoreOrderID, productID, transactionID, payloadData);
				return;
			}

			var orderID = this._purchaseItemOrderIDDictionary[productID];
			var billingServerRequest = this.GetBillingServerVerifyRequest(orderID, transactionID, payloadData);
			NetSingleton<BillingHTTPHandler_Clone>.instance.SendRequest(billingServerRequest, this.ResponseBillingServerValidation, productID);
		}

		/// <summary>
		/// Returns an empty string when not initialized or when the table is missing; otherwise the
		/// table picks the ID for the current platform.
		/// </summary>
		private string GetProductID(int shopItemPackTableNo)
		{
			if(this._isInitialize == false)
			{
				Debug.LogError("[IAPManager] GetProductID, Need to initialize.");
				return string.Empty;
			}

			if(this._shopIAPProductIDData == null)
			{
				Debug.LogError("[IAPManager] GetProductID, _shopIAPProductIDData is null.");
				return string.Empty;
			}

			return this._shopIAPProductIDData.GetCurrentPlatformProductID(shopItemPackTableNo);
		}

		/// <summary>
		/// Returns "-" until a module is initialized; otherwise the module supplies the price for
		/// the mapped product ID.
		/// </summary>
		public string GetProductLocalizedPrice(int shopItemPackTableNo)
		{
			if(this._isInitialize == false)
			{
				return NONE_STRING;
			}

			if(this._currentIAPModule == null)
			{
				return NONE_STRING;
			}

			var productID = this.GetProductID(shopItemPackTableNo);
			return this._currentIAPModule.GetLocalizedPrice(productID);
		}

		/// <summary>
		/// The checks run in order: initialization, then module presence, then the module's own
		/// purchasability test, which returns with no message. Last, a product that already has an
		/// order is refused. Only after all of them is the blocker raised and a token requested,
		/// passing table number then product ID as params.
		/// </summary>
		public void BuyProduct(int shopItemPackTableNo, string repurchaseOrderID = "", int quantity = 1)
		{
			if(this._isInitialize == false)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(10),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] BuyProduct, _isInitialize is false.");
				return;
			}

			if(this._currentIAPModule == null)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(10),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] BuyProduct, _currentIAPModule is null.");
				return;
			}

			var productID = this.GetProductID(shopItemPackTableNo);
			if(this._currentIAPModule.IsPurchaseAble(productID) == false)
			{
				return;
			}

			if(this._purchaseItemOrderIDDictionary.ContainsKey(productID))
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(13),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogErrorWithAdditionalData("[IAPManager] BuyProduct, This productID already has orderID. productID= ", productID);
				return;
			}

			QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(true, QUADABEX.EventBlockType.Loading, BUY_BLOCKER);

			var request = new HTTPRequest("shop/token");
			request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
			request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
			request.EncodeInt("tableNo", shopItemPackTableNo);
			request.EncodeInt("quantity", quantity);
			// An empty string is sent when the caller gives no repurchase order ID.
			request.EncodeStr("orderID", repurchaseOrderID);
			NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, this.ResponseShopToken, shopItemPackTableNo, productID);
		}

		private void ResponseShopToken(HTTPResponse res, params object[] param)
		{
			if(param.Length == 0)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(15),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] ResponseShopToken, param.Length == 0");
				return;
			}

			// A disabled item ends the purchase here. The blocker is lowered and the shop handler
			// receives the table number recovered from param[0].
			if(res.IsEmpty("isDisabled") == false)
			{
				var isDisabled = res.DecodeBool("isDisabled");
				if(isDisabled)
				{
					QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false, QUADABEX.EventBlockType.Loading, BUY_BLOCKER);

					var shopItemPackTableNo = 0;
					// param[0] is the boxed table number from BuyProduct; ToString followed by
					// TryParse turns it back into an int.
					if(int.TryParse(param[0].ToString(), out shopItemPackTableNo) == false)
					{
						Debug.LogErrorWithAdditionalData("[IAPManager] ResponseShopToken, Can't parse param[0]. param[0]= ", param[0]);
						return;
					}

					Debug.LogWarning("[IAPManager] ResponseShopToken, This shop item is disabled by server. shopItemPackTableNo= " + shopItemPackTableNo);
					if(this._shopDisableItemAction != null)
					{
						this._shopDisableItemAction(shopItemPackTableNo);
					}
					return;
				}
			}

			if(res.IsEmpty("token"))
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(14),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] ResponseShopToken, token is Empty");
				return;
			}

			var orderID = res.DecodeStr("orderID");
			// A non-empty orderID in the token response marks a repurchase, and that flag is
			// forwarded to the billing server as isRepurchase.
			var isReceipt = string.IsNullOrEmpty(orderID) == false;
			var shopItemPackProductID = param[1] as string;
			var token = res.DecodeStr("token");

			var request = this.GetOrderIDRequest(token, shopItemPackProductID, isReceipt);
			NetSingleton<BillingHTTPHandler_Clone>.instance.SendRequest(request, this.ResponseBillingServerOrderID, shopItemPackProductID);
		}

		/// <summary>
		/// Every billing server request starts with the user number, the key and the market type.
		/// </summary>
		private HTTPRequest GetBillingServerBaseRequest(string packetName)
		{
			var request = new HTTPRequest(packetName);
			request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
			request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
			request.EncodeInt("marketType", (int)this._currentMarketType);
			return request;
		}

		private HTTPRequest GetOrderIDRequest(string token, string sku, bool isRepurchase)
		{
			var request = this.GetBillingServerBaseRequest("order/id");

			request.EncodeStr("token", token);
			request.EncodeStr("sku", sku);
			request.EncodeBool("isRepurchase", isRepurchase);

			return request;
		}
		
		private HTTPRequest GetBillingServerVerifyRequest(string orderID, string transactionID, string payloadData)
		{
			var request = this.GetBillingServerBaseRequest("verify");

			request.EncodeStr("orderID", orderID);
			request.EncodeStr("transactionID", transactionID);
			// The store's payload data is sent under the field name receipt.
			request.EncodeStr("receipt", payloadData);

			return request;
		}

		private HTTPRequest GetBillingServerOrderIDRestore(string sku)
		{
			var request = this.GetBillingServerBaseRequest("order/id/restore");
			request.EncodeStr("sku", sku);

			return request;
		}

		private void ResponseBillingServerOrderID(HTTPResponse res, params object[] param)
		{
			if(this._currentIAPModule == null)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(10),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] ResponseBillingServerOrderID, _currentIAPModule is null.");
				return;
			}

			if(res.IsEmpty("orderID"))
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(19),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] ResponseBillingServerOrderID, orderID is Empty");
				return;
			}

			if(param.Length == 0)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(20),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] ResponseBillingServerOrderID, param.Length == 0");
				return;
			}

			var productID = param[0] as string;
			var orderID = res.DecodeStr("orderID");

			// Dictionary.Add throws on a duplicate key; BuyProduct refuses products that already
			// have an entry. The entry is stored before the module purchase starts so
			// OnModulePurchaseFinish can find the order ID.
			this._purchaseItemOrderIDDictionary.Add(productID, orderID);
			this._currentIAPModule.PurchaseItem(productID, orderID);
		}

		private void ResponseBillingServerRestoreOrderID(HTTPResponse res, params object[] param)
		{
			if(res.IsEmpty("orderID"))
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(21),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] ResponseBillingServerRestoreOrderID, orderID is Empty");
				return;
			}

			if(param.Length < 3)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(22),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] ResponseShopToken, param.Length < 3");
				return;
			}

			// On the restore path the recovered order ID is verified together with the transaction
			// ID and payload held in params since OnModulePurchaseFinish.
			var orderID = res.DecodeStr("orderID");
			var productID = param[0] as string;
			var transactionID = param[1] as string;
			var payloadData = param[2] as string;

			var request = this.GetBillingServerVerifyRequest(orderID, transactionID, payloadData);
			NetSingleton<BillingHTTPHandler_Clone>.instance.SendRequest(request, this.ResponseBillingServerValidation, productID);
		}

		private void ResponseBillingServerValidation(HTTPResponse res, params object[] param)
		{
			// The blocker is lowered as soon as verification answers, before any of the checks
			// below.
			QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false, QUADABEX.EventBlockType.Loading, BUY_BLOCKER);

			if(param.Length == 0)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(23),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] ResponseBillingServerValidation, param.Length == 0");
				return;
			}

			if(this._currentIAPModule == null)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(10),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] ResponseBillingServerValidation, _currentIAPModule is null.");
				return;
			}

			var productID = param[0] as string;
			if(this._currentIAPModule.IsPurchaseAble(productID) == false)
			{
				return;
			}

			if(res.IsEmpty("orderID"))
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
										QUADABEX.TableUIString.GetUIString(405),
										QUADABEX.TableContentsClientError.GetMessage(26),
										string.Empty,
										null,
										string.Empty,
										null);
				Debug.LogError("[IAPManager] ResponseBillingServerOrderID, orderID is Empty");
				return;
			}

			var orderID = res.DecodeStr("orderID");
			// The store item is consumed before delivery is requested from the game server.
			this._currentIAPModule.ConsumeItem(productID, orderID);
			
			// isRepurchase chooses between re-delivery by order ID and first delivery of a cash
			// item. In both cases the order ID entry is removed only inside the callback passed to
			// the game server request.
			var isRepurchase = res.DecodeBool("isRepurchase");
			if(isRepurchase)
			{
				GSingleton<GameInfoNetManager>.instance.RequestRepurchaseItem(orderID,
									(shopItemPackTableNo) => {
										QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(QUADABEX.TableUIString.GetUIString(1089), TableShopItemPack.GetPackageName(shopItemPackTableNo)), 0.75f, 0f);
										this._purchaseItemOrderIDDictionary.Remove(productID);
									});
			}else{
				GSingleton<GameInfoNetManager>.instance.RequestShopProvideCashItem(orderID,
									(shopItemPackTableNo, productDataList, productDataListFromPack) => {
										QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(QUADABEX.TableUIString.GetUIString(469), 0.75f, 0f);

										if(this._shopGetItemPackDirectionAction != null)
										{
											this._shopGetItemPackDirectionAction(shopItemPackTableNo, productDataList, productDataListFromPack);
											// Clearing the handler after one use means later
											// deliveries refresh the fixed UI unless a new handler
											// is set.
											this._shopGetItemPackDirectionAction = null;
										}else{
											QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUIData();
										}

										this._purchaseItemOrderIDDictionary.Remove(productID);
									});
			}
		}
		#endregion Methods------------------------------------------------------------------------------/
	}
}
