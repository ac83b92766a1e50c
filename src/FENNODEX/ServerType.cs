namespace FENNODEX
{
    /// <summary>
    /// The server whose clock a time belongs to.
    /// </summary>
    public enum ServerType
    {
        kLobby,
    }
}
