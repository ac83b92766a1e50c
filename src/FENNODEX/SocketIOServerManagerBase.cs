/*
 * Base for Socket.IO chat connections: Initialize resets or creates per-channel join state, stores
 * the net handler, reads the heartbeat interval from init table row 1, connects, and registers the
 * response and disconnect handlers. When the server reports a successful connection, the subclass
 * joins its channels and a repeating timer starts asking the subclass for heartbeats while the
 * socket is open. Disconnecting clears join state and cached chat data and pauses the heartbeat.
 * Subclasses supply channel keys, joining, heartbeats and request checks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
  public abstract class SocketIOServerManagerBase : MonoBehaviour 
  {
    private const string CONNECTED_EVENT_NAME= "connectSuccess";
    protected const string BINARY_EVENT_NAME = "binaryEvent"; 
    private bool _isAllocateRequestChannelDictionary = false;

    /// <summary>
    /// Both maps keep a flag per channel key; the keys must be added by
    /// AllocateRequestChannelDictionary, as the setters below ignore unknown channels.
    /// </summary>
    private Dictionary<int, bool> _joinRequestChannelDictionary = new Dictionary<int, bool>();    // Check request to join.
    private Dictionary<int, bool> _joinedChannelDictionary = new Dictionary<int, bool>();         // Check joined.
    private SocketIONetHandlerBase _socketIONetHandlerBase = null;

    private StorageChatMessage.ChatServerType _chatServerType = StorageChatMessage.ChatServerType.kStart;
    private bool _isDebug = false;

    /// <summary>
    /// Heartbeat interval in milliseconds, 1000 unless the init table supplies one.
    /// </summary>
    private int _heartbeatTableTime = 1000;
    private System.Timers.Timer _heartbeatTimer = null;
    private long _currentLatency = 0;

    private string _logPrefix = string.Empty;

    protected Dictionary<int, bool> joinRequestChannelDictionary { get { return _joinRequestChannelDictionary; } }
    protected Dictionary<int, bool> joinedChannelDictionary { get { return _joinedChannelDictionary; } }
    protected SocketIONetHandlerBase socketIONetHandlerBase { get { return _socketIONetHandlerBase; } }

    protected StorageChatMessage.ChatServerType chatServerType { get { return _chatServerType; } }
    protected long currentLatency { get { return _currentLatency; } set { _currentLatency = value; } }

    public abstract void Initialize(string serverUrl);
    protected abstract void AllocateRequestChannelDictionary();
    
    protected abstract void JoinChannel();
    protected abstract void RequestHeartBeat();
    public abstract bool IsRequestAble(int channel);
    

    protected void Initialize(string serverUrl, SocketIONetHandlerBase socketIONetHandler, StorageChatMessage.ChatServerType serverType, bool isDebug)
    {
      // The first call lets the subclass fill the channel maps; later calls reset their flags
      // instead. This runs before the new server type is stored, so cached chat data is cleared
      // for the previous type.
      if (!_isAllocateRequestChannelDictionary)
      {
        AllocateRequestChannelDictionary();
        _isAllocateRequestChannelDictionary = true;
      }
      else
      {
        ClearMessageChannelData();
      }

      _socketIONetHandlerBase = socketIONetHandler;
      _chatServerType = serverType;
      _isDebug = isDebug;

      if (_socketIONetHandlerBase == null)
      {
        // A null handler returns here with the channel state already reset and nothing connected.
        InsertLogError("Initialize, _socketIONetHandlerBase is null", false);
        return;
      }
      
      QUADABEX.TableInitTableData initData = QUADABEX.TableInitTable.GetData(1);
      if (initData != null)
      {
        _heartbeatTableTime = initData.heartBeatTime;
      }

      _socketIONetHandlerBase.ConnectToServer(serverUrl);
      _socketIONetHandlerBase.AddResponseDelegate(ResponseFromServer);
      _socketIONetHandlerBase.AddDisconnectServerDelegate(DisconnectFromServer);
    }

    private void ClearMessageChannelData()
    {
      // Keys are copied first so the values can be changed without altering the dictionary being
      // enumerated.
      List<int> keyResultList = new List<int>(_joinRequestChannelDictionary.Keys);
      for (int i = 0; i < keyResultList.Count; i++)
      {
        int channel = keyResultList[i];
        _joinRequestChannelDictionary[channel] = false;
        // Assigning through the indexer adds any channel missing from the joined map.
        _joinedChannelDictionary[channel] = false;

        // 캐쉬되어 있던 채팅 데이터들 초기화.
        GSingleton<StorageChatMessage>.instance.ClearChannelDataByChatTarget(channel, _chatServerType);
      }
    }

    protected void SetJoinReqeustChannelData(int channel, bool flag)
    {
      if (!_joinRequestChannelDictionary.ContainsKey(channel))
      {
        InsertLogError("SetJoinRequestChannelData, _joinRequestChannelDictionary not contain channel. channel= " + channel, false);
        return;
      }

      _joinRequestChannelDictionary[channel] = flag;
    }

    protected bool IsJoinRequestChannel(int channel)
    {
      if (!_joinRequestChannelDictionary.ContainsKey(channel))
      {
        return false;
      }

      return _joinRequestChannelDictionary[channel];
    }

    protected void SetJoinedChannelData(int channel, bool flag)
    {
      if (!_joinedChannelDictionary.ContainsKey(channel))
      {
        InsertLogError("SetJoinedChannelData, _joinedChannelDictionary not contain channel. channel= " + channel, false);
        return;
      }

      _joinedChannelDictionary[channel] = flag;
    }

    /// <summary>
    /// Check joined channel(join request).
    /// </summary>
    /// <param name="channel"> The channel. </param>
    public bool IsJoinedChannel(int channel)
    {
      if (!_joinedChannelDictionary.ContainsKey(channel))
      {
        return false;
      }

      return _joinedChannelDictionary[channel];
    }

    protected long GetChannelRoomIndex(int channel)
    {
      return GSingleton<StorageChatMessage>.instance.GetChannelRoomIndex(channel, chatServerType);
    }

    protected virtual bool ResponseFromServer(string eventName, object[] param)
    {
      // Connected.
      if (string.Compare(eventName, CONNECTED_EVENT_NAME, true) == 0)
      {
        JoinChannel();

        // The timer is built once and reused across reconnects, so its interval is the table value
        // read before the first connection.
        if (_heartbeatTimer == null)
        {
          _heartbeatTimer = new System.Timers.Timer();
          _heartbeatTimer.Elapsed += HandleHeartBeat;
          _heartbeatTimer.Interval = _heartbeatTableTime;
        }

        // System.Timers.Timer repeats by default and raises Elapsed on a thread-pool thread, so
        // HandleHeartBeat and RequestHeartBeat run off Unity's main thread.
        _heartbeatTimer.Enabled = true;

        return true;
      }

      return false;
    }

    protected virtual void DisconnectFromServer ()
    {
      InsertLog("DisconnectFromServer");
      ClearMessageChannelData();

      if (_heartbeatTimer != null)
      {
        // The timer is only disabled, not disposed, so the next connectSuccess re-enables it.
        _heartbeatTimer.Enabled = false;
      }
    }
    private void HandleHeartBeat(object source, System.Timers.ElapsedEventArgs e)
    {
      if (_socketIONetHandlerBase == null) 
      {
        return;
      }

      if (_socketIONetHandlerBase.IsSocketOpen() == false) {
        return;
      }
      RequestHeartBeat();
    }

    protected string GetLogPrefix()
    {
      // The prefix is cached once built; if first built while the handler is null, it stays
      // without the URL even after a handler is set.
      if (string.IsNullOrEmpty(_logPrefix))
      {
        if (_socketIONetHandlerBase != null)
        {
          _logPrefix = "[SocketIOServerManagerBase] URL= " + _socketIONetHandlerBase.connectServerURL + ",\t";
        }
        else
        {
          _logPrefix = "[SocketIOServerManagerBase]";
        }
      }

      return _logPrefix;
    }

    protected void InsertLog(string message)
    {
      // Plain logs are emitted only in debug mode, while InsertLogError always logs.
      if (!_isDebug)
      {
        return ;
      }

      QUADABEX.Debug.LogWarning(GetLogPrefix() + message);
    }

    protected void InsertLogError(string message, bool isLocalError = false)
    {
      string tempMessage = GetLogPrefix() + message;
      if (isLocalError)
      {
        QUADABEX.Debug.LogErrorOnLocal(tempMessage, null);
      }
      else
      {
        QUADABEX.Debug.LogError(tempMessage);
      }
    }
  }
}
