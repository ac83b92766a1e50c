using System;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 배틀 타이머 스크립트
    /// </summary>
    public class BattleTimer
    {
        public enum TimerState
        {
            Wait = 0,
            Playing,
            Pause,
            End
        }

        /// <summary>
        /// Unix epoch; millisecond values from outside are counted from this point.
        /// </summary>
        private DateTime _originTime = new DateTime(1970, 1, 1);
        private long _totalTimeTicks = 0;   // 총 시간
        private long _previousPlayTimeTicks = 0; //이전 play 시간
        private long _playTimeTicks = 0;    // 배틀 시작에서 종료까지 얼마나 플레이했는지
        private long _startUTCTick = 0;     // 배틀 시작 유티시 tick
        private long _serverTimeTickGap = 0;    // 서버 시간과 로컬타임 차이
        private TimerState _timerState = TimerState.Wait;
        private long _adjustPauseTicks = 0; //Pause가 걸렸던 ticks
        private DateTime? _clientSyncTime = null;   // synchronized game client time

        public BattleTimer()
        {

        }

        public long totalTimeTicks
        {
            get { return _totalTimeTicks; }
        }

        public long prevTimeTicks
        {
            get { return _previousPlayTimeTicks; }
        }

        public long playTimeTicks
        {
            get { return _playTimeTicks; }
        }

        public long serverTimeTickGap
        {
            get { return _serverTimeTickGap; }
        }

        public TimerState timerState
        {
            get { return _timerState; }
        }

        public long leftTimeTicks
        {
            get { return _totalTimeTicks - _playTimeTicks; }
        }


        public double leftTimeSecond
        {
            get { return (double)(_totalTimeTicks - _playTimeTicks) / 10000000.0; }
        }

        public double playTimeSecond
        {
            get { return (double)_playTimeTicks / 10000000.0; }
        }

        public double prevTimeSecond
        {
            get { return (double)_previousPlayTimeTicks / 10000000.0; }
        }

        void ResetTimer()
        {
            _totalTimeTicks = 0;
            _previousPlayTimeTicks = 0;
            _playTimeTicks = 0;
            _startUTCTick = 0;
            _timerState = TimerState.Wait;
            _clientSyncTime = null;    // 반드시 초기화 해줘야함, 이전 값이 남아있어서 테스트가 제대로 동작하지 않을 수 있다.
            _adjustPauseTicks = 0;
        }

        /// <summary>
        /// 타이머 일시정지 설정
        /// </summary>
        public void StopTimer()
        {
            _timerState = TimerState.Pause;
        }

        /// <summary>
        /// 타이머 완료 설정
        /// </summary>
        public void EndTimer()
        {
            _timerState = TimerState.End;
        }

        /// <summary>
        /// 타이머 재시작
        /// </summary>
        public void RestartTimer()
        {
            _timerState = TimerState.Playing;
        }

        /// <summary>
        /// make battle timer
        /// </summary>
        /// <param name="currentMilliseconds"></param>
        /// <returns></returns>
        public long ConvertMakeTime(long currentMilliseconds)
        {
            return _originTime.AddMilliseconds(currentMilliseconds).Ticks;
        }

        /// <summary>
        /// 싱글플에이서 시간용
        /// </summary>
        /// <param name="totalTimeSecond"></param>
        public void SetTimerForSingle(double totalTimeSecond)
        {
            // Ticks divided by 10,000 gives milliseconds since the epoch, the unit SetTimer
            // expects.
            var curTicks = (DateTime.UtcNow.Ticks - _originTime.Ticks) / 10000L; // utc to millisecond
            _serverTimeTickGap = 0; // 싱글플은 시간차이가 없다
            // SetTimer resets the state to Wait, so RestartTimer has to come after it for the
            // timer to run.
            SetTimer(curTicks, totalTimeSecond);

            RestartTimer();
        }

        /// <summary>
        /// 서버와 로컬 시간 차이를 설정한다
        /// </summary>
        /// <param name="serverGapTimeTick"></param>
        public void SetServerGapTime(long serverGapTimeTick)
        {
            _serverTimeTickGap = serverGapTimeTick;
            QUADABEX.Debug.LogWarning(String.Format("[BattleTimer] SetServerGapTime, _serverTimeTickGap To Millisecond= {0}", serverTimeTickGap / 10000L));
        }

        public void SetAdjustPauseTime(long pauseMillisecond)
        {
            // A pause of 1,500 ms becomes 15,000,000 ticks, taken off the play time in
            // UpdateTimer.
            _adjustPauseTicks = pauseMillisecond * 10000L;
            QUADABEX.Debug.LogWarning(String.Format("[BattleTimer] SetAdjustPauseTime, _adjustPauseTicks= {0}", _adjustPauseTicks));
        }

        /// <summary>
        /// set battle timer
        /// </summary>
        /// <param name="startMilliseconds"></param>
        /// <param name="totalTimeSecond"></param>
        public void SetTimer(long startMilliseconds, double totalTimeSecond)
        {
            QUADABEX.Debug.LogWarning("==============================Battle Start Timer");
            // The reset also clears the pause offset and the client sync time, so
            // SetAdjustPauseTime and SetClientSyncTime set before this call are lost.
            ResetTimer();
            //클라에서 3초 카운트다운에 쓰임
            _totalTimeTicks = (long)((totalTimeSecond + 3.0) * 10000000.0);
            // The server gap is not cleared by the reset and stays from the last SetServerGapTime.
            _startUTCTick = _originTime.AddMilliseconds(startMilliseconds).Ticks;
        }

        /// <summary>
        /// update battle timer
        /// </summary>
        /// <param name="deltaTimeTicks">ticks elapsed since the previous update</param>
        /// <param name="isLocal">true to advance by the local frame time</param>
        /// <returns>battle time as ticks</returns>
        public long UpdateTimer(out long deltaTimeTicks, bool isLocal = false)
        {
			// 거의 일상적인 체크
            deltaTimeTicks = 0;
            // Outside Playing, nothing advances and the delta is 0.
            if (_timerState != TimerState.Playing)
                return _playTimeTicks;

            // save previous play time as ticks
            _previousPlayTimeTicks = _playTimeTicks;


            // 전투 진행 시간 반환
            if (isLocal)
            {
                // Local mode adds frame time and ignores server time, the start tick and the pause
                // offset.
                _playTimeTicks += (long)(UnityEngine.Time.deltaTime * 10000000f);
            }
            else
            {
                // start-timeofday + client-offset + server-offset + pausedDelTime 
                _playTimeTicks = GetServerTimeTicks() - (_startUTCTick + _adjustPauseTicks);
            }

            //현실적으로 연산 과정이 1초 미만인 시간이여서 불가능한 체크 로직
			if (_playTimeTicks < _previousPlayTimeTicks)
            {
                QUADABEX.Debug.LogErrorOnLocal("[BattleTimer] UpdateTimer, _playTimeTicks < _previousPlayTimeTicks.", null);
                // Play time never goes back; a backwards step leaves it where it was and the delta
                // becomes 0.
                _playTimeTicks = _previousPlayTimeTicks;
            }

            deltaTimeTicks = _playTimeTicks - _previousPlayTimeTicks;
            return _playTimeTicks;
        }

        /// <summary>
        /// 클라이언트 입력에 대해 서버와 동기화될 시간을 지정한다.
        /// </summary>
        public void SetClientSyncTime(DateTime dateTime)
        {
            this._clientSyncTime = dateTime;
        }

        public void ResetClientSyncTime()
        {
            // Until cleared, GetServerTimeTicks keeps returning the fixed sync time instead of the
            // current time.
            this._clientSyncTime = null; // 반드시 호출해서 초기화 해줘야함, 이전 틱이 쌓여 있어서 틱 계산이 이상해 질수 있다.
        }

        /// <summary>
        /// Setting both values makes the next delta start from this point rather than from a jump.
        /// </summary>
        public void SetPlayTime(long timeTicks_)
        {
            _previousPlayTimeTicks = timeTicks_;
            _playTimeTicks = timeTicks_;
        }

        public long GetServerTimeTicks()
        {
            // NOTE: utc -> timeofday & offset -> sync with server
            if (this._clientSyncTime.HasValue)
                return this._clientSyncTime.Value.Ticks + this._serverTimeTickGap;
            else
                return DateTime.UtcNow.Ticks + this._serverTimeTickGap;
        }
    }
}
