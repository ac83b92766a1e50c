namespace QUADABEX
{
    /// <summary>
    /// Handler of the login HTTP server; its address comes from the settings (PJConfigHandler).
    /// </summary>
    public class LoginHTTPHandler_Clone : HTTPHandlerBase
    {
        protected override string GetServerAddress()
        {
            return GSingleton<PJConfigHandler>.instance.loginServerURL;
        }
    }
}
