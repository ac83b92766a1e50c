namespace QUADABEX
{
    /// <summary>
    /// Chat channels as StorageChatMessage numbers them, which is the message server's
    /// MessageProtocol.Target value.
    /// </summary>
    public enum ChatChannelType
    {
        Kingdom = 4,
    }
}
