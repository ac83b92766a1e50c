using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Opens one or more packs: the pack is shown first, and its open button reveals the gold and
    /// the cards that came out of it (and any gained besides). Closing refreshes the gold and
    /// candy bar unless the caller turns that off to do it itself.
    /// </summary>
    public class PackOpenPopup : PopupBase
    {
        private enum Parts
        {
            kPackUIDirection = 1,
            kGoldLabel = 2,
            kCardSlotParent = 3,
            kOpenButton = 10,
        }

        /// <summary>
        /// Keys of a card slot's children; each child of the card slot parent is one slot.
        /// </summary>
        private enum CardSlotParts
        {
            kCard = 1,
            kQuantityLabel = 2,
        }

        private PackUIDirectionComponent _packUIDirectionComponent;
        private UILabel _goldLabel;
        private GameObject _cardSlotParent;
        private List<InGameCard> _cardList = new List<InGameCard>();
        private List<UILabel> _cardQuantityLabelList = new List<UILabel>();
        private UIButton _openButton;

        private string _packImagePath = string.Empty;
        private string _packSoundName = string.Empty;
        private bool _isAutoFixedUIUpdate = true;

        protected override void OnInitialize()
        {
            _packUIDirectionComponent = GetPart<PackUIDirectionComponent>(Parts.kPackUIDirection);
            _packUIDirectionComponent.Initialize();
            _goldLabel = GetPart<UILabel>(Parts.kGoldLabel);

            _cardSlotParent = GetPart<GameObject>(Parts.kCardSlotParent);
            SortedDictionary<int, GameObject> cardSlotDictionary = new SortedDictionary<int, GameObject>(TREE.GetChildList<GameObject>(_cardSlotParent));
            foreach (KeyValuePair<int, GameObject> cardSlot in cardSlotDictionary)
            {
                Dictionary<int, GameObject> cardSlotParts = TREE.GetChildList<GameObject>(cardSlot.Value);
                _cardList.Add(cardSlotParts[(int)CardSlotParts.kCard].GetComponent<InGameCard>());
                _cardQuantityLabelList.Add(cardSlotParts[(int)CardSlotParts.kQuantityLabel].GetComponent<UILabel>());
            }

            _openButton = GetPart<UIButton>(Parts.kOpenButton);
            EventDelegate.Add(_openButton.onClick, OpenButtonClick);
        }

        /// <summary>
        /// Clears what the last opening set, so the setters are called after this.
        /// </summary>
        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            _packImagePath = string.Empty;
            _packSoundName = string.Empty;
            _isAutoFixedUIUpdate = true;
        }

        public override void ClosePopup()
        {
            if (isOpen && _isAutoFixedUIUpdate)
            {
                MonoSingleton<FixedUI>.instance.UpdateUIData();
            }

            base.ClosePopup();
        }

        public void SetPackImagePath(string packImagePath)
        {
            _packImagePath = packImagePath;
        }

        public void SetPackSoundName(string packSoundName)
        {
            _packSoundName = packSoundName;
        }

        public void SetAutoFixedUIUpdate(bool isAutoFixedUIUpdate)
        {
            _isAutoFixedUIUpdate = isAutoFixedUIUpdate;
        }

        /// <summary>
        /// Without an image path set, the pack shows the first pack shop item's image and sound.
        /// Cards are the Card products of both lists; with isCombine the copies of one card make
        /// one slot. A kingdom's cards are not the user's, so they show level 1; the user's own
        /// show the level the user has.
        /// </summary>
        public void SetInfo(List<int> packShopItemTableNoList, List<ProductData> productDataListFromPack, List<ProductData> additionalGainProductDataList, bool isKingdom, bool isCombine)
        {
            if (FENNODEXUtil.HasStringValue(_packImagePath) || packShopItemTableNoList == null || packShopItemTableNoList.Count == 0)
            {
                _packUIDirectionComponent.SetPackSoundName(_packSoundName);
                _packUIDirectionComponent.SetPackImagePath(_packImagePath);
            }
            else
            {
                _packUIDirectionComponent.SetPackSoundName(packShopItemTableNoList[0]);
                _packUIDirectionComponent.SetPackImagePath(packShopItemTableNoList[0]);
            }

            List<ProductData> productDataList = new List<ProductData>();
            if (productDataListFromPack != null)
            {
                productDataList.AddRange(productDataListFromPack);
            }
            if (additionalGainProductDataList != null)
            {
                productDataList.AddRange(additionalGainProductDataList);
            }

            int gold = 0;
            List<ProductData> cardProductList = new List<ProductData>();
            List<int> cardQuantityList = new List<int>();
            for (int i = 0; i < productDataList.Count; ++i)
            {
                ProductData productData = productDataList[i];
                if (productData.wealthType == WealthType.Gold)
                {
                    gold += productData.deltaQuantity;
                    continue;
                }

                if (productData.wealthType != WealthType.Card)
                {
                    continue;
                }

                int combineIndex = isCombine ? cardProductList.FindIndex((ProductData cardProduct) => cardProduct.subValue == productData.subValue) : -1;
                if (combineIndex >= 0)
                {
                    cardQuantityList[combineIndex] += productData.deltaQuantity;
                }
                else
                {
                    cardProductList.Add(productData);
                    cardQuantityList.Add(productData.deltaQuantity);
                }
            }

            _goldLabel.text = Util.GetPriceStringFromValue(gold);

            // Slots beyond the cards are hidden; cards beyond the slots are not shown.
            for (int i = 0; i < _cardList.Count; ++i)
            {
                bool hasCard = i < cardProductList.Count;
                _cardList[i].transform.parent.gameObject.SetActive(hasCard);
                if (hasCard == false)
                {
                    continue;
                }

                CardData userCardData = isKingdom ? null : GSingleton<StorageUser>.instance.GetCardData(cardProductList[i].no);
                _cardList[i].SetDataForTableNo(cardProductList[i].no, (int)cardProductList[i].subValue, userCardData == null ? 1 : userCardData.level);
                _cardQuantityLabelList[i].text = "x " + cardQuantityList[i].ToString();
            }

            SetContentsActive(false);
        }

        private void OpenButtonClick()
        {
            SetContentsActive(true);
        }

        private void SetContentsActive(bool isActive)
        {
            _packUIDirectionComponent.gameObject.SetActive(!isActive);
            _openButton.gameObject.SetActive(!isActive);
            _goldLabel.gameObject.SetActive(isActive);
            _cardSlotParent.SetActive(isActive);
        }
    }
}
