using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The shop: the item packs and special item packs the server lists (StorageShop), one slot
    /// each (the slots are the children of the two slot parts, in key order). A cash pack is
    /// bought through the store (IAPManager); a booster pack is confirmed in
    /// ShopBuyBoosterPackPopup and any other pack in a message popup, then bought for gold or
    /// candy. What a purchase gives is played by a ProductDirectingComponent.
    /// </summary>
    public class ShopView : ContentsUIBase
    {
        private const string SOUND_PATH = "Sound/Se/";

        private enum Parts
        {
            kItemPackSlotParent = 1,
            kSpecialItemPackSlotParent = 2,
        }

        /// <summary>
        /// A pack the user chose to buy and the price shown for it.
        /// </summary>
        public class ShopBuyItemData
        {
            private TableShopItemPackData _shopItemPackTableData;
            public TableShopItemPackData shopItemPackTableData { get { return _shopItemPackTableData; } }

            private int _increasedWealthValue;
            public int increasedWealthValue { get { return _increasedWealthValue; } }

            public ShopBuyItemData(TableShopItemPackData shopItemPackTableData, int increasedWealthValue)
            {
                _shopItemPackTableData = shopItemPackTableData;
                _increasedWealthValue = increasedWealthValue;
            }
        }

        /// <summary>
        /// One pack on sale: its name, image, price with the currency's icon, and the mark of a
        /// pack bought up to its limit.
        /// </summary>
        private class ShopItemPackSlot
        {
            private enum SlotParts
            {
                kNameLabel = 1,
                kImageTexture = 2,
                kPriceLabel = 3,
                kWealthTypeSprite = 4,
                kSoldOutObject = 5,
            }

            private GameObject _rootObject;
            private UILabel _nameLabel;
            private UITexture _imageTexture;
            private UILabel _priceLabel;
            private UISprite _wealthTypeSprite;
            private GameObject _soldOutObject;

            private ShopItemPackData _shopItemPackData;
            public ShopItemPackData shopItemPackData { get { return _shopItemPackData; } }
            public Vector3 position { get { return _rootObject.transform.position; } }

            public ShopItemPackSlot(GameObject rootObject, Action<ShopItemPackSlot> clickAction)
            {
                _rootObject = rootObject;

                Dictionary<int, GameObject> slotParts = TREE.GetChildList<GameObject>(_rootObject);
                _nameLabel = slotParts[(int)SlotParts.kNameLabel].GetComponent<UILabel>();
                _imageTexture = slotParts[(int)SlotParts.kImageTexture].GetComponent<UITexture>();
                _priceLabel = slotParts[(int)SlotParts.kPriceLabel].GetComponent<UILabel>();
                _wealthTypeSprite = slotParts[(int)SlotParts.kWealthTypeSprite].GetComponent<UISprite>();
                _soldOutObject = slotParts[(int)SlotParts.kSoldOutObject];

                EventDelegate.Add(_rootObject.GetComponent<UIButton>().onClick, () => clickAction(this));
            }

            /// <summary>
            /// A pack the shop table does not hold hides the slot.
            /// </summary>
            public void SetData(ShopItemPackData shopItemPackData)
            {
                _shopItemPackData = shopItemPackData;
                TableShopItemPackData shopItemPackTableData = (shopItemPackData == null) ? null : TableShopItemPack.GetData(shopItemPackData.tableNo);
                _rootObject.SetActive(shopItemPackTableData != null);
                if (shopItemPackTableData == null)
                {
                    return;
                }

                _nameLabel.text = shopItemPackTableData.packageName;
                _imageTexture.mainTexture = ResourceLoader.LoadResource<Texture>(shopItemPackTableData.shopUIRoute + shopItemPackTableData.imageName);

                // Cash packs show the store's price; the others their gold or candy price.
                bool isCash = shopItemPackTableData.wealthType == WealthType.Cash;
                _priceLabel.text = isCash ? MonoSingleton<IAPManager>.instance.GetProductLocalizedPrice(shopItemPackTableData.no) : Util.GetPriceStringFromValue(shopItemPackTableData.wealthValue);

                bool hasWealthSprite = !isCash && PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME.ContainsKey(shopItemPackTableData.wealthType);
                _wealthTypeSprite.gameObject.SetActive(hasWealthSprite);
                if (hasWealthSprite)
                {
                    _wealthTypeSprite.spriteName = PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[shopItemPackTableData.wealthType];
                }

                _soldOutObject.SetActive(IsSoldOut(shopItemPackData, shopItemPackTableData));
            }
        }

        private List<ShopItemPackSlot> _itemPackSlotList = new List<ShopItemPackSlot>();
        private List<ShopItemPackSlot> _specialItemPackSlotList = new List<ShopItemPackSlot>();
        private ProductDirectingComponent _productDirectingComponent;
        private Vector3 _directingStartPosition = Vector3.zero;

        #region Static
        /// <summary>
        /// Ads are locked until the tutorial passes the win count the init table sets for them.
        /// </summary>
        public static bool IsAdLock()
        {
            return MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo <= TableInitTable.GetAdvertisementTutorialWinCount(1);
        }

        /// <summary>
        /// Whether the shop item can be taken now: it is sold out while today's count has reached
        /// the item's gain count and the count's reset time (paidDateTime) has not passed. Without
        /// a count the item is free to take and paidDateTime is now.
        /// </summary>
        public static bool IsAbleUI(int shopItemTableNo, out bool isSoldOut, out DateTime paidDateTime)
        {
            isSoldOut = false;
            paidDateTime = GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);

            ShopItemLimitData shopItemLimitData = GSingleton<StorageUser>.instance.GetShopItemLimitData(shopItemTableNo);
            if (shopItemLimitData == null || TableShopItem.GetData(shopItemTableNo) == null)
            {
                return true;
            }

            if (string.IsNullOrEmpty(shopItemLimitData.resetTime) == false)
            {
                paidDateTime = Util.ConvertUnixTimeToDateTime(shopItemLimitData.resetTime);
            }

            isSoldOut = shopItemLimitData.count >= TableShopItem.GetAbleToGainCount(shopItemTableNo)
                && GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, paidDateTime) == false;

            return isSoldOut == false;
        }

        /// <summary>
        /// Bought up to the pack's limit (0 or less is none) and still inside its refresh time.
        /// </summary>
        private static bool IsSoldOut(ShopItemPackData shopItemPackData, TableShopItemPackData shopItemPackTableData)
        {
            if (shopItemPackTableData.limitValue <= 0 || shopItemPackData.buyCount < shopItemPackTableData.limitValue)
            {
                return false;
            }

            return string.IsNullOrEmpty(shopItemPackData.nextRefreshTime) ||
                GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, Util.ConvertUnixTimeToDateTime(shopItemPackData.nextRefreshTime)) == false;
        }
        #endregion

        protected override void OnInitialize()
        {
            foreach (GameObject slotObject in new SortedDictionary<int, GameObject>(TREE.GetChildList<GameObject>(parts[(int)Parts.kItemPackSlotParent])).Values)
            {
                _itemPackSlotList.Add(new ShopItemPackSlot(slotObject, SlotClick));
            }

            foreach (GameObject slotObject in new SortedDictionary<int, GameObject>(TREE.GetChildList<GameObject>(parts[(int)Parts.kSpecialItemPackSlotParent])).Values)
            {
                _specialItemPackSlotList.Add(new ShopItemPackSlot(slotObject, SlotClick));
            }

            _productDirectingComponent = gameObject.AddComponent<ProductDirectingComponent>();
        }

        /// <summary>
        /// Shows the shop as stored, asks the server for the latest and shows that; with the store
        /// module on, the store is made ready for cash packs.
        /// </summary>
        public override void OpenView()
        {
            base.OpenView();

            if (GSingleton<PJConfigHandler>.instance.IsIAPModuleOn())
            {
                MonoSingleton<IAPManager>.instance.Initialize();
                MonoSingleton<IAPManager>.instance.SetShopDisableItemAction(ShopDisableItemAction);
            }

            SetUI();
            GSingleton<GameInfoNetManager>.instance.RequestShopInfo(SetUI);
        }

        private void SetUI()
        {
            SetSlots(_itemPackSlotList, GSingleton<StorageShop>.instance.itemPackDataList);
            SetSlots(_specialItemPackSlotList, GSingleton<StorageShop>.instance.specialItemPackDataList);
        }

        /// <summary>
        /// Slots beyond the packs are hidden; packs beyond the slots are not shown.
        /// </summary>
        private void SetSlots(List<ShopItemPackSlot> slotList, List<ShopItemPackData> shopItemPackDataList)
        {
            for (int i = 0; i < slotList.Count; ++i)
            {
                slotList[i].SetData(i < shopItemPackDataList.Count ? shopItemPackDataList[i] : null);
            }
        }

        /// <summary>
        /// The server took a pack off sale between listing and buying: the shop is fetched again.
        /// </summary>
        private void ShopDisableItemAction(int shopItemPackTableNo)
        {
            GSingleton<GameInfoNetManager>.instance.RequestShopInfo(SetUI);
        }

        private void SlotClick(ShopItemPackSlot slot)
        {
            TableShopItemPackData shopItemPackTableData = TableShopItemPack.GetData(slot.shopItemPackData.tableNo);
            if (IsSoldOut(slot.shopItemPackData, shopItemPackTableData))
            {
                ResourceLoader.PlayEffectSound(SOUND_PATH, "failure_sound");
                return;
            }

            _directingStartPosition = slot.position;

            if (shopItemPackTableData.wealthType == WealthType.Cash)
            {
                // As the refund popup does it: with the store module off, cash packs are not sold.
                if (GSingleton<PJConfigHandler>.instance.IsIAPModuleOn() == false)
                {
                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableContentsClientError.GetMessage(10), string.Empty, null);
                    return;
                }

                MonoSingleton<IAPManager>.instance.SetShopGetItemPackDirectionAction(ItemPackDirecting);
                MonoSingleton<IAPManager>.instance.BuyProduct(shopItemPackTableData.no);
                return;
            }

            List<int> packShopItemTableNoList = null;
            List<int> packTableNoList = null;
            FENNODEXUtil.SetShopItemPackTableNoList(shopItemPackTableData.no, out packShopItemTableNoList, out packTableNoList);
            if (packTableNoList.Count > 0)
            {
                ShopBuyBoosterPackPopup shopBuyBoosterPackPopup = PopupBase.GetPopup<ShopBuyBoosterPackPopup>(UIPopupNo.kShopBuyBoosterPackPopup);
                shopBuyBoosterPackPopup.OpenPopup(true);
                shopBuyBoosterPackPopup.SetData(shopItemPackTableData, shopItemPackTableData.wealthValue);
                shopBuyBoosterPackPopup.SetAction(BuyItemPack);
                return;
            }

            string description = Util.StringFormat(shopItemPackTableData.packageName, "\n", Util.GetPriceStringFromValue(shopItemPackTableData.wealthValue), " ", FENNODEXUtil.GetWealthName(shopItemPackTableData.wealthType));
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(404), description, TableUIString.GetUIString(311),
                () => BuyItemPack(new ShopBuyItemData(shopItemPackTableData, shopItemPackTableData.wealthValue), packShopItemTableNoList));
        }

        /// <summary>
        /// Gold and candy prices are checked here first; a short balance only plays a toast.
        /// </summary>
        private void BuyItemPack(ShopBuyItemData shopBuyItemData, List<int> packShopItemTableNoList)
        {
            WealthType wealthType = shopBuyItemData.shopItemPackTableData.wealthType;
            if ((wealthType == WealthType.Gold || wealthType == WealthType.Candy) &&
                GSingleton<StorageUser>.instance.GetUserWealthQuantity(wealthType) < (ulong)shopBuyItemData.increasedWealthValue)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(wealthType)), SOUND_PATH, "failure_sound");
                return;
            }

            GSingleton<GameInfoNetManager>.instance.RequestShopBuyItemPack(shopBuyItemData.shopItemPackTableData.no, ItemPackDirecting);
        }

        /// <summary>
        /// Plays what a purchase gave from the slot bought, then redraws the shop.
        /// </summary>
        private void ItemPackDirecting(int shopItemPackTableNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack)
        {
            _productDirectingComponent.StartDirecting(shopItemPackTableNo, productDataList, productDataListFromPack, _directingStartPosition, SetUI);
        }
    }
}
