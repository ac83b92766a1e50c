using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public partial class GameInfoNetManager
    {
        // The reply: "shop" as in my-info, and "shopItemLimits".
        public void RequestShopInfo(System.Action responseAction)
        {
            Send(CreateRequest("shop/info"), (HTTPResponse res) =>
            {
                Dictionary<string, HTTPResponse> dic = res.DecodeDic();
                if (dic.ContainsKey("shop"))
                {
                    GSingleton<StorageShop>.instance.SetShopData(dic["shop"], true);
                }

                if (dic.ContainsKey("shopItemLimits"))
                {
                    GSingleton<StorageUser>.instance.SetShopItemLimitDataList(res.DecodeArr("shopItemLimits"));
                }

                responseAction();
            });
        }

        // A verified purchase: the reply's "tableNo" (item pack), "products" and "productsFromPack".
        public void RequestShopProvideCashItem(string orderID, System.Action<int, List<ProductData>, List<ProductData>> responseAction)
        {
            HTTPRequest request = CreateRequest("shop/provide/cash/item");
            request.EncodeStr("orderID", orderID);
            Send(request, (HTTPResponse res) =>
            {
                List<ProductData> productDataList = ApplyProductDataList(res, "products");
                List<ProductData> productDataListFromPack = ApplyProductDataList(res, "productsFromPack");
                responseAction(res.DecodeInt("tableNo"), productDataList, productDataListFromPack);
            });
        }

        // Buys again a refunded purchase; the reply's "tableNo" is its item pack.
        public void RequestRepurchaseItem(string orderID, System.Action<int> responseAction)
        {
            HTTPRequest request = CreateRequest("repurchase/item");
            request.EncodeStr("orderID", orderID);
            Send(request, (HTTPResponse res) =>
            {
                GSingleton<StorageUser>.instance.RemoveVoidedPurchase(orderID);
                ApplyUserChanges(res);
                responseAction(res.DecodeInt("tableNo"));
            });
        }
    }
}
