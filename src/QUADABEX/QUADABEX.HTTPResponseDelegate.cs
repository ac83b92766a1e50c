using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Callback that receives the HTTP response.
    /// </summary>
    public delegate void HTTPResponseDelegate(HTTPResponse msg); // HTTP 응답 콜백
}
