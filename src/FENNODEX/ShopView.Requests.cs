namespace FENNODEX
{
    public partial class ShopView
    {
        partial void RequestShopBuyItemPack(ShopBuyItemData shopBuyItemData)
        {
            GSingleton<GameInfoNetManager>.instance.RequestShopBuyItemPack(shopBuyItemData.shopItemPackTableData.no, ItemPackDirecting);
        }
    }
}
