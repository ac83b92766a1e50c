/*
 * Shows the purchase confirmation for a booster pack and passes the purchase on to a callback.
 * SetData stores the pack row and price, expands the pack number into two lists (shop item numbers
 * and booster pack numbers), fills the contents widget and calls SetUI. SetUI shows the name,
 * image and price, colors the price red when the user cannot afford it, and plays the pack's
 * sound. A buy click may first warn that gold is over its limit; after that it closes the popup
 * and gives the callback from SetAction a ShopBuyItemData and the shop item number list.
 */
using QUADABEX;
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class ShopBuyBoosterPackPopup : PopupBase
    {
        enum Parts
        {
            kSeasonName = 1,
            kBoosterName = 2,
            kBoosterPackImage = 3,
            kBoosterPackContainInfo = 4,
            kBuyButton = 10,
        }

        /// <summary>
        /// Indices into the child list of the buy button object.
        /// </summary>
        enum BuyButtonParts
        {
            kWealthType = 1,
            kWealthValue = 2,
        }

        /// <summary>
        /// Folder prefix passed with the sound name when the pack's effect sound is played.
        /// </summary>
        const string SOUND_PATH = "Sound/Se/";
        UILabel _seasonName;
        UILabel _boosterName;
        UITexture _boosterPackImage;
        BoosterPackContainInfo _boosterPackContainInfo;
        UISprite _wealthType;
        UILabel _wealthValueLabel;

        // data
        TableShopItemPackData _shopItemPackTableData;
        /// <summary>
        /// The price that is shown, compared with the user's gold or candy, and passed unchanged
        /// into ShopBuyItemData.
        /// </summary>
        int _increasedWealthValue;

        /// <summary>
        /// Both lists are replaced through the out parameters on every SetData. The empty starting
        /// lists remain only if SetData never gets past its null check.
        /// </summary>
        List<int> _boosterPackTableNoList = new List<int>();
        List<int> _boosterPackShopItemTableNoList = new List<int>();

        // action
        System.Action<ShopView.ShopBuyItemData, List<int>> _buyButtonClickAction;


        protected override void OnInitialize()
        {
            _seasonName = GetPart<UILabel>(Parts.kSeasonName);
            _boosterName = GetPart<UILabel>(Parts.kBoosterName);
            _boosterPackImage = GetPart<UITexture>(Parts.kBoosterPackImage);
            _boosterPackContainInfo = GetPart<BoosterPackContainInfo>(Parts.kBoosterPackContainInfo);

            var buyButttonObject = GetPart<GameObject>(Parts.kBuyButton);
            var buyButtonParts = TREE.GetChildList<GameObject>(buyButttonObject);
            _wealthType = buyButtonParts[(int)BuyButtonParts.kWealthType].GetComponent<UISprite>();
            _wealthValueLabel = buyButtonParts[(int)BuyButtonParts.kWealthValue].GetComponent<UILabel>();
            var buyButtonComponent = buyButttonObject.GetComponent<UIButton>();
            EventDelegate.Add(buyButtonComponent.onClick, BuyButtonClick);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        public void SetAction(System.Action<ShopView.ShopBuyItemData, List<int>> buyButtonAction)
        {
            _buyButtonClickAction = buyButtonAction;
        }

        public void SetData(TableShopItemPackData shopItemPackTableData, int increasedWealthValue)
        {
            _shopItemPackTableData = shopItemPackTableData;
            _increasedWealthValue = increasedWealthValue;

            // A null row still overwrites both stored fields but leaves the UI as it was.
            if (_shopItemPackTableData == null)
            {
                Debug.LogError("[ShopBuyBoosterPackPopup] SetData, _shopItemPackData is null");
                return;
            }

            // The pack number is expanded into the shop item numbers, which go to the buy
            // callback, and the booster pack numbers, which go to the contents widget.
            FENNODEXUtil.SetShopItemPackTableNoList(_shopItemPackTableData.no, out _boosterPackShopItemTableNoList, out _boosterPackTableNoList);

            _boosterPackContainInfo.SetData(_boosterPackTableNoList);

            SetUI();
        }

        void SetUI()
        {
            _seasonName.text = FENNODEXUtil.GetTierName(StorageUser.instance.userData.tier);
            _boosterName.text = _shopItemPackTableData.packageName;
            
            string shopItemTableImagePath = _shopItemPackTableData.shopUIRoute + _shopItemPackTableData.imagePackName;
            _boosterPackImage.mainTexture = ResourceLoader.LoadResource<Texture>(shopItemTableImagePath);

            // Finds the largest shop item number in the pack; for {1201, 1305, 1250} it is 1305.
            // The sound comes from that row. Because the search starts at 0, an empty list looks
            // up row 0, and if that row is missing no sound plays.
            int maxShopItemTableNo = 0;
            for (int i = 0; i < _boosterPackShopItemTableNoList.Count; i++)
                maxShopItemTableNo = (maxShopItemTableNo > _boosterPackShopItemTableNoList[i]) ? maxShopItemTableNo : _boosterPackShopItemTableNoList[i];

            var shopItemTableData = TableShopItem.GetData(maxShopItemTableNo);
            string soundName = string.Empty;
            if (shopItemTableData != null)
                soundName = shopItemTableData.soundName;

            if (FENNODEXUtil.HasStringValue(soundName))
                ResourceLoader.PlayEffectSound(SOUND_PATH, soundName);

            // The sprite name is looked up by currency type. An empty name hides the currency
            // icon.
            string wealthSpriteName = PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[_shopItemPackTableData.wealthType];
            bool wealthTypeActive = string.IsNullOrEmpty(wealthSpriteName) == false;

            _wealthType.spriteName = wealthSpriteName;
            _wealthType.gameObject.SetActive(wealthTypeActive);

            string wealthValue = string.Empty;
            // Cash prices come as a localized store price for the pack number. Other currencies
            // are formatted from _increasedWealthValue.
            if (_shopItemPackTableData.wealthType == WealthType.Cash)
                wealthValue = IAPManager.instance.GetProductLocalizedPrice(_shopItemPackTableData.no);
            else
                wealthValue = Util.GetPriceStringFromValue(_increasedWealthValue);

            // This check is also false when a parent object is inactive, so padding can be added
            // even if the icon's own object is active.
            if(_wealthType.gameObject.activeInHierarchy == false)   //Shop Event Popup - Using Crystal
            {
                wealthValue += "     ";
            }

            _wealthValueLabel.text = wealthValue;

            // Only gold and candy are checked against the balance, and any other currency counts
            // as affordable. With 900 gold and a price of 1000, the price turns red.
            bool enoughWealth = true;
            switch (_shopItemPackTableData.wealthType)
            {
                case WealthType.Gold:
                    enoughWealth = StorageUser.instance.gold >= (ulong)_increasedWealthValue;
                    break;
                case WealthType.Candy:
                    enoughWealth = StorageUser.instance.candy >= (ulong)_increasedWealthValue;
                    break;
            }
            _wealthValueLabel.color = enoughWealth ? Color.white : Color.red;
        }

        void PlayPackSound()
        {
            
        }

        void BuyButtonClick()
        {
            if (_boosterPackContainInfo == null)
                return;

            // If gold is already over its limit, a yes/no warning appears: yes continues to
            // BuyButtonAction and the other choice closes this popup. Otherwise the purchase goes
            // ahead at once.
            bool isOverGoldLimit = FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Gold, StorageUser.instance.GetUserWealthQuantity(WealthType.Gold));

            if (isOverGoldLimit)
                GlobalMessagePopup.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), TableUIString.GetUIString(750), string.Empty, BuyButtonAction, string.Empty, ClosePopup);
            else
                BuyButtonAction();
        }

        void BuyButtonAction()
        {
            // The popup closes first. The callback then receives the stored row, the price and the
            // shop item numbers from the last SetData.
            ClosePopup();

            if(_buyButtonClickAction != null)
            {
                var buyItemData = new ShopView.ShopBuyItemData(_shopItemPackTableData, _increasedWealthValue);
                _buyButtonClickAction(buyItemData, _boosterPackShopItemTableNoList);
            }
        }
    }
}
