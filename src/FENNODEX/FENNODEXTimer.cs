/*
 * Counts down to an end time in a Unity coroutine, passing the remaining span to an optional tick
 * callback and invoking the end callbacks at zero. The clock is the lobby server time or local
 * UTC. Set the callbacks before StartTimer, which invokes the end callbacks at once for an end
 * time already past.
 */
using System;
using System.Collections;
using UnityEngine;

namespace FENNODEX
{
  public class FENNODEXTimer : MonoBehaviour
  {
    public enum TimeType
    {
      kLobbyServer = 1,
      kLocal = 2,
    }

    private DateTime _endTime;
    private Action<TimeSpan> _timerAction = null;
    private Action _endAction = null;

    private TimeType _timeType = TimeType.kLobbyServer;

    /// <summary>
    /// _isTimeStop is false while a countdown runs; _isTimerSetting records that StartTimer armed
    /// one, letting OnEnable resume it after deactivation.
    /// </summary>
    private bool _isTimeStop = true;
    private bool _isTimerSetting = false;

    public bool isPlayTimer { get { return !_isTimeStop; } }

    public void SetTimerAction(Action<TimeSpan> action)
    {
      _timerAction = action;
    }

    /// <summary>
    /// Each call replaces earlier end callbacks with the given ones combined into one multicast
    /// delegate; passing none clears them.
    /// </summary>
    public void SetTimeEndAction(params Action[] param)
    {
      _endAction = null;
      if (param.Length <= 0)
      {
        return;
      }

      for (int i = 0; i < param.Length; ++i)
      {
        _endAction += param[i];
      }
    }

    public void SetTimeType(TimeType timeType)
    {
      _timeType = timeType;
    }

    public DateTime GetCurrentTime()
    {
      switch (_timeType)
      {
        case TimeType.kLobbyServer:
          return GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
        case TimeType.kLocal:
          return DateTime.UtcNow;
        default:
          return DateTime.UtcNow;
      }
    }

    //! Starts the Timer
    public void StartTimer(DateTime endTime, int adjustMilliSecond = 0)
    {
      _endTime = endTime.AddMilliseconds(adjustMilliSecond);

      bool isTimeOver = Util.IsTimeOver(_endTime, GetCurrentTime());
      if (isTimeOver)
      {
        StopTimer();

        if (_endAction != null)
        {
          _endAction.Invoke();
        }

        QUADABEX.Debug.LogWarning("[Timer] StartTimer, _endTime is over");

        return;
      }

      _isTimeStop = false;
      _isTimerSetting = true;

      // Starting and stopping by name lets these StopCoroutine calls find the loop, so a restart
      // replaces it.
      StopCoroutine("WaitingTimer");

      // The flags stay set here, so OnEnable starts the loop once the object becomes active.
      if (!gameObject.activeInHierarchy)
      {
        QUADABEX.Debug.LogWarning("[FENNODEXTimer] StartTimer, Can't start timer. Object inactive! Name= " + name);

        return;
      }

      StartCoroutine("WaitingTimer");
    }

    public void ReleaseTimer()
    {
      // Clearing this keeps OnEnable from resuming the countdown.
      _isTimerSetting = false;

      StopTimer();
    }


    //! Stops the Timer
    public void StopTimer()
    {
      if (_isTimeStop)
      {
        return;
      }

      _isTimeStop = true;

      StopCoroutine("WaitingTimer");
    }

    private void OnDisable()
    {
      StopCoroutine("WaitingTimer");
    }

    private void OnEnable()
    {
      if (!_isTimeStop && _isTimerSetting)
      {
        StartCoroutine("WaitingTimer");
      }
    }

    public TimeSpan GetRemaningTime()
    {
      //! Calculate.
      return _endTime - GetCurrentTime();
    }

    //! Waiting the time left.
    private IEnumerator WaitingTimer()
    {
      while (true)
      {
        TimeSpan timeSpan = _endTime - GetCurrentTime();

        if (_timerAction != null)
        {
          _timerAction.Invoke(timeSpan);
        }

        //! Wait until the time is up.
        if (timeSpan.TotalMilliseconds > 0)
        {
          // Milliseconds is only the sub-second part, so waits end on whole seconds of remaining
          // time: with 5.3 s left it waits 0.3 s, giving about one tick per second.
          yield return new WaitForSeconds(timeSpan.Milliseconds * 0.001f);
        }
        else
        {
          if (_endAction != null)
          {
            _endAction.Invoke();
          }

          _isTimeStop = true;
          break;
        }

        yield return null;
      }
    }
  }
}
