/*
 * Stores a server host and port, assigned without any checks.
 */
namespace IxviLio
{
	//
	public class ServerInfo
	{
		#region Public

	    public ServerInfo()
		{
		}

	    /// <summary>
	    /// Empty rather than null until set; the port starts at zero.
	    /// </summary>
	    string _serverHost = string.Empty;

	    public string serverHost
	    {
	        set { _serverHost = value; }

	        get { return _serverHost; }
	    }

        int _serverPort;

	    public int serverPort
	    {
	        set { _serverPort = value; }

	        get { return _serverPort; }
	    }
		#endregion
	}
}
