using UnityEngine;
using System;

namespace FENNODEX {
  /// <summary>
  /// Message popup with a countdown. When the countdown ends, Cancel is hidden and OK becomes a
  /// refresh button.
  /// </summary>
  public class MessagePopupWithTimer : MessagePopup {
    enum Parts {
      TimerLabel                     = 10,
    }

    UILabel          _timerLabel                                   = null;

    FENNODEXTimer        _timer                                        = null;
    System.Action    _timerEndRefreshButtonAction                  = null;

    //===================================================================================================================
    #region Setter/ Getter
    #endregion

    //===================================================================================================================
    #region Base
    protected override bool Initialize() {
      if(!base.Initialize()) return false;

      _timerLabel                  = _parts[(int)Parts.TimerLabel].GetComponent<UILabel>();

      // The timer is added as a component once per popup. It is reused across SetData calls, which
      // is why Initialize is guarded.
      _timer                       = gameObject.AddComponent<FENNODEXTimer>();
      _timer.SetTimeType(FENNODEXTimer.TimeType.kLocal);
      _timer.SetTimerAction(TimerAction);
      _timer.SetTimeEndAction(new Action[] {TimerEndAction});

      return true;
    }
    #endregion

    //===================================================================================================================
    #region Public
    public void SetData(QUADABEX.GlobalMessagePopup.PopupType type, string title, string message, DateTime time, Action refreshAction,
      string okButtonString = "", System.Action okCallback = null, string cancelButtonString = "", System.Action cancelCallback = null) {

      SetData(type, title, message, okButtonString, okCallback, cancelButtonString, cancelCallback);

      // Stops any earlier countdown before starting the new one, and gives OK back the new ok
      // callback if an earlier countdown had turned it into refresh. "-" stays shown until the
      // first tick.
      _timer.StopTimer();
      SetButtonEvent(Buttons.kOk, OkButtonClick);
      _timerEndRefreshButtonAction = refreshAction;
      _timerLabel.text = "-";
      _timer.StartTimer(time);
    }
    #endregion

    //===================================================================================================================
    #region Private
    void TimerAction(TimeSpan timeSpan) {
      _timerLabel.text = FENNODEXUtil.GetDisplayRemainingTimeString(timeSpan);
    }

    /// <summary>
    /// OK is given back its default text and rewired to refresh. The ok callback from SetData is no
    /// longer called after this point, until SetData is called again.
    /// </summary>
    void TimerEndAction() {
      SetButtonActive(Buttons.kCancel, false);
      _buttonsGrid.Reposition();
      _okLabel.text = QUADABEX.TableUIString.GetUIString(311);
      //Ok 버튼에 리프레쉬 요청 버튼 콜백 다시 연결
      SetButtonEvent(Buttons.kOk, RefreshButtonAction);
    }

    /// <summary>
    /// Runs the refresh action and then closes the popup. A null action only closes it.
    /// </summary>
    void RefreshButtonAction() {
      if(_timerEndRefreshButtonAction != null) _timerEndRefreshButtonAction();
      ClosePopup();
    }
    #endregion
  }
}
