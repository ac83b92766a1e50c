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
        // Buys an item pack with the user's wealth: the reply's "wealth", "products" and "productsFromPack".
        public void RequestShopBuyItemPack(int shopItemPackTableNo, System.Action<int, List<ProductData>, List<ProductData>> responseAction)
        {
            HTTPRequest request = CreateRequest("shop/buy/item/pack");
            request.EncodeInt("tableNo", shopItemPackTableNo);
            Send(request, (HTTPResponse res) =>
            {
                ApplyUserChanges(res);
                List<ProductData> productDataList = ApplyProductDataList(res, "products");
                List<ProductData> productDataListFromPack = ApplyProductDataList(res, "productsFromPack");
                responseAction(shopItemPackTableNo, productDataList, productDataListFromPack);
            });
        }

        // Unlocks a booster pack slot: the reply's "pack" (the slot's pack) and "wealth".
        public void RequestBoosterPackUnlock(int slotNo, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("booster/pack/unlock");
            request.EncodeInt("slotNo", slotNo);
            Send(request, (HTTPResponse res) =>
            {
                ApplyUserChanges(res);
                GSingleton<StorageUser>.instance.SetBoosterPackData(BoosterData.ConvertToData(res.DecodeDic()["pack"], false));
                responseAction();
            });
        }

        // A watched ad gains its shop item, a pack in the ad slot: the reply's "adsPack" (an entry
        // as in my-info's "adsPacks") and "shopItemLimits".
        public void RequestAdsSlotOpen(int shopItemTableNo, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("ads/slot/open");
            request.EncodeInt("tableNo", shopItemTableNo);
            Send(request, (HTTPResponse res) =>
            {
                HTTPResponse adsPack = res.DecodeDic()["adsPack"];
                BoosterData boosterData = BoosterData.ConvertToData(adsPack, true);
                GSingleton<StorageUser>.instance.SetAdsSlotBoosterPack(boosterData);
                GSingleton<StorageUser>.instance.SetAdsSlotState(boosterData.slotNo, adsPack.DecodeBool("closed") == false);
                GSingleton<StorageUser>.instance.SetShopItemLimitDataList(res.DecodeArr("shopItemLimits"));
                responseAction();
            });
        }

        // Opens the pack of a slot, now or when its time is up: the slot empties; the reply's "wealth", "products" and "productsFromPack".
        public void RequestBoosterPackOpen(int slotNo, bool isImmediately, System.Action<List<ProductData>, List<ProductData>> responseAction)
        {
            HTTPRequest request = CreateRequest("booster/pack/open");
            request.EncodeInt("slotNo", slotNo);
            request.EncodeBool("isImmediately", isImmediately);
            Send(request, (HTTPResponse res) =>
            {
                GSingleton<StorageUser>.instance.RemoveBoosterPack(slotNo);
                ApplyUserChanges(res);
                responseAction(ApplyProductDataList(res, "products"), ApplyProductDataList(res, "productsFromPack"));
            });
        }

        // Opens a free, huge free or tile pack: the reply's "products", "productsFromPack" and the
        // opened pack's new state (its next activateTime) in "freePacks", "freeHugePacks" or
        // "tilePacks", as in my-info.
        public void RequestFreeBoosterPackOpen(ulong boosterNo, System.Action<List<ProductData>, List<ProductData>> responseAction)
        {
            HTTPRequest request = CreateRequest("free/booster/pack/open");
            request.EncodeUInt64("boosterNo", boosterNo);
            Send(request, (HTTPResponse res) =>
            {
                StorageUser storageUser = GSingleton<StorageUser>.instance;
                DecodeList(res, "freePacks", FreeBoosterData.ConvertToData).ForEach(storageUser.SetFreeBoosterPack);
                DecodeList(res, "freeHugePacks", FreeBoosterData.ConvertToData).ForEach(storageUser.SetFreeHugeBoosterPack);
                DecodeList(res, "tilePacks", FreeBoosterData.ConvertToData).ForEach(storageUser.SetTileBoosterPack);
                ApplyUserChanges(res);
                responseAction(ApplyProductDataList(res, "products"), ApplyProductDataList(res, "productsFromPack"));
            });
        }
    }
}