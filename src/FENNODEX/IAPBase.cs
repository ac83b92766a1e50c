/*
 * Sets the contract for a store-specific purchase module. IAPManager hands a subclass the product
 * ID table and three callbacks through SetBaseData, then calls Initialize. The subclass reports
 * back through InitializationFinish and the protected purchase delegates.
 */
using UnityEngine;

namespace FENNODEX
{
	public abstract class IAPBase : MonoBehaviour
	{
		private TableCustomDataManager.ShopIAPProductIDData _shopIAPProductIDData;
		private IAPManager.InitializationgFinish _initializationFinish;
		protected IAPManager.PurchaseFailed _purchaseFailed;
		protected IAPManager.PurchaseFinish _purchaseFinish;

		protected TableCustomDataManager.ShopIAPProductIDData shopIAPProductIDData
		{
			get { return this._shopIAPProductIDData; }
		}

		public void SetBaseData(TableCustomDataManager.ShopIAPProductIDData shopIAPProductIDData_,
								IAPManager.InitializationgFinish initializationFinish_,
								IAPManager.PurchaseFailed purchaseFailed_,
								IAPManager.PurchaseFinish purchaseFinished_)
		{
			this._shopIAPProductIDData = shopIAPProductIDData_;
			this._initializationFinish = initializationFinish_;
			this._purchaseFailed = purchaseFailed_;
			this._purchaseFinish = purchaseFinished_;
		}

		/// <summary>
		/// Clearing the delegate after the call means each SetBaseData call delivers at most one
		/// initialization result to the manager.
		/// </summary>
		protected void InitializationFinish(bool isSuccess)
		{
			if(this._initializationFinish != null)
			{
				this._initializationFinish(isSuccess);
			}

			this._initializationFinish = null;
		}

		public abstract void Initialize();

		public abstract string GetLocalizedPrice(string productID);

		public abstract bool IsPurchaseAble(string productID);

		public abstract void PurchaseItem(string productID, string orderID);

		public abstract void ConsumeItem(string productID, string orderID);
	}
}
