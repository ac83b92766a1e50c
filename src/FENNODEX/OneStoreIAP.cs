/*
 * Wraps the native store in-app billing plugin behind the IAPBase contract, driving everything
 * through one Java adapter object and reacting to results that arrive later through static events
 * on a callback component. Initialize registers the handlers, connects, and on connection queries
 * product details for the current platform's product IDs. When all details have arrived,
 * initialization is reported and unconsumed purchases are fetched. A purchase goes PurchaseItem,
 * billing-support check, optional login, launchPurchaseFlow, then the intent result. Shared state
 * is the product-detail list, the purchase cache keyed by developer payload, and a single
 * in-flight purchase record.
 */
namespace FENNODEX
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using QUADABEX;
	using Debug = QUADABEX.Debug;

	/// 
	/// 원스토어IAP처리
	///
	public class OneStoreIAP : FENNODEX.IAPBase
	{
		// BASE64_ENCODE_KEY
		// cf.https://develop.onestore.net/html/sdk.html 18.3.2
		private const string BASE64_ENCODE_KEY = "YOUR_ONESTORE_PUBLIC_KEY";
		
		// InApp plugin API버젼
		// cf.https://develop.onestore.net/html/sdk.html 18.3.6
		private const int IAP_API_VERSION = 5;
		
		// 상품타입 인앱
		private const string INAPP_TYPE = "inapp";

		/// <summary>
		/// Returned for the price whenever no product detail is available, for example before the
		/// product query has completed.
		/// </summary>
		private const string NONE_STRING = "-";

		// 원스토어 자바 클래스
		// cf.https://develop.onestore.net/html/sdk.html 18.3.6
		private AndroidJavaClass _oneStoreJavaClasss = null;

		// IapHelper.java 인스턴스
		// https://developer.android.com/reference/com/unity3d/player/UnityPlayer#public-constructors-2
		private AndroidJavaObject _iapRequestAdapter = null;
		
		//  구매Response
		// cf.https://store.onestore.co.kr/createfile/cashbill/OneStore_v20_dev_guide.html#appendix17_3
		private Onestore_IapCallbackManager _oneStoreIapCallbackManager = null;

		// 원스토어연결완료
		private bool _isOneStoreServiceConnect = false;

		// 원스토어 서비스연결완료 기다리는데 로그인이 안돼어 있음
		private bool _isOneStoreServiceConnectButNeedToLogin = false;

		/// <summary>
		/// Receives one entry per product-detail callback and is cleared on Initialize and again on
		/// every Connected result, so the count check in CheckProductDetailResponseCount starts
		/// from zero on each connection.
		/// </summary>
		private List<OneStore.ProductDetail> _productDetailList = new List<OneStore.ProductDetail>();
		/// <summary>
		/// Keyed by the purchase's developerPayload, which ProcessPurchase fills with the caller's
		/// orderID, so ConsumeItem can find a purchase by orderID.
		/// </summary>
		private Dictionary<string, OneStore.PurchaseData> _purchaseDataDictionary = new Dictionary<string, OneStore.PurchaseData>();
		/// <summary>
		/// A mutable struct held in a non-readonly field, so calling SetData or Clear on it changes
		/// this field in place; an empty or null productID means no purchase is in flight.
		/// </summary>
		private ProcessingProductData _currentProcessingProductData = new ProcessingProductData(); // Purchase에서 처리한 데이터

		// 초기화완료때 호출
		// unitylibiap_8_4plus_20180725\unity project\Assets\UnityLibIAP\IAP_Sample.cs처리 참고
		public override void Initialize()
		{
			// The callback manager is created only on the first call, so the static event handlers
			// are subscribed once even if Initialize runs again.
			if (null == _oneStoreIapCallbackManager) {
				// 처리완료 이벤트 등록
				Onestore_IapCallbackManager.serviceAvailableEvent += OnServiceAvailableResult;
				Onestore_IapCallbackManager.serviceConnectionEvent += OnServiceConnectionResult;
				Onestore_IapCallbackManager.isBillingSupportedEvent += OnBillingSupportedResult;
				Onestore_IapCallbackManager.queryProductsSuccessEvent += OnQueryProductDetailsResult;
				Onestore_IapCallbackManager.queryProductsErrorEvent += OnQueryProductsErrorResult;
				Onestore_IapCallbackManager.getPurchaseSuccessEvent += OnGetPurchaseResult;
				Onestore_IapCallbackManager.getPurchaseErrorEvent += OnGetPurchaseErrorResult;
				Onestore_IapCallbackManager.getPurchaseIntentSuccessEvent += OnGetPurchaseIntentResult;
				Onestore_IapCallbackManager.getPurchaseIntentErrorEvent += OnGetPurchaseIntentErrorResult;
				Onestore_IapCallbackManager.consumeSuccessEvent += OnConsumeResult;
				Onestore_IapCallbackManager.consumeErrorEvent += OnConsumeErrorResult;
				// Login results are routed to OnLoginResult, which either resumes a pending
				// purchase or changes scene, depending on which flow launched the login.
				Onestore_IapCallbackManager.getLoginIntentEvent += OnLoginResult;
				Onestore_IapCallbackManager.manageRecurringSuccessEvent += OnManageRecurringResult;
				Onestore_IapCallbackManager.manageRecurringErrorEvent += OnManageRecurringErrorResult;

				// CallBack Manager 추가, 일단 한번만 추가하면 되니 변수에 넣어놓는다
				this._oneStoreIapCallbackManager = this.gameObject.AddComponent<Onestore_IapCallbackManager> () as Onestore_IapCallbackManager;
			}

			// 데이터초기화
			{
				// Clearing happens before connect, so a repeated Initialize discards cached
				// details and purchases, and the new connection's callbacks refill them from
				// empty.
				this._productDetailList.Clear();
				this._purchaseDataDictionary.Clear();
				// Also drops any purchase that was in flight, so IsProcessing reports false
				// afterwards.
				this._currentProcessingProductData.Clear();
			}

			// Android Plugin module 설정
			// https://docs.unity3d.com/kr/540/ScriptReference/AndroidJavaClass.html
			// https://docs.unity3d.com/kr/530/ScriptReference/AndroidJavaObject.Call.html
			//
			// Android JNI를 사용해서 원스토어함수 호출
			// https://docs.unity3d.com/kr/current/Manual/class-PlayerSettingsAndroid.html 에서
			// jar파일 생성방법참고
			if (null == this._iapRequestAdapter)
			{
				// 원스토어 플러그인이 있는 클래스를 설정
				this._oneStoreJavaClasss = new AndroidJavaClass("com.onestore.iap.sdk.unity.IapPlugin");

				// Iap.requestAdapter클래스 호출
				this._iapRequestAdapter = this._oneStoreJavaClasss.CallStatic<AndroidJavaObject>("initAndGet", this._oneStoreIapCallbackManager.name);
			}

			// 초기화
			//[Android]
			//cache된 Context를 사용하여 원스토어 서비스 바인딩
			//콜백 : "onestore://service_connectiont" + mSid
			//Message : connect - String
			this._iapRequestAdapter.Call("connect", BASE64_ENCODE_KEY);
		}

		// 가격텍스트
		private string GetPriceText(OneStore.ProductDetail productDetail)
		{
			// Null detail yields "-", the same value GetLocalizedPrice gives for an unknown ID.
			if (null == productDetail) {
				return NONE_STRING;
			}

			// price
			string priceText = productDetail.price;
			// Only whole-number prices are reformatted; a price that int.TryParse rejects, such as
			// one with a decimal point, keeps its original text.
			int priceTemp = 0;
			// Example: price "12000" parses to 12000 and formats as "12,000".
			if(int.TryParse(productDetail.price, out priceTemp)) {
				// {0: # ,###0} 0이 나오면 0으로 처리하여 ,로 짤림. 요렇게 설명되어 있음.
				priceText = string.Format("{0:#,###0}", priceTemp);
			}

			// 원화마크붙이기
			// cf.https://ja.wikipedia.org/wiki/%E3%83%A6%E3%83%8B%E3%82%B3%E3%83%BC%E3%83%89%E4%B8%80%E8%A6%A7_20A0-20CF
			string price = "\uFFE6" + priceText;

			// Continuing the example, the result is the fullwidth won sign followed by "12,000"; a
			// price "0" becomes the sign followed by "0".
			return price;
		}

		// ID에서 가격취득
		// ※아직 Initialize가 완료되지 않으면 "-"가 반환되니 콜백을 사용해야함.
		public override string GetLocalizedPrice(string productID)
		{
			// This is the same linear search as GetProductDetail, returning the first entry whose
			// productId matches.
			OneStore.ProductDetail productDetail = null;
			for (int i = 0;i < this._productDetailList.Count; ++i)
			{
				productDetail = this._productDetailList[i];

				// string.Compare with two arguments is case-sensitive and culture-aware; a
				// non-zero result means this entry is a different product.
				if (0 != string.Compare(productDetail.productId, productID))
				{
					continue;
				}

				return GetPriceText(productDetail);
			}

			// Also reached when the list is still empty, that is, before Connected and the product
			// query have filled it.
			return NONE_STRING;
		}

		// 구매가능한 상품여부
		// cf.https://develop.onestore.net/html/sdk.html 18.3.23
		public override bool IsPurchaseAble(string productID)
		{
			// Purchasability here means only that a product detail with this ID was received from
			// the store.
			OneStore.ProductDetail productDetail = this.GetProductDetail(productID);
			if(null == productDetail)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
					TableUIString.GetUIString(405),
					TableContentsClientError.GetMessage(11), string.Empty, null, string.Empty, null);

				Debug.LogErrorWithAdditionalData("[OneStoreIAP] IsPurchaseAble, productDetail is null. productID= ", productID);
				// The error popup above is shown as a side effect, so callers do not need to show
				// their own message.
				return false;
			}

			// 문제 없는 듯
			return true;
		}

		/// <summary>
		/// Starts a purchase. The actual launch happens later, in ProcessPurchase, after
		/// OnBillingSupportedResult reports success or after a login that OnLoginResult reports as
		/// successful.
		/// </summary>
		public override void PurchaseItem(string productID, string orderID)
		{
			// 처리중이면 리턴
			if (this._currentProcessingProductData.IsProcessing())
			{
				// Only one purchase may be in flight; the record is cleared in
				// OnGetPurchaseIntentResult or OnGetPurchaseIntentErrorResult.
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
					TableUIString.GetUIString(405),
					TableUIString.GetUIString(960), string.Empty, null, string.Empty, null);

				Debug.LogErrorWithAdditionalData("[OneStoreIAP] PurchaseItem, _currentProcessingProductData has processingProductData. productID= ", productID);
				return;
			}

			// 없으면 처리할 수 없음.
			OneStore.ProductDetail productDetail = this.GetProductDetail(productID);
			// The record is set only after both checks pass, so a refused call leaves any existing
			// record unchanged.
			if(null == productDetail) {
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
					TableUIString.GetUIString(405),
					TableContentsClientError.GetMessage(11), string.Empty, null, string.Empty, null);

				Debug.LogErrorWithAdditionalData("[OneStoreIAP] PurchaseItem, productDetail is null. productID= ", productID);
				return;
			}

			// 처리항목등록
			this._currentProcessingProductData.SetData(productID, orderID);

			// InApp평가금지, 결제인증 모달 창표시
			// cf.https://develop.onestore.net/html/sdk.html 18.3.15
			// cf. 청약철회 부분처리 전략서.doc 3.2청약철회금지 고도화 내용 인앱제외추가
			// cf.월 단위결제 자동결제 시 결제인증 진행 방안.doc 9크로스플레이 적용 방안
			// cf.003.구현가이드 배포본(안드로이드).doc 3.3.1결제인증모달호출 처리추가, 관련 개발가이드 추가
			this._iapRequestAdapter.Call("isBillingSupported", IAP_API_VERSION);
		}

		//  isBillingSupported 후에 호출.
		private void ProcessPurchase()
		{
			// ProcessPurchase is also reached from OnLoginResult, so a login that completes with
			// no purchase registered ends here with only an error log.
			if (!this._currentProcessingProductData.IsProcessing()) {
				Debug.LogError("[OneStoreIAP] ProcessPurchase, _currentProcessingProductData has not data");
				return;
			}

			// PurchaseData에 포함시킴.
			string developerPayload = this._currentProcessingProductData.orderID;

			// 구매
			// cf.https://develop.onestore.net/html/sdk.html#_api_1_16_purchase_flow
			this._iapRequestAdapter.Call("launchPurchaseFlow", IAP_API_VERSION, this._currentProcessingProductData.productID, INAPP_TYPE, developerPayload, string.Empty, false);
		}

		// 소비
		// cf.https://develop.onestore.net/html/sdk.html#_api_1_17_consume_item
		// unitylibiap_8_4plus_20180725\unity project\Assets\UnityLibIAP\IAP_Sample.cs처리 참조
		public override void ConsumeItem(string productID, string orderID)
		{
			// 해당 데이터가 없으면 ProductDetail의 developerPayload만으로 PurchaseData를 생성하면 좋겠지만 데이터가 변하므로 에러
			if (!this._purchaseDataDictionary.ContainsKey(orderID))
			{
				// No purchase is launched or consumed here when the orderID was never cached by
				// OnGetPurchaseResult or OnGetPurchaseIntentResult.
				Debug.LogErrorWithAdditionalData("[OneStoreIAP] ConsumeItem, _purchaseDataDictionary not contain data. orderID= ", orderID);
				return;
			}

			OneStore.PurchaseData purchaseData = this._purchaseDataDictionary[orderID];
			// The cached PurchaseData is serialized with JsonUtility and passed back to the native
			// side; the entry stays in the dictionary, and the outcome arrives through
			// OnConsumeResult or OnConsumeErrorResult.
			string purchaseString = JsonUtility.ToJson(purchaseData);

			 // native소비처리 요청
			 // [Android]
			 // 지정된 PurchaseData로 원스토어 SDK에 상품 구매 소비를 요청
			 // 콜백 : "onestore://iap:consume_item_success:sid" + (성공), "onestore://iap:consume_item_error:sid" + mSid(실패)
			 // Message : consumeItem - String(jsonPurchaseData)
			this._iapRequestAdapter.Call("consumeItem", IAP_API_VERSION, purchaseString);

		}

		// onStoreServiceConnect 처리
		private void OnServiceAvailableResult()
		{
			// Only logged; the connection outcome is handled in OnServiceConnectionResult.
			Debug.Log("[OneStoreIAP] OnServiceAvailable");
		}

		// onConnected처리
		private void OnServiceConnectionResult(string result)
		{
			// Every connection result resets the login-redirect flag, so a redirect requested
			// during an earlier connection does not carry over.
			this._isOneStoreServiceConnectButNeedToLogin = false;

			// GetCBType classifies the raw result string, and the branch taken decides whether
			// product details are queried.
			switch (this._oneStoreIapCallbackManager.GetCBType(result))
			{
				case Onestore_IapCallbackManager.CBType.Connected:
				{
					// 서비스연결
					this._isOneStoreServiceConnect = true;

					// 아이템정보취득
					List<string> productIDList = new List<string>();
					// The product IDs requested here are the same set whose count
					// CheckProductDetailResponseCount compares against.
					var productIDEnumerator = shopIAPProductIDData.GetCurrentPlatformIAPProductIDDictionaryEnumerator();
					string productID = string.Empty;
					while (productIDEnumerator.MoveNext()) {

						// 현재 플랫폼에 맞는 아이템만
						productID = productIDEnumerator.Value as string;
						// Each dictionary value is cast to string and sent; a value that is not a
						// string becomes null in the list.
						productIDList.Add(productID);
					}

					// 상품정보초기화
					this._productDetailList.Clear ();

					// 확인처리
					this._iapRequestAdapter.Call("getProductDetails", IAP_API_VERSION, productIDList.ToArray(), INAPP_TYPE);
					
					break;
				} // case Connected
				// Disconnected only clears the flag; the popup and the failed initialization come
				// from the check after the switch.
				case Onestore_IapCallbackManager.CBType.Disconnected:
				{
					// 연결해제
					this._isOneStoreServiceConnect = false;

					break;
				} // case Disconnected
				// For NeedUpdate, the update popup is opened here and the generic failure popup is
				// also opened below, so both appear.
				case Onestore_IapCallbackManager.CBType.NeedUpdate:
				{
					// 연결해제
					this._isOneStoreServiceConnect = false;

					// 업데이트
					// cf.https://develop.onestore.net/html/sdk.html#_3_1_plugin
					this.OpenOneStoreUpdateMessagePopoup();
					break;
				} // case NeedUpdate
			}

			// Only Connected sets the flag, so every other listed type reports initialization as
			// failed. A type matched by no case keeps the flag's previous value.
			if (!this._isOneStoreServiceConnect)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
					TableUIString.GetUIString(405),
					TableContentsClientError.GetMessage(27), string.Empty, null, string.Empty, null);

				// 이터레이터초기화완료
				this.InitializationFinish(false);
			}
		} // OnServiceConnectionResul

		/// <summary>
		/// This is the second step of a purchase. Success launches the purchase flow, and a
		/// login-required error starts a login whose success resumes the purchase.
		/// </summary>
		private void OnBillingSupportedResult(string result)
		{
			switch (this._oneStoreIapCallbackManager.GetCBType(result))
			{
				case Onestore_IapCallbackManager.CBType.Success:
				{
					// 구매처리
					this.ProcessPurchase();
					break;
				} // case Success

				// Remote and security exceptions share one generic error popup with no retry.
				case Onestore_IapCallbackManager.CBType.RemoteEx:
				case Onestore_IapCallbackManager.CBType.SecurityEx:
				{
					GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
						TableUIString.GetUIString(405),
						TableContentsClientError.GetMessage(27), string.Empty, null, string.Empty, null);

					break;
				} // case RemoteEx

				case Onestore_IapCallbackManager.CBType.NeedUpdate:
				{
					// 업데이트 필요(팝업 열고 로그인화면으로 이동)
					this.OpenOneStoreUpdateMessagePopoup();
					break;
				} // case NeedUpdate

				case Onestore_IapCallbackManager.CBType.Error:
				{
					Onestore_IapCallbackManager.OneStoreErrorCode code = Onestore_IapCallbackManager.OneStoreErrorCode.RESULT_OK;
					string message = string.Empty;
					// GetErrorCode parses the code and message out of the result. When parsing
					// fails, the raw result string is shown instead.
					if (this._oneStoreIapCallbackManager.GetErrorCode(result, out code, out message))
					{
						switch (code)
						{
							// 로그인이 안되어 있는 상태, 원스토어 로그인 페이지 띄움
							case Onestore_IapCallbackManager.OneStoreErrorCode.RESULT_NEED_LOGIN:
							{
								// 원스토어 로그인 페이지 띄움
								this._iapRequestAdapter.Call("launchLoginFlow", IAP_API_VERSION);
								// The redirect flag is false on this path, so a successful login
								// makes OnLoginResult call ProcessPurchase and continue the
								// pending purchase.
								break;

							} // case RESULT_NEED_LOGIN
							default:  //문제 발생, 원스토어 SDK에서 내려준 에러 File OnEBillingActivity.java
							{
								GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
									TableUIString.GetUIString(405),
									message, string.Empty, null, string.Empty, null);

								break;
							} // case
						}
					}
					else
					{
						GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
							TableUIString.GetUIString(405),
							result, string.Empty, null, string.Empty, null); // 파싱 에러시
					}
					break;
				} // case Error
			}
		}

		// 상품정보Response에서 호출됨.
		// 상품정보가 제대로 표시됨.
		private void OnQueryProductDetailsResult(OneStore.ProductDetail productDetail)
		{
			// One detail arrives per callback. Example: with three platform IDs, the first two
			// callbacks only add to the list, and the third makes the count reach three and
			// completes initialization.
			this._productDetailList.Add(productDetail);

			// 상품정보가 전부 확인된 이벤트 호출
			this.CheckProductDetailResponseCount();
		}

		// 상품쿼리에러 콜백
		private void OnQueryProductsErrorResult(string result)
		{
			// Any product query error ends initialization as failed after the case-specific popup,
			// because InitializationFinish(false) follows the switch.
			switch (this._oneStoreIapCallbackManager.GetCBType(result))
			{
				case Onestore_IapCallbackManager.CBType.RemoteEx:
				case Onestore_IapCallbackManager.CBType.SecurityEx:
				{
					GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
						TableUIString.GetUIString(405),
						TableContentsClientError.GetMessage(27), string.Empty, null, string.Empty, null);

					break;
				} // case RemoteEx

				case Onestore_IapCallbackManager.CBType.NeedUpdate:
				{
					// 업데이트 필요(팝업 열고 로그인화면으로 이동)
					this.OpenOneStoreUpdateMessagePopoup();
					break;
				} // case NeedUpdate

				case Onestore_IapCallbackManager.CBType.Error:
				{
					Onestore_IapCallbackManager.OneStoreErrorCode code = Onestore_IapCallbackManager.OneStoreErrorCode.RESULT_OK;
					string message = string.Empty;
					if (this._oneStoreIapCallbackManager.GetErrorCode(result, out code, out message))
					{
						switch(code)
						{
							case Onestore_IapCallbackManager.OneStoreErrorCode.RESULT_NEED_LOGIN:
							{
								// A Yes/No popup; only Yes sets the redirect flag and launches
								// login, while No just closes it.
								GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
									TableUIString.GetUIString(404), 
									"원스토어 로그인이 되어 있지 않아 인앱 모듈을 초기화 할 수 없습니다.\n로그인 화면으로 이동하시겠습니까?",
									string.Empty,
									() => { // Yes
										// With this flag set, a later successful login sends the
										// player to the Login scene instead of resuming a
										// purchase.
										this._isOneStoreServiceConnectButNeedToLogin = true;

										// 원스토어 로그인 페이지 띄움
										this._iapRequestAdapter.Call("launchLoginFlow", IAP_API_VERSION);
									}, string.Empty, null); // No

								break;

							} // case RESULT_NEED_LOGIN
							default:  //문제 발생, 원스토어 SDK에서 내려준 에러
							{
								GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
									TableUIString.GetUIString(405),
									message,string.Empty, null, string.Empty, null);
								break;
							} // case
						}
					}
					else
					{
						GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
							TableUIString.GetUIString(405),
							result, string.Empty, null, string.Empty, null); // 파싱 에러시
					}

					break;	
				} // case Error

			}

			// 초기화 완료
			this.InitializationFinish(false);

			// This log runs for every callback type, including types matched by no case, after
			// initialization has already been reported as failed.
			Debug.LogErrorWithAdditionalData("[OneStoreIAP] OnQueryProductsErrorResult, Error result= ", result);
		}

		// 결제관련 정보전부 취득완료시 호출
		private void CheckProductDetailResponseCount()
		{
			// 3.3.6 상품정보 확인
			if (this._productDetailList.Count >= shopIAPProductIDData.GetCurrentPlatformIAPProductIDDictionaryCount())
			{
				// 초기화 완료
				this.InitializationFinish(true);

				// 미지급 확인용 구매정보 취득
				// cf.https://develop.onestore.net/html/sdk.html 18.3.18

				// 구매정보초기화
				this._purchaseDataDictionary.Clear();
				
				// Initialization is reported before this query, so unconsumed purchases arrive
				// afterwards, one at a time, through OnGetPurchaseResult. If fewer details arrive
				// than were requested, neither call here happens.
				this._iapRequestAdapter.Call("getPurchase", IAP_API_VERSION, INAPP_TYPE);
			}
		}

		// 구매정보확인 할때 나옴
		private void OnGetPurchaseResult(string purchaseResponse, OneStore.PurchaseData purchaseData)
		{
			// key가 데벨로퍼 페이로드(orderID)임.
			string key = purchaseData.developerPayload;

			// 같은 key기 들어가면 오류
			if (this._purchaseDataDictionary.ContainsKey(key))
			{
				// A duplicate payload replaces the older cached purchase, so later consumption
				// uses the latest data.
				Debug.LogErrorWithAdditionalData("[OneStoreIAP] OnGetPurchaseResult, _purchaseDataDicationary already contain key. key= ", key);
				this._purchaseDataDictionary[key] = purchaseData;
			}
		
			// 적립용 캐싱
			else
			{
				// Cached so that ConsumeItem can later serialize this purchase by its orderID.
				this._purchaseDataDictionary.Add(key, purchaseData);
			}

			// 구입상품확인
			string productId = purchaseData.productId;
			OneStore.ProductDetail productDetail = this.GetProductDetail(productId);
			// A missing detail only shows a popup and logs; the purchase is still reported as
			// finished below.
			if(null == productDetail)
			{
				GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
					TableUIString.GetUIString(405),
					TableContentsClientError.GetMessage(11), string.Empty, null, string.Empty, null);

				Debug.LogErrorWithAdditionalData("[OneStoreIAP] OnGetPurchaseResult, productDetail is null. productID= ", productId);
			}

			// 처리완료
			this._purchaseFinish(productId, purchaseData.purchaseId, purchaseResponse);
		}

		// 구매정보취득에러
		private void OnGetPurchaseErrorResult(string result)
		{
			// The result type is kept so that it appears in the error log after the popup.
			Onestore_IapCallbackManager.CBType type = this._oneStoreIapCallbackManager.GetCBType(result);
			switch (type)
			{
				// 업데이트 필요
				case Onestore_IapCallbackManager.CBType.NeedUpdate:
				{
					this.OpenOneStoreUpdateMessagePopoup();
					break;
				} // case NeedUpdate

				case Onestore_IapCallbackManager.CBType.RemoteEx:
				case Onestore_IapCallbackManager.CBType.SecurityEx:
				{
					GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
						TableUIString.GetUIString(405) + ".",
						TableUIString.GetUIString(966), 
						string.Empty, null, string.Empty, null);
					break;
				} // case RemoteEx

				case Onestore_IapCallbackManager.CBType.Error:
				{
					Onestore_IapCallbackManager.OneStoreErrorCode code = Onestore_IapCallbackManager.OneStoreErrorCode.RESULT_OK;
					string message = string.Empty;
					if (this._oneStoreIapCallbackManager.GetErrorCode(result, out code, out message))
					{
						GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
							TableUIString.GetUIString(405) + ".",
							message, string.Empty, null, string.Empty, null);
					}
					else
					{
						GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
							TableUIString.GetUIString(405) + ".",
							result, string.Empty, null, string.Empty, null); // 파싱 에러시
					}

					break;
				} // case Error
			}

			// Only logged and shown; nothing is retried and no stored state changes on this path.
			Debug.LogErrorWithAdditionalData("[OneStoreIAP] OnGetPurchaseErrorResult, Error callbackType= " + type + ",result = ", result);
		}

		// 구매정보 Response
		private void OnGetPurchaseIntentResult(string purchaseResponse, OneStore.PurchaseData purchaseData)
		{
			// 지금 구매 중인 ProductID와 Response의 ID가 달라서는 안됨.
			if (0 != string.Compare(this._currentProcessingProductData.productID, purchaseData.productId)) {
				// The response wins over the local record: the store's product ID and payload
				// replace it, so the finish call reports what was actually bought.
				Debug.LogError("[OneStoreIAP] OnGetPurchaseIntentResult, _currentPurchaseProductID is not equal to purcahseData.productID.");
				// If nothing was in flight, the record's productID is null or empty, which also
				// differs from the response, so this path fills it from the response.
				this._currentProcessingProductData.SetData(purchaseData.productId, purchaseData.developerPayload);
			}

			// 구매정보에 포함시킴
			this._purchaseDataDictionary.Add(purchaseData.developerPayload, purchaseData);

			// 구매완료
			this._purchaseFinish (this._currentProcessingProductData.productID, purchaseData.purchaseId, purchaseResponse);

			// 구매정보제거
			this._currentProcessingProductData.Clear();
		}//OnGetPurchaseIntentResult

		// 결제처리 Response 에러
		// cf.https://develop.onestore.net/html/sdk.html#_api_1_5_get_purchase_intent
		private void OnGetPurchaseIntentErrorResult(string result)
		{
			// The message stays empty for NeedUpdate and for types matched by no case, so the
			// failure below is reported with an empty message.
			Onestore_IapCallbackManager.CBType type = this._oneStoreIapCallbackManager.GetCBType(result);
			string message = string.Empty;
			switch (type)
			{
				// 업데이트 필요
				case Onestore_IapCallbackManager.CBType.NeedUpdate:
				{
					this.OpenOneStoreUpdateMessagePopoup();
					break;
				} // case NeedUpdate

				case Onestore_IapCallbackManager.CBType.RemoteEx:
				case Onestore_IapCallbackManager.CBType.SecurityEx:
				{
					message = TableUIString.GetUIString(966);
					break;
				} // case RemoteEx

				case Onestore_IapCallbackManager.CBType.Error:
				{
					Onestore_IapCallbackManager.OneStoreErrorCode code = Onestore_IapCallbackManager.OneStoreErrorCode.RESULT_OK;
					string errorMessage = string.Empty;
					if (this._oneStoreIapCallbackManager.GetErrorCode(result, out code, out errorMessage))
					{
						message = errorMessage;
					}
					else
					{
						message = result;
					}
					break;
				} // case Error
			}

			// The failure is always reported and the record cleared, whatever the error type, so a
			// new PurchaseItem can start.
			Debug.LogErrorWithAdditionalData("[OneStoreIAP] OnGetPurchaseIntentErrorResult, Error callbackType= " + type + ",result = ", result);

			// 구매실패
			this._purchaseFailed(this._currentProcessingProductData.productID, message);

			// 구매정보제거
			this._currentProcessingProductData.Clear();
		}

		// 구매완료Response, 구매정보삭제
		private void OnConsumeResult(OneStore.PurchaseData purchaseData)
		{
			// Only logged; the consumed purchase is not removed from the purchase cache.
			Debug.Log("[OneStoreIAP] OnConsumeResult, Consume, productID= " + purchaseData.productId);
		}

		// 구매완료Response, 구매정보삭제
		private void OnConsumeErrorResult(string result)
		{
			// Consumption errors only show popups and log; the cached purchase stays available for
			// another ConsumeItem call.
			Onestore_IapCallbackManager.CBType type = this._oneStoreIapCallbackManager.GetCBType(result);
			string message = string.Empty;
			switch (type)
			{
				// 업데이트 필요
				case Onestore_IapCallbackManager.CBType.NeedUpdate:
				{
					this.OpenOneStoreUpdateMessagePopoup();
					break;
				} // case NeedUpdate

				case Onestore_IapCallbackManager.CBType.RemoteEx:
				case Onestore_IapCallbackManager.CBType.SecurityEx:
				{
					GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
						TableUIString.GetUIString(405) + "_",
						TableUIString.GetUIString(966), 
						string.Empty, null, string.Empty, null);
					break;
				} // case RemoteEx

				case Onestore_IapCallbackManager.CBType.Error:
				{
					Onestore_IapCallbackManager.OneStoreErrorCode code = Onestore_IapCallbackManager.OneStoreErrorCode.RESULT_OK;
					message = string.Empty;
					if (this._oneStoreIapCallbackManager.GetErrorCode(result, out code, out message))
					{
						GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
							TableUIString.GetUIString(405) + "_",
							message, string.Empty, null, string.Empty, null);
					}
					else
					{
						GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
							TableUIString.GetUIString(405) + "_",
							result, string.Empty, null, string.Empty, null); // 파싱 에러시
					}

					break;
				} // case Error
			}//switch

			Debug.LogErrorWithAdditionalData("[OneStoreIAP] OnConsumeErrorResult, Error callbackType= " + type + ",result = ", result);
		}//OnConsumeErrorResult

		// 로그인처리 결과
		private void OnLoginResult(string result)
		{
			// Login can be started from either the billing check or the product-query error popup;
			// the redirect flag tells the two apart on success.
			Onestore_IapCallbackManager.CBType type = this._oneStoreIapCallbackManager.GetCBType(result);
			string message = string.Empty;
			switch (type)
			{
				// 성공 처리
				case Onestore_IapCallbackManager.CBType.Success:
				{
					if (this._isOneStoreServiceConnectButNeedToLogin)
					{
						this._isOneStoreServiceConnectButNeedToLogin = false;

						// This path comes from the product-query error popup, where initialization
						// has already failed, so the scene change restarts the flow.
						SceneChanger.ChangeScene(SceneList.Login, true);
					}
					else
					{
						// Otherwise the login came from the billing check, and the pending
						// purchase continues.
						this.ProcessPurchase();
					}
					break;
				} // case Success

				// 업데이트 필요
				case Onestore_IapCallbackManager.CBType.NeedUpdate:
				{
					// For NeedUpdate, the parsed error message is shown when available; otherwise
					// it falls back to the generic update popup.
					Onestore_IapCallbackManager.OneStoreErrorCode code = Onestore_IapCallbackManager.OneStoreErrorCode.RESULT_OK;
					message = string.Empty;
					if (this._oneStoreIapCallbackManager.GetErrorCode(result, out code, out message))
					{
						GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
							"_" + TableUIString.GetUIString(405) + "_" ,
							message, string.Empty, null, string.Empty, null);
					}
					else
					{
						this.OpenOneStoreUpdateMessagePopoup();
					}
					break;
				} // case NeedUpdate

				case Onestore_IapCallbackManager.CBType.RemoteEx:
				case Onestore_IapCallbackManager.CBType.SecurityEx:
				{
					GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
						"_" + TableUIString.GetUIString(405) + "_" ,
						TableUIString.GetUIString(966), 
						string.Empty, null, string.Empty, null);
					break;
				} // case RemoteEx

				case Onestore_IapCallbackManager.CBType.Error:
				{
					Onestore_IapCallbackManager.OneStoreErrorCode code = Onestore_IapCallbackManager.OneStoreErrorCode.RESULT_OK;
					message = string.Empty;
					if (this._oneStoreIapCallbackManager.GetErrorCode(result, out code, out message))
					{
						GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
							"_" + TableUIString.GetUIString(405) + "_" ,
							message, string.Empty, null, string.Empty, null);
					}
					else
					{
						GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
							"_" + TableUIString.GetUIString(405) + "_" ,
							result,  string.Empty, null, string.Empty, null); // 파싱 에러시
					}

					break;
				} // case Error
			}//switch
		}

		// 월간결제 응답, 현재 사용하지 않음
		// cf.https://develop.onestore.net/html/sdk.html 18.3.21 ManageRecurring API_VERSION 3필요.
		private void OnManageRecurringResult(OneStore.PurchaseData purchaseData)
		{
		}
		// 월간결제 에러 응답, 현재 사용하지 않음.
		private void OnManageRecurringErrorResult(string result)
		{
		}

		// IAP상품ID로 ProductDetail정보 가져옴
		public OneStore.ProductDetail GetProductDetail(string productID)
		{
			// Returns null while no details have arrived, as well as when no entry matches.
			if (this._productDetailList.Count <= 0) {
				return null;
			}

			OneStore.ProductDetail productDetail = null;
			for (int i = 0; i < this._productDetailList.Count; ++i)
			{
				productDetail = this._productDetailList[i];

				// Matches with the same case-sensitive, culture-aware string.Compare used in
				// GetLocalizedPrice; the first match wins.
				if (0 != string.Compare (productDetail.productId, productID))
				{
					continue;
				}

				return productDetail;
			}

			return null;
		}

		// 원스토어 업데이트 알림 팝업
		private void OpenOneStoreUpdateMessagePopoup()
		{
			// Pressing Yes opens the URL through Application.OpenURL and then changes to the Login
			// scene; No only closes the popup.
			GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
				TableUIString.GetUIString(404),
				"최신 버젼의 원스토어 설치가 필요합니다.",
				string.Empty,
				() => { // Yes

					// 마켓 이동 부분
					Application.OpenURL("https://m.onestore.co.kr/mobilepoc/etc/downloadGuide.omp");

					// 씬 교체. "초기화 -> 패치 -> 초기화 -> 로그인" 방식으로 넘어가므로 게임을 실행하지 않는 이상 로그인 화면으로만 이동.
					SceneChanger.ChangeScene(SceneList.Login, true);
			}, string.Empty, null); // No
		}

		// 처리중인 상품정보
		private struct ProcessingProductData
		{
			/// <summary>
			/// Store product ID of the purchase in flight; empty or null means idle.
			/// </summary>
			public string productID;
			/// <summary>
			/// The caller's order ID, which ProcessPurchase sends as the developer payload and
			/// which later serves as the purchase cache key.
			/// </summary>
			public string orderID;

			public void SetData(string productID_, string orderID_)
			{
				productID = productID_;
				orderID = orderID_;
			}

			/// <summary>
			/// Sets both fields to empty strings rather than null; IsProcessing treats both values
			/// as idle.
			/// </summary>
			public void Clear()
			{
				productID = string.Empty;
				orderID = string.Empty;
			}

			public bool IsProcessing()
			{
				// Only productID is checked, so a record with a product but an empty orderID still
				// counts as in flight.
				return !string.IsNullOrEmpty(productID);
			}
		}

	}
}
