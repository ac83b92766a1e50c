using UnityEngine;
using QUADABEX;

namespace FENNODEX {
    /// <summary>
    /// 상태이상의 효과 정보
    /// </summary>
    public class StatusEffectPack
    {
        #region 멤버 변수

        /// <summary>
        /// Unit sequence number of the caster. It is unsigned 64-bit so that it can hold the same
        /// values as the clone numbers built in StorageBattle.GetCloneSeqNo.
        /// </summary>
        private System.UInt64 _useUserNo;                       // 상태이상 발동 유저의 유닛 고유 번호
        private UnitStatusEffectType _statusEffectType;         // 상태이상 종류
        private int _statusEffectDataNo;                        // 테이블 데이터 참조 번호
        private float _posX;                                    // 유닛의 X값 (위치)
        
        #endregion

        #region 생성자

        /// <summary>
        /// 버프, 디버프 시에 넘겨주는 정보 묶음
        /// </summary>
        /// <param name="useUserNo_">상태이상 발동 유저의 유닛 고유 번호</param>
        /// <param name="statusEffectType_">상태이상 종류 </param>
        /// <param name="statusEffectDataNo_">테이블 데이터 참조 번호</param>
        /// <param name="posX_">유닛의 X값 (위치)</param>
        public StatusEffectPack(System.UInt64 useUserNo_, UnitStatusEffectType statusEffectType_, System.Int32 statusEffectDataNo_, float posX_)
        {
            _useUserNo              = useUserNo_;
            _statusEffectType       = statusEffectType_;
            _statusEffectDataNo     = statusEffectDataNo_;
            _posX                   = posX_;
        }

        #endregion

        #region 프로퍼티
        
        public System.UInt64 useUserNo { get { return _useUserNo; } }
        public UnitStatusEffectType statusEffectType { get { return _statusEffectType; } }
        public System.Int32 statusEffectDataNo { get { return _statusEffectDataNo; } }
        public float posX { get { return _posX; } }

        #endregion

        #region 메서드

        /// <summary>
        /// 값 복사
        /// </summary>
        /// <returns></returns>
        public StatusEffectPack Clone()
        {
            // Every field is a value type or an enum, so this new instance shares no state with
            // the original.
            StatusEffectPack statusEffectPack   = new StatusEffectPack(_useUserNo, _statusEffectType, _statusEffectDataNo, _posX);
            return statusEffectPack;
        }

        #endregion
    }

    /// <summary>
    /// 쿨인 상태이상 남은 쿨타임 계산 클래스
    /// </summary>
    public class StatusEffectCoolTime
    {
        #region 멤버 변수
        
        private long _startTimeTicks            = 0L;
        private long _adjustTimeTicks           = 0L;
        private float _coolTime                 = 0.0f;

        #endregion

        #region 생성자

        public StatusEffectCoolTime(System.Int64 startTime_, System.Int64 coolTime_)
        {
            _startTimeTicks                     = startTime_;
            
            _adjustTimeTicks                    = startTime_;
            
            _coolTime                           = coolTime_;
        }

        private StatusEffectCoolTime()
        { }
        
        #endregion

        #region 메서드
        
        /// <summary>
        /// 현재 시간 갱신 및 쿨타임 경과 여부 반환
        /// </summary>
        /// <param name="curTimeTicks">현재 시간</param>
        public System.Boolean UpdateCoolTimeAfterFinish(System.Int64 curTimeTicks)
        {
            _adjustTimeTicks                    = curTimeTicks;
            // The tick difference is compared against a float. A cooldown of exactly _coolTime
            // ticks still counts as running, and it finishes only on the next tick after that. The
            // constructor takes the cooldown in the same tick units as the start time, not in
            // seconds.
            if (_adjustTimeTicks - _startTimeTicks > _coolTime)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 값 복사
        /// </summary>
        /// <returns></returns>
        public StatusEffectCoolTime Clone()
        {
            // The parameterless private constructor is used here so that _adjustTimeTicks can be
            // copied as it is. Going through the public constructor would reset it to the start
            // time.
            StatusEffectCoolTime statusEffectCoolTime   = new StatusEffectCoolTime
            {
                _startTimeTicks                         = _startTimeTicks,
                _adjustTimeTicks                        = _adjustTimeTicks,
                _coolTime                               = _coolTime,
            };
            
            return statusEffectCoolTime;
        }

        #endregion
    }

    /// <summary>
    /// 유닛에 적용되는 상태이상 클래스
    /// StatusEffectDataNo : 몬스터 유닛 테이블에서 참조되는 번호
    /// StatusEffectCoolTime : 현재 남은 쿨타임. Update()를 통해서 쿨타임 값 경과한다. 0이 되면 만료되었음을 의미.
    /// AfterEffectCoolTime : 후적 쿨타임
    /// OwnerUserNo : 이 상태이상 효과를 일으킨 유저 번호. 예를 들면 체인치료 같은 경우 체인 힐을 필요한 대상 탐색이 필요한데 탐색의 기준이 됨
    /// </summary>
    public class StatusEffect
    {
        #region 멤버 변수
        
        private int _dataNo                         = 0;
        private ulong _useUserNo                    = 0L;                 // 상태이상 발동 유저 번호(유닛 번호)
        private long _durationTicks                 = 0L;
        private long _triggerActivateTimeTicks      = 0L;
        private long _startTimeTicks                = 0L;                 // 상태이상 시작 시점
        private float _objPositionX                 = 0.0f;               // 상태 이상이 붙는 유닛의 x좌표 (T값일 경우 유닛의 이동으로 계산.)
        /// <summary>
        /// The table stores this value as a plain multiplier, for example 0.5 for half speed.
        /// </summary>
        private float _moveSpeedRate                = 1.0f;               // 유닛의 이속에 대한 상태이상 적용 비율. (0.0f라면 상태이상 기간 동안 캐릭터는 이동이 불가. , 1.0f 라면 그대로 이동.)
        private float _attackSpeedRate              = 1.0f;               // 유닛의 공속에 대한 상태이상 적용 비율. (0.0f라면 상태이상 기간 동안 캐릭터는 공격 불가. , 1.0f 라면 그대로 공격.)
        private float _dotDamage                    = 0.0f;               // 일정 주기마다 가해지는 데미지
        private long _applyTimeTicks                = 0L;                 // 주기적인 움직임이 일어나는 시간 interval
        private int _magnetMovePos                  = 0;                  // 유닛의 0.1초당 x축 이동 거리
        private int _knockbackPow                   = 0;

        #endregion

        #region 생성자
        
        public StatusEffect(System.UInt64 useUserNo_, TableUnitStatusEffectData tableData, System.Single dotDamage, long startTimeTicks, float posX)
        {
            _dataNo                     = tableData.no;
            
            _useUserNo                  = useUserNo_;

            // The first DOT or pull interval fires at the start time itself. An update at the
            // start tick therefore applies one hit at once.
            _triggerActivateTimeTicks   = startTimeTicks;

            _startTimeTicks             = startTimeTicks;

            _objPositionX               = posX;

            _dotDamage                  = dotDamage;

            _moveSpeedRate              = tableData.moveSpeedRate;

            _attackSpeedRate            = tableData.attackSpeedRate;

            // AbilityValue 에 소숫점 값을 표시하기 위해서 0에 가장 가까운 상태에서 값을 표현하기 위해 1000 곱해 Table 에 소숫점을 없앤다. 
            _magnetMovePos              = (int)(tableData.magnetMovePos * 1000);

            _knockbackPow               = (int)(tableData.knockbackPow * 1000);

            // Seconds are converted to ticks at 10,000,000 ticks per second, the DateTime tick
            // convention. For example, 1.5 s becomes 15,000,000 ticks. The battle timer's
            // playTimeTicks must use the same unit.
            _durationTicks              = (long)(tableData.statusEffectDuration * 10000000.0f);

            _applyTimeTicks             = (long)(tableData.statusEffectApplyTime * 10000000.0f);
        }

        private StatusEffect()
        { }

        #endregion

        #region 프로퍼티

        public System.Int32 dataNo
        {
            get { return _dataNo; }
        }

        public System.UInt64 useUserNo
        {
            get { return _useUserNo; }
        }

        public long durationTicks
        {
            get { return _durationTicks; }
        }

        public long startTimeTicks
        {
            get { return _startTimeTicks; }
        }

        public float objPostionX
        {
            get { return _objPositionX; }
        }

        public float moveSpeedRate
        {
            get { return _moveSpeedRate; }
        }

        public float attackSpeedRate
        {
            get { return _attackSpeedRate; }
        }

        public System.Int32 knockbackPow
        {
            get { return _knockbackPow; }
        }

        #endregion

        #region 메서드

        /// <summary>
        /// 쿨타임 계산 Update Logic
        /// </summary>
        /// <param name="curTimeTicks"></param>
        public long UpdateAliveStatusEffectCoolTime(long curTimeTicks)
        {
            // Returns the remaining ticks. The value is zero or negative once the effect has
            // expired, so callers should test for <= 0 rather than == 0.
            return _startTimeTicks + _durationTicks - curTimeTicks;
        }

        /// <summary>
        /// 지속 데미지 계산 Update Logic
        /// 01 : 틱 지속시간에 대한 계산 -> 몇번 Tick에 데미지 받는지. (HOT,DOT)
        /// 02 : 틱 횟수가 있는 데미지 계산.
        /// </summary>
        /// <param name="curTimeTicks"></param>
        /// <returns></returns>
        public float UpdateDotHp(long curTimeTicks)
        {
            // DOT 데미지가 없는 유닛이라면 넘어감.
            if (0.0f == _dotDamage)
            {
                return 0.0f;  
            }

            float totalDamage = 0;
            // The loop catches up on every interval that passed since the last call. For example,
            // with a 0.5 s interval and an update that arrives 1.2 s after the last trigger, three
            // hits are summed at once. _applyTimeTicks must be positive, or the loop can never
            // pass curTimeTicks.
            while (_triggerActivateTimeTicks - curTimeTicks <= 0)
            {
                // _triggerActivateTimeTicks is shared with UpdatePosition. If both are called for
                // the same effect, whichever runs first consumes the due intervals.
                _triggerActivateTimeTicks += _applyTimeTicks;
                totalDamage += _dotDamage;
            }
            
            return totalDamage;
        }
        
        /// <summary>
        /// 위치 정보 계산 Update Logic
        /// Constructor에서 StateTime을 먼저 받아놓고 _applytimeTicks 만큼만 누적되면 도달 지점에 따라서 delta 만큼 x축 값 변경.
        /// </summary>
        /// <param name="curTimeTicks"></param>
        /// <param name="posX"></param>
        /// <returns></returns>
        public int UpdatePosition(long curTimeTicks, int posX, InGameObjDataBase data)
        {
            // 이동되지 않는 값(사도의 공간이동 등으로 적용 받는 기타 상태이상)
            if(0 == _magnetMovePos)
            {
                return 0;
            }
            
            int add = 0;
            
            // Like UpdateDotHp, this catches up on all elapsed intervals. Each interval adds one
            // step of _magnetMovePos, and it needs a positive _applyTimeTicks to terminate.
            while (_triggerActivateTimeTicks - curTimeTicks <= 0)
            {
                _triggerActivateTimeTicks += _applyTimeTicks;

                // The distance is measured from the position already moved this call (posX + add).
                // Because of this, several catch-up steps add up toward _objPositionX rather than
                // repeating the same step. The units must match, because posX is compared directly
                // with the stored float position.
                float distance = _objPositionX - (posX + add);

                if (distance == 0.0f)
                {
                    // When the unit already sits on the target, the interval is still consumed but
                    // no movement is added.
                    continue;
                }
                
                bool isWordLeftUnit = distance < 0.0f;
                // The step always has the fixed size _magnetMovePos, so the unit can overshoot the
                // target and then oscillate around it. For example, with a target of 100, posX 80
                // and a step of 50, the first step goes to 130 and the next step goes back to 80.
                add += isWordLeftUnit ? -_magnetMovePos : _magnetMovePos;
                
                // NOTE : 디버깅
                if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                {
                    // In the log the sign is flipped for enemy units, so both sides report the
                    // distance in the same orientation.
                    float reporterDistance = data.isAlly ? distance : -distance;
                    string reporterText = Util.StringFormat("[StatusEffect] currTime : ", curTimeTicks.ToString(), "\tTSeq : ", data.objSeqNo.ToString(), "\tmovePos : ", reporterDistance.ToString());
                    QUADABEX.Debug.LogSave(reporterText);
                }
            }

            // The return value is a delta to add to the caller's position, not an absolute
            // position.
            return add;
        }

        /// <summary>
        /// 지속 시간 연장
        /// DOT, HOT와 동일하게 Ticks를 기반으로 적용
        /// </summary>
        public void ReSettingStatusEffectDuration(System.Single newDurationTimeSecond, long curTimeTicks)
        {
            // Seconds are converted to ticks at 10,000,000 per second, the same as in the
            // constructor.
            var durationTimeTicks   = (long)(newDurationTimeSecond * 10000000.0f);
            var leftTime            = (_startTimeTicks + _durationTicks) - curTimeTicks;

            // This can only extend the duration, never shorten it. For example, if 2 s is left and
            // the new value is 3 s, the duration grows by 1 s. If the new value is 1 s, nothing
            // changes.
            var differenceTime      = durationTimeTicks - leftTime;
            if (differenceTime > 0)
            {
                _durationTicks      += differenceTime;
            }
        }

        /// <summary>
        /// 값 복사
        /// </summary>
        /// <returns></returns>
        public StatusEffect Clone()
        {
            // Every field is copied, including the current trigger time, so the clone continues
            // the same DOT and pull schedule rather than restarting it.
            StatusEffect statusEffect   = new StatusEffect
            {
                _dataNo                     = _dataNo,
                _useUserNo                  = _useUserNo,
                _durationTicks              = _durationTicks,
                _triggerActivateTimeTicks   = _triggerActivateTimeTicks,
                _startTimeTicks             = _startTimeTicks,
                _objPositionX               = _objPositionX,
                _moveSpeedRate              = _moveSpeedRate,
                _attackSpeedRate            = _attackSpeedRate,
                _dotDamage                  = _dotDamage,
                _applyTimeTicks             = _applyTimeTicks,
                _magnetMovePos              = _magnetMovePos,
                _knockbackPow               = _knockbackPow,
            };
            
            return statusEffect;
        }
        
        #endregion
    }

    /// <summary>
    /// 상태이상 연출을 담당하는 클래스.
    /// </summary>
    public class StatusEffectDirecting : MonoBehaviour
    {
        #region 멤버 변수
    
        private UnitStatusEffectType _statusEffectType;
        private StatusEffectDirectionEnd _endCallback;
        private long _startTimeTicks                = 0L;
        private long _durationTicks                 = 0L;
        private float _statusSpeedRate;
        private bool _isRun                         = false;    // 첫 Update()에서만 시작 시간 계산 해야함

        #endregion

        #region 메서드

        /// <summary>
        /// 상태이상 연출 정보를 설정하고 연출을 시작한다.
        /// </summary>
        /// <param name="statusEffectType">상태이상 타입</param>
        /// <param name="endCallback">상태이상이 끝났음을 알림</param>
        /// <param name="speedRate">유닛의 속도에 대한 상태이상 배율 관련 파라매터 (넘겨준 값에 따라서 상태이상에 의한 연출 조절)</param>
        public void Initialize(UnitStatusEffectType statusEffectType, System.Int64 startTime, System.Int64 duration, float speedRate, StatusEffectDirectionEnd endCallback = null)
        {
            _statusEffectType       = statusEffectType;
            _endCallback            = endCallback;
            _startTimeTicks         = startTime;
            _durationTicks          = duration;
            _statusSpeedRate        = speedRate;
            _isRun                  = true;
        }
        
        /// <summary>
        /// 프로젝터 튀는 이슈가 있으니 Update를 활용하는걸 추천. 외부 지점에서 Ticks를 계속해서 넘겨주는 부분에서 프로젝터 튀는 양상 발견.
        /// </summary>
        private void Update()
        {
            if (_isRun == false)
            {
                return;
            }

            // The elapsed time is read from the battle timer every frame. Comparing against
            // playTimeTicks keeps the visual effect in step with the battle clock even when frames
            // drop.
            if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.battleTimer.playTimeTicks - _startTimeTicks > _durationTicks)
            {
                // The flag is cleared before EndAction so that the callback and Destroy run only
                // once, even if Update is called again before the object is removed.
                _isRun              = false;
                
                EndAction();
            }
        }

        /// <summary>
        /// 상태이상 연출이 끝났음을 알림.
        /// </summary>
        public void DirectingEnd()
        {
            // Setting the duration to zero makes the next Update end the visual effect as soon as
            // any time has elapsed since _startTimeTicks. It does not end it immediately.
            _durationTicks          = 0L;
        }

        /// <summary>
        /// 디버프가 중첩될 경우. 중첩 된 이펙트는 지속시간에 포함될때 호출. 덧씌워진 값을 고려한 newDurationTimeTicks 값으로 지속시간을 설정.
        /// 중첩 된 상태이상 차감 따로 없음
        /// </summary>
        ///<param name="newDurationTimeTicks"></param>
        public void ReSettingStatusEffectDirecting(System.Int64 newDurationTimeTicks)
        {
            // This replaces the duration, measured from the original _startTimeTicks. The caller
            // must pass the total length counted from the start, not the remaining time.
            _durationTicks              = newDurationTimeTicks;
        }

        private void EndAction()
        {
            if (_endCallback != null)
            {
                // The callback runs before Destroy, so the callback can still read this component.
                _endCallback.Invoke(_statusEffectType);
            }

            Destroy(gameObject);
        }
        
        #endregion

        #region 프로퍼티

        public float statusSpeedRate
        {
            get { return _statusSpeedRate; }
        }

        #endregion
    }
}
