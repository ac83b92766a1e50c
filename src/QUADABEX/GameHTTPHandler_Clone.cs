namespace QUADABEX
{
    /// <summary>
    /// Handler of the game HTTP server; its address comes from the settings (PJConfigHandler).
    /// </summary>
    public class GameHTTPHandler_Clone : HTTPHandlerBase
    {
        protected override string GetServerAddress()
        {
            return GSingleton<PJConfigHandler>.instance.gameServerURL;
        }
    }
}
