using System;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Whether a rewarded ad may be offered for a shop item that ads pay for.
    /// </summary>
    public static class AdManager
    {
        /// <summary>
        /// False while the ads service has no ad ready. Otherwise true, with openTime the time
        /// from which the item can be gained again: already past while its daily count is not
        /// used up, else the count's reset time.
        /// </summary>
        public static bool AbleToShowAd(int shopItemTableNo, out DateTime openTime)
        {
            openTime = DateTime.MinValue;
            if (MonoSingleton<UnityAdsHelper>.instance.IsReadyAds() == false)
            {
                return false;
            }

            ShopItemLimitData limitData = GSingleton<StorageUser>.instance.GetShopItemLimitData(shopItemTableNo);
            if (limitData != null && limitData.count >= TableShopItem.GetAbleToGainCount(shopItemTableNo))
            {
                openTime = Util.ConvertUnixTimeToDateTime(limitData.resetTime);
            }

            return true;
        }
    }
}
