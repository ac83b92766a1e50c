/*
 * Lists the voided purchases held in user storage and lets the user buy each one again through the
 * IAP manager, with links to the terms of service and contact pages. Opening locks the back button
 * and draws the list at once. It also starts a coroutine that redraws the list once the IAP
 * manager has finished initialising. Each redraw starts a watcher that polls the voided-purchase
 * count: when the count changes, it redraws if the count is still positive and closes the popup
 * otherwise. ClosePopup releases the back-button lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class WithdrawRefundPopup : QUADABEX.PopupBase
    {
        private enum Parts
        {
            TermsButton = 1,
            ContectButton,

            CanceledItemListParent = 11,
        }

        private enum CanceledItemParts
        {
            Name = 1,
            BuyButton,
        }

        /// <summary>
        /// Prefab for one list row; its children are reached through CanceledItemParts keys.
        /// </summary>
        private readonly string CANCELED_ITEM_PREFAB = "SimpleInfo/WithdrawRefundItem";

        private UIButton _termsBtn;
        private UIButton _contectBtn;

        private UIScrollView _canceledItemsScrollView;
        private UIGrid _canceledItemsGrid;
        /// <summary>
        /// A row pool that only grows: rows beyond the current count are hidden, not destroyed, and
        /// are reused on later redraws.
        /// </summary>
        private List<CanceledItem> _canceledItemList;

        /// <summary>
        /// The count seen at the last redraw; CheckRefundItemData compares against it to notice a
        /// change.
        /// </summary>
        private int _refundItemCount = 0;

        private bool _isIapInitialize = false;

        /// <summary>
        /// Cached references into one row: the name label, the repurchase button, and the price
        /// label found under that button.
        /// </summary>
        private class CanceledItem
        {
            public GameObject gameObject;
            public UILabel nameLabel;
            public UIButton buyBtn;
            public UILabel priceLabel;
        }

        protected override void OnInitialize()
        {
            _termsBtn = GetPart<UIButton>(Parts.TermsButton);
            EventDelegate.Add(_termsBtn.onClick, TermsButtonClick);

            _contectBtn = GetPart<UIButton>(Parts.ContectButton);
            EventDelegate.Add(_contectBtn.onClick, ContectButtonClick);

            _canceledItemsScrollView = GetPart<GameObject>(Parts.CanceledItemListParent).GetComponent<UIScrollView>();
            _canceledItemsGrid = _canceledItemsScrollView.GetComponentInChildren<UIGrid>();

            _canceledItemList = new List<CanceledItem>();
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            // Runs until the IAP manager reports that it is initialised, then redraws so the rows
            // pick up the manager's localized prices.
            StartCoroutine("IapInitializeChecker");

            SetDataAndUI();

            // This lock is paired with the unlock in ClosePopup.
            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.SetLock(true);
        }

        public override void ClosePopup()
        {
            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.SetLock(false);

            base.ClosePopup();
        }
        
        private void SetDataAndUI()
        {
            _refundItemCount = GSingleton<StorageUser>.instance.GetVoidedPurchasesCount();

            // Creates rows only for the shortfall; for example, 2 existing rows and 5 voided
            // purchases create rows 2, 3 and 4.
            for (int i = _canceledItemList.Count; i < _refundItemCount; i++)
            {
                var item = new CanceledItem();

                var itemObj = QUADABEX.ResourceLoader.CreatePrefab(CANCELED_ITEM_PREFAB, _canceledItemsGrid.transform);
                var childs = TREE.GetChildList<GameObject>(itemObj);

                item.gameObject = itemObj;
                item.nameLabel = childs[(int)CanceledItemParts.Name].GetComponent<UILabel>();
                item.buyBtn = childs[(int)CanceledItemParts.BuyButton].GetComponent<UIButton>();
                item.priceLabel = item.buyBtn.GetComponentInChildren<UILabel>();

                _canceledItemList.Add(item);
            }

            int index = 0;
            // Rows are filled in enumeration order. Key is the order ID and Value is the shop item
            // pack number, and both are passed on to RepurchaseButtonClick.
            var iter = GSingleton<StorageUser>.instance.GetVoidedPurchasesEnumerator();
            while (iter.MoveNext() == true)
            {
                _canceledItemList[index].gameObject.SetActive(true);

                _canceledItemList[index].nameLabel.text = QUADABEX.TableShopItemPack.GetPackageName(iter.Current.Value);
                _canceledItemList[index].priceLabel.text = QUADABEX.MonoSingleton<IAPManager>.instance.GetProductLocalizedPrice(iter.Current.Value);

                // Clearing first stops a reused row from keeping the delegate of the purchase it
                // showed before.
                _canceledItemList[index].buyBtn.onClick.Clear();
                var eventDelegate = UI.MakeEventDelegate(this, "RepurchaseButtonClick", iter.Current.Key, iter.Current.Value);
                EventDelegate.Add(_canceledItemList[index].buyBtn.onClick, eventDelegate);

                index++;
            }

            // Hides the leftover pooled rows; for example, 5 rows and 3 purchases hides rows 3 and
            // 4.
            for (int i = index; i < _canceledItemList.Count; i++)
            {
                _canceledItemList[i].gameObject.SetActive(false);
            }

            // The grid is repositioned after the visibility changes, so the layout follows the
            // active rows.
            _canceledItemsGrid.Reposition();

            // Restarted on each redraw so the watcher compares against the freshly stored count.
            StartCoroutine("CheckRefundItemData");
        }

        private IEnumerator IapInitializeChecker()
        {
            // Polls once a second until initialisation completes, then redraws once.
            while (QUADABEX.MonoSingleton<IAPManager>.instance.isInitialize == false)
            {
                yield return QUADABEX.YieldUtil.GetWaitForSeconds(1f);
            }

            SetDataAndUI();
        }

        private IEnumerator CheckRefundItemData()
        {
            while (true)
            {
                // Leaves the loop only when the count differs from the one stored at the last
                // redraw; the check runs every 0.1 seconds.
                if (_refundItemCount != GSingleton<StorageUser>.instance.GetVoidedPurchasesCount()) break;

                yield return QUADABEX.YieldUtil.GetWaitForSeconds(0.1f);
            }

            // A count that is still positive triggers a redraw, which starts a new watcher; a
            // count of zero closes the popup.
            if (GSingleton<StorageUser>.instance.GetVoidedPurchasesCount() > 0)
            {
                SetDataAndUI();
                yield break;
            }

            ClosePopup();
        }
        
        private void TermsButtonClick()
        {
            var settingLanguageData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            // Opens the terms page for the current localization, and does nothing when the
            // language setting data is missing.
            if (settingLanguageData == null) return;
            var url = settingLanguageData.GetLocalizingPageLink(TableSingleton<QUADABEX.StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kTermsOfService);
            UnityEngine.Application.OpenURL(url);
        }

        private void ContectButtonClick()
        {
            var settingLanguageData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            // Opens the contact page the same way, returning early when the setting data is
            // missing.
            if (settingLanguageData == null) return;
            var url = settingLanguageData.GetLocalizingPageLink(TableSingleton<QUADABEX.StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kContact);
            UnityEngine.Application.OpenURL(url);
        }

        private void RepurchaseButtonClick(string orderID, int shopItemPackTableNo)
        {
            // Repurchase is refused with an error popup when the config turns the IAP module off
            // or the IAP manager is not yet initialised. Only after both checks pass is BuyProduct
            // called with the pack number and the original order ID.
            if (GSingleton<PJConfigHandler>.instance.IsIAPModuleOn() == false)
            {
                GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(10), string.Empty, null);
                return;
            }

            if (QUADABEX.MonoSingleton<IAPManager>.instance.isInitialize == false)
            {
                GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(27), string.Empty, null);
                return;
            }

            QUADABEX.MonoSingleton<IAPManager>.instance.BuyProduct(shopItemPackTableNo, orderID);
        }
    }
}
