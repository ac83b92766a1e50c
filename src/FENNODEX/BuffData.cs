using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// A buff item the user holds: its shop item row, the buff row that item's wealth value
    /// links, and the unix times it expires and can next be used.
    /// </summary>
    public class BuffData
    {
        private ulong _itemNo = 0;
        public ulong itemNo { get { return _itemNo; } }

        private TableShopItemData _shopItemTableData = null;
        public TableShopItemData shopItemTableData { get { return _shopItemTableData; } }

        private TableBuffData _buffTableData = null;
        public TableBuffData buffTableData { get { return _buffTableData; } }

        private string _expireTime = string.Empty;
        public string expireTime { get { return _expireTime; } }

        private string _nextAvailableTime = string.Empty;
        public string nextAvailableTime { get { return _nextAvailableTime; } }

        /// <summary>
        /// NONE when the item links no buff row.
        /// </summary>
        public ShopBuffType buffType
        {
            get { return _buffTableData == null ? ShopBuffType.NONE : _buffTableData.buffType; }
        }

        public BuffData(ulong itemNo_, TableShopItemData shopItemTableData_, TableBuffData buffTableData_, string expireTime_, string nextAvailableTime_)
        {
            _itemNo = itemNo_;
            _shopItemTableData = shopItemTableData_;
            _buffTableData = buffTableData_;
            _expireTime = expireTime_;
            _nextAvailableTime = nextAvailableTime_;
        }

        public static BuffData ConvertToData(ItemData itemData)
        {
            if (null == itemData)
            {
                return null;
            }

            TableShopItemData shopItemTableData = TableShopItem.GetData(itemData.tableNo);
            TableBuffData buffTableData = (shopItemTableData == null) ? null : TableBuff.GetData(shopItemTableData.wealthValue);

            return new BuffData(itemData.no, shopItemTableData, buffTableData, itemData.expireTime, itemData.nextAvailableTime);
        }
    }
}
