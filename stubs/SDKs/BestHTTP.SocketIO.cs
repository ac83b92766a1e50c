// Stand-in for BestHTTP's socket.io client (BestHTTP.SocketIO, PlatformSupport's ObservableDictionary): keeps the API the game calls and hands the work on to SocketIOClient 4.0.5.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.SocketIO.Events;
using BestHTTP.SocketIO.Transports;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlatformSupport.Collections.ObjectModel;
using SocketIOClient;
using SocketIOClient.Common;

namespace PlatformSupport.Collections.ObjectModel
{
    /// <summary>
    /// Only Add and enumeration exist in this stub. The dictionary in BestHTTP's PlatformSupport
    /// has the full dictionary interface and reports its changes.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        public void Add(TKey key, TValue value)
        {
            _items.Add(key, value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace BestHTTP.SocketIO.Transports
{
    public enum TransportTypes
    {
        Polling,
        WebSocket,
    }
}

namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}

namespace BestHTTP.SocketIO
{
    public class SocketOptions
    {
        public bool AutoConnect { get; set; } = true;
        public bool Reconnection { get; set; } = true;
        public TransportTypes ConnectWith { get; set; } = TransportTypes.Polling;
        public ObservableDictionary<string, string> AdditionalQueryParams { get; set; }
        // SocketIOClient sends the query with its handshake; over the WebSocket transport that is
        // the only request, so both settings send the parameters alike.
        public bool QueryParamsOnlyForHandshake { get; set; } = true;
    }

    /// <summary>
    /// One received event. DecodedArgs are the event's arguments as decoded JSON: objects become
    /// Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers double, and a binary
    /// argument its byte[]. Attachments holds the binary arguments in order.
    /// </summary>
    public sealed class Packet
    {
        internal Packet(string eventName, object[] decodedArgs, List<byte[]> attachments)
        {
            EventName = eventName;
            DecodedArgs = decodedArgs;
            Attachments = attachments;
        }

        public string EventName { get; }
        public object[] DecodedArgs { get; }
        public List<byte[]> Attachments { get; }
    }

    /// <summary>
    /// The manager's socket. Besides event names, On takes "connect", "disconnect" and "error",
    /// and "event" and "binaryevent", which receive every event without or with binary arguments.
    /// </summary>
    public sealed class Socket
    {
        private readonly SocketManager _manager;
        private readonly Dictionary<string, List<SocketIOCallback>> _callbacks = new Dictionary<string, List<SocketIOCallback>>();

        internal Socket(SocketManager manager)
        {
            _manager = manager;
        }

        public void On(string eventName, SocketIOCallback callback)
        {
            lock (_callbacks)
            {
                if (_callbacks.TryGetValue(eventName, out List<SocketIOCallback> list) == false)
                {
                    list = new List<SocketIOCallback>();
                    _callbacks.Add(eventName, list);
                }

                list.Add(callback);
            }
        }

        /// <summary>
        /// A byte[] argument is sent as a binary attachment.
        /// </summary>
        public void Emit(string eventName, params object[] args)
        {
            // This Emit returns nothing and takes no acknowledgement callback. BestHTTP's Emit
            // returns the socket so that calls can be chained.
            _manager.Emit(eventName, args);
        }

        internal void Call(string eventName, Packet packet, object[] args)
        {
            SocketIOCallback[] callbacks;
            lock (_callbacks)
            {
                if (_callbacks.TryGetValue(eventName, out List<SocketIOCallback> list) == false)
                {
                    return;
                }

                callbacks = list.ToArray();
            }

            for (int i = 0; i < callbacks.Length; ++i)
            {
                callbacks[i](this, packet, args);
            }
        }
    }

    /// <summary>
    /// Callbacks run through the SynchronizationContext that was current when the manager was
    /// made (the main loop's, as under Unity), or on the network thread when there was none. After
    /// Close nothing more is reported; Close itself reports no "disconnect".
    /// </summary>
    public sealed class SocketManager
    {
        /// <summary>
        /// Only four states exist here; BestHTTP's enum also has Paused and Reconnecting. In this
        /// stub a dropped connection shows Closed while the client reconnects, and MarkOpen later
        /// sets it back to Open with another "connect".
        /// </summary>
        public enum States
        {
            Initial,
            Opening,
            Open,
            Closed,
        }

        private readonly object _sync = new object();
        private readonly SynchronizationContext _context;
        private readonly SocketIOClient.SocketIO _client;
        private readonly Socket _socket;
        private volatile States _state = States.Initial;
        private volatile bool _isClosedByUser = false;

        public SocketManager(Uri uri, SocketOptions options)
        {
            _context = SynchronizationContext.Current;
            _socket = new Socket(this);

            SocketIOOptions clientOptions = new SocketIOOptions();
            clientOptions.Transport = options.ConnectWith == TransportTypes.WebSocket ? TransportProtocol.WebSocket : TransportProtocol.Polling;
            clientOptions.Reconnection = options.Reconnection;
            clientOptions.Query = new NameValueCollection();
            if (options.AdditionalQueryParams != null)
            {
                foreach (KeyValuePair<string, string> pair in options.AdditionalQueryParams)
                {
                    clientOptions.Query.Add(pair.Key, pair.Value);
                }
            }

            // Here the URI's path is the socket.io path (e.g. /socket.io/); SocketIOClient reads a
            // path in the URI as a namespace, so it gets the path as an option instead.
            string path = uri.AbsolutePath.TrimEnd('/');
            if (path.Length > 0)
            {
                clientOptions.Path = path;
            }

            _client = new SocketIOClient.SocketIO(new Uri(uri.GetLeftPart(UriPartial.Authority)), clientOptions, null);
            _client.OnConnected += (sender, e) => MarkOpen();
            _client.OnDisconnected += (sender, reason) => MarkDropped(reason);
            _client.OnError += (sender, error) => ReportError(error);
            _client.OnAny(ReceiveEvent);

            if (options.AutoConnect)
            {
                Open();
            }
        }

        public Socket Socket
        {
            get { return _socket; }
        }

        public States State
        {
            get { return _state; }
        }

        public void Open()
        {
            lock (_sync)
            {
                if (_state != States.Initial)
                {
                    return;
                }

                _state = States.Opening;
            }

            Task.Run(async () =>
            {
                try
                {
                    await _client.ConnectAsync();
                    MarkOpen();
                }
                catch (Exception exception)
                {
                    lock (_sync)
                    {
                        if (_isClosedByUser)
                        {
                            return;
                        }

                        _state = States.Closed;
                        PostNotice("error", exception.Message);
                    }
                }
            });
        }

        public void Close()
        {
            bool wasStarted;
            lock (_sync)
            {
                if (_isClosedByUser)
                {
                    return;
                }

                _isClosedByUser = true;
                wasStarted = _state != States.Initial;
                _state = States.Closed;
            }

            Task.Run(async () =>
            {
                try
                {
                    if (wasStarted)
                    {
                        await _client.DisconnectAsync();
                    }
                }
                catch (Exception)
                {
                    // The connection may not have been made yet; there is nothing left to end.
                }
                finally
                {
                    _client.Dispose();
                }
            });
        }

        internal void Emit(string eventName, object[] args)
        {
            Task sending;
            try
            {
                sending = _client.EmitAsync(eventName, args ?? Array.Empty<object>());
            }
            catch (Exception exception)
            {
                ReportError(exception.Message);
                return;
            }

            sending.ContinueWith(task => ReportError(task.Exception.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted);
        }

        private void MarkOpen()
        {
            lock (_sync)
            {
                MarkOpenLocked();
            }
        }

        private void MarkOpenLocked()
        {
            if (_isClosedByUser || _state == States.Open)
            {
                return;
            }

            _state = States.Open;
            PostNotice("connect");
        }

        private void MarkDropped(string reason)
        {
            lock (_sync)
            {
                if (_isClosedByUser || _state == States.Closed)
                {
                    return;
                }

                _state = States.Closed;
                PostNotice("disconnect", reason);
            }
        }

        private void ReportError(string error)
        {
            lock (_sync)
            {
                if (_isClosedByUser)
                {
                    return;
                }

                // The "error" callback gets the message as a plain string here, where BestHTTP
                // passes an Error object that carries a code and a message.
                PostNotice("error", error);
            }
        }

        private Task ReceiveEvent(string eventName, IEventContext context)
        {
            JArray items;
            using (JsonTextReader reader = new JsonTextReader(new StringReader(context.RawText)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                items = JArray.Load(reader);
            }

            // The first item is the event name; a binary argument arrives as a placeholder
            // object that SocketIOClient resolves to its bytes.
            object[] args = new object[Math.Max(items.Count - 1, 0)];
            List<byte[]> attachments = new List<byte[]>();
            for (int i = 0; i < args.Length; ++i)
            {
                JToken item = items[i + 1];
                if (item is JObject itemObject && itemObject.Value<bool?>("_placeholder") == true)
                {
                    byte[] bytes = context.GetValue<byte[]>(i);
                    attachments.Add(bytes);
                    args[i] = bytes;
                }
                else
                {
                    args[i] = Decode(item);
                }
            }

            Packet packet = new Packet(eventName, args, attachments);
            string kindName = attachments.Count > 0 ? "binaryevent" : "event";
            lock (_sync)
            {
                // An event can be handed over before the client's own connected report.
                MarkOpenLocked();
                Post(kindName, packet, args);
                if (eventName != kindName)
                {
                    Post(eventName, packet, args);
                }
            }

            return Task.CompletedTask;
        }

        private static object Decode(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        result[property.Name] = Decode(property.Value);
                    }
                    return result;
                }
                case JTokenType.Array:
                {
                    List<object> result = new List<object>();
                    foreach (JToken item in (JArray)token)
                    {
                        result.Add(Decode(item));
                    }
                    return result;
                }
                case JTokenType.Integer:
                case JTokenType.Float:
                    return (double)token;
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return token.ToString();
            }
        }

        private void PostNotice(string callbackName, params object[] args)
        {
            Post(callbackName, new Packet(callbackName, args, new List<byte[]>()), args);
        }

        // Called under _sync, so reports keep the order in which they were made.
        private void Post(string callbackName, Packet packet, object[] args)
        {
            if (_context == null)
            {
                Deliver(callbackName, packet, args);
                return;
            }

            _context.Post(state => Deliver(callbackName, packet, args), null);
        }

        private void Deliver(string callbackName, Packet packet, object[] args)
        {
            if (_isClosedByUser)
            {
                return;
            }

            _socket.Call(callbackName, packet, args);
        }
    }
}
