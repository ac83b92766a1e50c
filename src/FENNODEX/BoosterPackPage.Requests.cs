using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public partial class BoosterPackPage
    {
        partial void RequestBoosterPackUnlock(int slotNo)
        {
            GSingleton<GameInfoNetManager>.instance.RequestBoosterPackUnlock(slotNo, SetUI);
        }

        partial void RequestBoosterPackOpen(int slotNo, bool isImmediately, int packShopItemTableNo, Vector3 directingStartPosition)
        {
            GSingleton<GameInfoNetManager>.instance.RequestBoosterPackOpen(slotNo, isImmediately, (List<ProductData> productDataList, List<ProductData> productDataListFromPack) =>
            {
                PackOpenDirecting(packShopItemTableNo, productDataList, productDataListFromPack, directingStartPosition);
            });
        }

        partial void RequestFreeBoosterPackOpen(ulong boosterNo, Vector3 directingStartPosition)
        {
            GSingleton<GameInfoNetManager>.instance.RequestFreeBoosterPackOpen(boosterNo, (List<ProductData> productDataList, List<ProductData> productDataListFromPack) =>
            {
                PackOpenDirecting(0, productDataList, productDataListFromPack, directingStartPosition);
            });
        }
    }
}
