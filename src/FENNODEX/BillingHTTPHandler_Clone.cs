using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Handler of the billing HTTP server; its address comes from the settings (PJConfigHandler).
    /// </summary>
    public class BillingHTTPHandler_Clone : HTTPHandlerBase
    {
        protected override string GetServerAddress()
        {
            return GSingleton<PJConfigHandler>.instance.billingServerURL;
        }
    }
}
