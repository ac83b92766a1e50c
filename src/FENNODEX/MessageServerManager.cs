/*
 * Derives from NetSingleton over MessageServerManager_Clone; a private constructor blocks outside
 * construction.
 */
using QUADABEX;

namespace FENNODEX
{
    public class MessageServerManager : NetSingleton<MessageServerManager_Clone>
    {
        private MessageServerManager()
        {
        }
    }
}
