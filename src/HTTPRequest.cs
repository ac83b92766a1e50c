using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// One request to a game HTTP server: the path after the server's base address and the named
/// values that go out as the JSON object of the POST body.
/// </summary>
public class HTTPRequest
{
    private string _path;
    private Dictionary<string, object> _values = new Dictionary<string, object>();

    public HTTPRequest(string path)
    {
        _path = path;
    }

    public string path
    {
        get { return _path; }
    }

    public void EncodeInt(string key, int value)
    {
        _values[key] = value;
    }

    public void EncodeUInt64(string key, ulong value)
    {
        _values[key] = value;
    }

    public void EncodeStr(string key, string value)
    {
        _values[key] = value;
    }

    public void EncodeBool(string key, bool value)
    {
        _values[key] = value;
    }

    public string ToJson()
    {
        return JsonConvert.SerializeObject(_values);
    }
}
