using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The shop as the server last sent it ("shop" of my-info and of shop/info): the item packs
    /// on sale, the cards on sale and the special item packs, each with what the user bought.
    /// </summary>
    public class StorageShop : GSingleton<StorageShop>
    {
        private List<ShopItemPackData> _itemPackDataList = new List<ShopItemPackData>();
        public List<ShopItemPackData> itemPackDataList { get { return _itemPackDataList; } }

        private List<ShopCardData> _cardDataList = new List<ShopCardData>();
        public List<ShopCardData> cardDataList { get { return _cardDataList; } }

        private List<ShopItemPackData> _specialItemPackDataList = new List<ShopItemPackData>();
        public List<ShopItemPackData> specialItemPackDataList { get { return _specialItemPackDataList; } }

        private bool _isNewSpecialItemPackExposed = false;
        /// <summary>
        /// A special item pack appeared that the user has not seen in the shop yet; the lobby's
        /// shop button shows its own mark for it until the shop opens.
        /// </summary>
        public bool isNewSpecialItemPackExposed
        {
            get { return _isNewSpecialItemPackExposed; }
            set { _isNewSpecialItemPackExposed = value; }
        }

        public void ClearFlag()
        {
            _isNewSpecialItemPackExposed = false;
        }

        /// <summary>
        /// Replaces the lists with the reply's "itemPacks", "cards" and "specialItemPacks"; a
        /// missing key empties its list. With isCheckNewSpecialItemPack a special pack whose table
        /// number was not listed before raises isNewSpecialItemPackExposed.
        /// </summary>
        public void SetShopData(HTTPResponse shopResponse, bool isCheckNewSpecialItemPack)
        {
            Dictionary<string, HTTPResponse> shopDictionary = shopResponse.DecodeDic();

            _itemPackDataList.Clear();
            if (shopDictionary.ContainsKey("itemPacks"))
            {
                HTTPResponse[] itemPackResponses = shopDictionary["itemPacks"].DecodeArr();
                for (int i = 0; i < itemPackResponses.Length; ++i)
                {
                    _itemPackDataList.Add(ShopItemPackData.Decode(itemPackResponses[i]));
                }
            }

            _cardDataList.Clear();
            if (shopDictionary.ContainsKey("cards"))
            {
                HTTPResponse[] cardResponses = shopDictionary["cards"].DecodeArr();
                for (int i = 0; i < cardResponses.Length; ++i)
                {
                    _cardDataList.Add(ShopCardData.Decode(cardResponses[i]));
                }
            }

            List<ShopItemPackData> prevSpecialItemPackDataList = new List<ShopItemPackData>(_specialItemPackDataList);
            _specialItemPackDataList.Clear();
            if (shopDictionary.ContainsKey("specialItemPacks"))
            {
                HTTPResponse[] specialItemPackResponses = shopDictionary["specialItemPacks"].DecodeArr();
                ShopItemPackData specialItemPackData = null;
                for (int i = 0; i < specialItemPackResponses.Length; ++i)
                {
                    specialItemPackData = ShopItemPackData.Decode(specialItemPackResponses[i]);
                    _specialItemPackDataList.Add(specialItemPackData);

                    if (isCheckNewSpecialItemPack && prevSpecialItemPackDataList.Find((ShopItemPackData prev) => prev.tableNo == specialItemPackData.tableNo) == null)
                    {
                        _isNewSpecialItemPackExposed = true;
                    }
                }
            }
        }

        /// <summary>
        /// A special item pack still shown (its expose time not passed by the lobby server's
        /// clock) and not bought up to its limit; a limit of 0 or less is none.
        /// </summary>
        public bool HasCanBuySpecialItemPack()
        {
            ShopItemPackData specialItemPackData = null;
            TableShopItemPackData shopItemPackTableData = null;
            for (int i = 0; i < _specialItemPackDataList.Count; ++i)
            {
                specialItemPackData = _specialItemPackDataList[i];
                shopItemPackTableData = TableShopItemPack.GetData(specialItemPackData.tableNo);
                if (shopItemPackTableData == null)
                {
                    continue;
                }

                // No expose time is shown for good.
                if (string.IsNullOrEmpty(specialItemPackData.endExposeTime) == false &&
                    GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, Util.ConvertUnixTimeToDateTime(specialItemPackData.endExposeTime)))
                {
                    continue;
                }

                if (shopItemPackTableData.limitValue <= 0 || specialItemPackData.buyCount < shopItemPackTableData.limitValue)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
