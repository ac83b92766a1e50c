/*
 * Keeps the lobby's content schedules and timed events, loaded from server responses, in a
 * singleton. SetContentsOnData rebuilds the list of content time windows. SetContentsEventData
 * clears the plunder and event-quest containers and refills them, routing each entry by its
 * content type; PlunderEvent then also sorts its events into battle modes and special bonuses. The
 * query methods compare stored windows against the lobby server time converted to Unix time. Each
 * setter fully replaces earlier data, and the queries return nothing useful until the matching
 * setter has run.
 */
using Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
/// <summary>
/// Time window in which one content type is switched on. Start and end are stored exactly as given,
/// with no check that start comes before end.
/// </summary>
public class ContentsData
{
    /// <summary>
    /// 컨텐츠 종류
    /// </summary>
    private QUADABEX.ContentsOnType _contentsType = QUADABEX.ContentsOnType.NONE;
    /// <summary>
    ///  컨텐츠 시작 시간
    /// </summary>
    private double _startTime = 0;
    /// <summary>
    ///  컨텐츠 종료 시간
    /// </summary>
    private double _endTime = 0;

    #region Property
    public QUADABEX.ContentsOnType contentsType { get { return _contentsType; } }
    public double startTime { get { return _startTime; } }
    public double endTime { get { return _endTime; } }
    #endregion

    /// <summary>
    /// 생성자
    /// </summary>
    /// <param name="contentsType_">컨텐츠 종류</param>
    /// <param name="startTime_">컨텐츠 시작 시간</param>
    /// <param name="endTime_">컨텐츠 종료 시간</param>
    public ContentsData(QUADABEX.ContentsOnType contentsType_, double startTime_, double endTime_)
    {
        _contentsType = contentsType_;
        _startTime = startTime_;
        _endTime = endTime_;
    }
}

/// <summary>
/// One timed event inside a content. Only CurrentEventState reads the window; increase is only
/// stored and exposed here.
/// </summary>
public class EventData
{
    /// <summary>
    ///  이벤트 종류
    /// </summary>
    private QUADABEX.EventType _eventType;
    /// <summary>
    ///  이벤트 시작 시간
    /// </summary>
    private double _startTime;
    /// <summary>
    ///  이벤트 종료 시간
    /// </summary>
    private double _endTime;
    /// <summary>
    /// 증가 수치(확률, 퍼센트 등)
    /// </summary>
    private int _increase;

    #region Property
    public QUADABEX.EventType eventType { get { return _eventType; } }
    public double startTime { get { return _startTime; } }
    public double endTime { get { return _endTime; } }
    public int increase { get { return _increase; } }
    #endregion

    /// <summary>
    /// 생성자
    /// </summary>
    /// <param name="eventType_">이벤트 종류</param>
    /// <param name="startTime_">이벤트 시작 시간</param>
    /// <param name="endTime_">이벤트 종료 시간</param>
    /// <param name="increase_">증가 수치(확률, 퍼센트 등)</param>
    public EventData(QUADABEX.EventType eventType_, double startTime_, double endTime_, int increase_)
    {
        _eventType = eventType_;
        _startTime = startTime_;
        _endTime = endTime_;
        _increase = increase_;
    }

    /// <summary>
    /// Treats the window as half-open, from start up to but not including end. Example with start
    /// 100 and end 200: time 100 gives PROGRESS, 150 gives PROGRESS, 200 gives NONE, and 50 gives
    /// READY. NONE is therefore what an event returns once it has ended.
    /// </summary>
    public EventState CurrentEventState(double currTime)
    {
        if (_startTime <= currTime && currTime < _endTime)
            return EventState.PROGRESS;
        else if(currTime < _startTime)
            return EventState.READY;

        return EventState.NONE;
    }
}

/// <summary>
/// Base list of events for one content. Subclasses that override AddEvent or ResetEvent to keep
/// extra lists must call the base versions so eventList stays in step with them.
/// </summary>
public abstract class BaseContentsEvent
{
    // field
    protected List<EventData> _eventList = new List<EventData>();

    // constructor
    protected BaseContentsEvent()
    {
        
    }

    // property
    public List<EventData> eventList { get { return _eventList; } }

    // public method
    public virtual void AddEvent(EventData event_)
    {
        _eventList.Add(event_);
    }
    public virtual void ResetEvent()
    {
        _eventList.Clear();
    }
}

/// <summary>
/// Keeps every plunder event in the base list and also files it by type. The three difficulty types
/// go into the battle mode list and the five bonus types into the special event list.
/// </summary>
public class PlunderEvent : BaseContentsEvent
{
    // filed
    private List<EventData> _battleModeList = new List<EventData>();
    private List<EventData> _specialEventList = new List<EventData>();

    // constructor
    public PlunderEvent()
        :base()
    {
    }

    // public method
    public override void AddEvent(EventData event_)
    {
        base.AddEvent(event_);

        // Event types not named in either case are kept only in the base list.
        switch (event_.eventType)
        {
            case QUADABEX.EventType.Normal:
            case QUADABEX.EventType.Hard:
            case QUADABEX.EventType.Hell:
                _battleModeList.Add(event_);
                break;
            case QUADABEX.EventType.PlunderCardUp:
            case QUADABEX.EventType.GoldUp:
            case QUADABEX.EventType.EXPUp:
            case QUADABEX.EventType.MaNaUnlimited:
            case QUADABEX.EventType.RankingScore:
                _specialEventList.Add(event_);
                break;
        }
    }
    /// <summary>
    /// Clears the base list and both sublists together, so none of them keeps events from an
    /// earlier load.
    /// </summary>
    public override void ResetEvent()
    {
        base.ResetEvent();

        _battleModeList.Clear();
        _specialEventList.Clear();
    }
    /// <summary>
    /// Picks the battle mode to show by lobby server time. It returns the first event in progress,
    /// in list order. If none is running, it returns the upcoming event that starts soonest, and
    /// null when nothing is running or pending, including when the list is empty.
    /// </summary>
    public EventData GetCurrentPlunderBattleMode()
    {
        double currTime = Util.ConvertDateTimeToUnixTime(GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));
        for (int i = 0; i < _battleModeList.Count; ++i)
        {
            if (_battleModeList[i].CurrentEventState(currTime) == EventState.PROGRESS)
                return _battleModeList[i];
        }

        // 진행중인게 아니면 시작시간이 가장 빠른것을 리턴
        double minStartTime = double.MaxValue;
        // minStartTime holds the smallest gap until a start, and index -1 means no READY event has
        // been found yet. Example: at time 1000, READY events starting at 1300 and 1100 give gaps
        // of 300 and 100, so the one at 1100 wins. On a tie the earlier entry is kept because the
        // comparison is strictly less-than.
        int index = -1;
        for (int i = 0; i < _battleModeList.Count; ++i)
        {
            if (_battleModeList[i].CurrentEventState(currTime) == EventState.READY &&
                (_battleModeList[i].startTime - currTime) < minStartTime)
            {
                minStartTime = _battleModeList[i].startTime - currTime;
                index = i;
            }
        }
        if (index != -1)
            return _battleModeList[index];

        return null;
    }
}

public class QuestEvent : BaseContentsEvent
{
    public QuestEvent() : base()
    {
    }
}

public class StorageEvent : GSingleton<StorageEvent>
{
    private List<ContentsData> _contentsOnList = new List<ContentsData>();
    private PlunderEvent _plunderContents = new PlunderEvent();
    private QuestEvent _eventQuestContents = new QuestEvent();

    #region Property
    public List<ContentsData> contentsOnList { get { return _contentsOnList; } }

    public PlunderEvent plunderContents { get { return _plunderContents; } }
    public QuestEvent eventQuestContents { get { return _eventQuestContents; } }
    #endregion

    #region Public
    public void SetContentsOnData(HTTPResponse res)
    {
        // Clearing first makes each call a full replacement rather than a merge.
        _contentsOnList.Clear();

        HTTPResponse[] contentsDataList = res.DecodeArr();
        HTTPResponse tempResp = null;
        ContentsData tempData = null;
        QUADABEX.ContentsOnType eventType = QUADABEX.ContentsOnType.NONE;
        double startTime = 0;
        double endTime = 0;
        for (int i = 0; i < contentsDataList.Length; ++i)
        {
            tempResp = contentsDataList[i];

            eventType = (QUADABEX.ContentsOnType)tempResp.DecodeInt("contentsType");
            startTime = System.Convert.ToDouble(tempResp.DecodeStr("startTime"));
            endTime = System.Convert.ToDouble(tempResp.DecodeStr("endTime"));

            tempData = new ContentsData(eventType, startTime, endTime);
            _contentsOnList.Add(tempData);

            QUADABEX.Debug.LogWarning("\t\ttempEventType : " + eventType);
        }
    }

    public void SetContentsEventData(HTTPResponse res)
    {
        // Both containers are reset before parsing, so events from an earlier response do not
        // survive this call.
        _plunderContents.ResetEvent();
        _eventQuestContents.ResetEvent();

        HTTPResponse[] eventDataList = res.DecodeArr();
        HTTPResponse tempResp = null;
        EventData tempData = null;
        QUADABEX.ContentsOnType eventType = QUADABEX.ContentsOnType.NONE;
        QUADABEX.EventType eventInnerType = QUADABEX.EventType.NONE;
        double startTime = 0;
        double endTime = 0;
        int increase = 0;
        for (int i = 0; i < eventDataList.Length; ++i)
        {
            tempResp = eventDataList[i];

            eventType = (QUADABEX.ContentsOnType)tempResp.DecodeInt("contentsType");
            eventInnerType = (QUADABEX.EventType)tempResp.DecodeInt("eventType");
            startTime = System.Convert.ToDouble(tempResp.DecodeStr("startTime"));
            endTime = System.Convert.ToDouble(tempResp.DecodeStr("endTime"));
            increase = tempResp.DecodeInt("increase");

            tempData = new EventData(eventInnerType, startTime, endTime, increase);

            // Entries whose content type is neither Plunder nor EventQuest are built here but
            // stored nowhere.
            switch (eventType)
            {
                case QUADABEX.ContentsOnType.Plunder:
                    _plunderContents.AddEvent(tempData);
                    break;
                case QUADABEX.ContentsOnType.EventQuest:
                    _eventQuestContents.AddEvent(tempData);
                    break;
            }
        }
    }

    /// <summary>
    /// Maps the three plunder difficulty event types to their battle modes. Any other event type
    /// gives BattleModeType.NONE.
    /// </summary>
    public QUADABEX.BattleModeType GetPlunderBattleModeType(QUADABEX.EventType eventType)
    {
        QUADABEX.BattleModeType _type = QUADABEX.BattleModeType.NONE;
        switch (eventType)
        {
            case QUADABEX.EventType.Normal:
                _type = QUADABEX.BattleModeType.PlunderNormal;
                break;
            case QUADABEX.EventType.Hard:
                _type = QUADABEX.BattleModeType.PlunderHard;
                break;
            case QUADABEX.EventType.Hell:
                _type = QUADABEX.BattleModeType.PlunderHell;
                break;
        }

        return _type;
    }

    /// <summary>
    /// Returns a new list of event quests whose window contains the current lobby server time, in
    /// the order they were received. Upcoming and ended quests are left out.
    /// </summary>
    public List<EventData> GetOpenedEventQuestList()
    {
        double currTime = Util.ConvertDateTimeToUnixTime(GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));
        
        List<EventData> _eventList = new List<EventData>();
        for (int i = 0; i < _eventQuestContents.eventList.Count; ++i)
        {
            if (_eventQuestContents.eventList[i].CurrentEventState(currTime) == EventState.PROGRESS)
                _eventList.Add(_eventQuestContents.eventList[i]);
        }

        return _eventList;
    }

    /// <summary>
    /// Filters the content list down to the four AdventureTime types and keeps their received
    /// order. The result is a new list, so editing it does not change the stored list.
    /// </summary>
    public List<ContentsData> GetBmoGameList()
    {
        List<ContentsData> _list = new List<ContentsData>();
        for(int i = 0; i < _contentsOnList.Count; ++i)
        {
            switch (_contentsOnList[i].contentsType)
            {
                case QUADABEX.ContentsOnType.AdventureTimePang:
                case QUADABEX.ContentsOnType.AdventureTimePuzzle:
                case QUADABEX.ContentsOnType.AdventureTimeRun:
                case QUADABEX.ContentsOnType.AdventureTimeShooting:
                    _list.Add(_contentsOnList[i]);
                    break;
            }
        }

        return _list;
    }
    #endregion Public
}
}	//namespace FENNODEX
