// Stand-in for the ONE store IAP plug-in (OneStore.*, Onestore_IapCallbackManager): its store is a Java service reached through AndroidJavaObject, which is not here, so no result ever arrives and nothing is ever paid.
using System;
using UnityEngine;

namespace OneStore
{
    [Serializable]
    public class ProductDetail
    {
        public string productId;
        public string price;
    }

    [Serializable]
    public class PurchaseData
    {
        public string productId;
        public string purchaseId;
        public string developerPayload;
    }
}

/// <summary>
/// Relays the Java plug-in's results as static events. Results are read as "TYPE", or for an
/// error "Error:CODE:MESSAGE", with TYPE a CBType name and CODE a OneStoreErrorCode name.
/// </summary>
public class Onestore_IapCallbackManager : MonoBehaviour
{
    public enum CBType
    {
        Connected,
        Disconnected,
        NeedUpdate,
        Success,
        RemoteEx,
        SecurityEx,
        Error,
    }

    public enum OneStoreErrorCode
    {
        RESULT_OK,
        RESULT_NEED_LOGIN,
    }

#pragma warning disable CS0067 // Raised only by the Java plug-in, which is not here.
    public static event Action serviceAvailableEvent;
    public static event Action<string> serviceConnectionEvent;
    public static event Action<string> isBillingSupportedEvent;
    public static event Action<OneStore.ProductDetail> queryProductsSuccessEvent;
    public static event Action<string> queryProductsErrorEvent;
    public static event Action<string, OneStore.PurchaseData> getPurchaseSuccessEvent;
    public static event Action<string> getPurchaseErrorEvent;
    public static event Action<string, OneStore.PurchaseData> getPurchaseIntentSuccessEvent;
    public static event Action<string> getPurchaseIntentErrorEvent;
    public static event Action<OneStore.PurchaseData> consumeSuccessEvent;
    public static event Action<string> consumeErrorEvent;
    public static event Action<string> getLoginIntentEvent;
    public static event Action<OneStore.PurchaseData> manageRecurringSuccessEvent;
    public static event Action<string> manageRecurringErrorEvent;
#pragma warning restore CS0067

    /// <summary>
    /// A result whose type is not known counts as Error.
    /// </summary>
    public CBType GetCBType(string result)
    {
        string typeName = string.IsNullOrEmpty(result) ? string.Empty : result.Split(':')[0];
        CBType type;
        if (Enum.TryParse(typeName, out type) == false)
        {
            return CBType.Error;
        }

        return type;
    }

    public bool GetErrorCode(string result, out OneStoreErrorCode code, out string message)
    {
        code = OneStoreErrorCode.RESULT_OK;
        message = string.Empty;
        if (string.IsNullOrEmpty(result))
        {
            return false;
        }

        string[] parts = result.Split(new[] { ':' }, 3);
        if (parts.Length < 3 || Enum.TryParse(parts[1], out code) == false)
        {
            code = OneStoreErrorCode.RESULT_OK;
            return false;
        }

        message = parts[2];
        return true;
    }
}
