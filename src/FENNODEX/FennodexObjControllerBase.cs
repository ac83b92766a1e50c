/*
 * Drives the visible and audible side of a summoned unit in a Unity scene, reacting to its data
 * object rather than holding game rules of its own. Init wires the data's delegates to the On*
 * handlers, resolves the effect anchors, faces and scales the unit, and builds each state's effect
 * prefabs once, parked inactive and keyed by UnitState, so later state changes only switch them on
 * and off. Attack and special attack spawn bullet prefabs that fly, appear or beam onto a target's
 * anchor, and coroutines place the hit effects after a fire time converted from ticks. Update
 * keeps facing and the HP bar in step each frame until the state reaches SummoningCancel.
 * RemoveObject tears down sound, marks and status visuals before the base pool removal.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// When this component is added, Unity also adds a DirectingController, because the tint,
    /// blink, fade and sorting calls below all go through _directingController.
    /// </summary>
    [RequireComponent(typeof(DirectingController))]
    public abstract class FennodexObjControllerBase : FennodexSummonControllerBase
    {
        /// <summary>
        /// Inspector pairing of an effect prefab and the transform to spawn it under;
        /// CreateEffectPackContainObjectList uses this transform when parent is left empty.
        /// </summary>
        [System.Serializable]
        public class EffectPack
        {
            public Transform parent;
            public Object resource;
        }

        /// <summary>
        /// Caches one instantiated effect together with the components looked up from it, so
        /// PlayEffects can turn it, restart it and set its speed without calling GetComponent
        /// again. It is a struct and is copied by value, but every field is a reference, so each
        /// copy acts on the same scene objects.
        /// </summary>
        private struct EffectPackContainObject
        {
            private GameObject _rootGameObject;
            private FennodexUnitController _fennodexUnitController;
            private ParticleSystem[] _particleSystemArray;

            public EffectPackContainObject(GameObject gameObject_)
            {
                _rootGameObject = gameObject_;
                _fennodexUnitController = _rootGameObject.GetComponent<FennodexUnitController>();
                // Inactive children must be included because the effect root is switched off
                // before this constructor runs; with false the search would skip the whole
                // inactive hierarchy and return no particle systems.
                _particleSystemArray = _rootGameObject.GetComponentsInChildren<ParticleSystem>(true);
            }

            public GameObject rootGameObject { get { return _rootGameObject; } }

            public FennodexUnitController fennodexUnitController { get { return _fennodexUnitController; } }

            public ParticleSystem[] particleSystemArray { get { return _particleSystemArray; } }

            public void SetActive(bool isActive)
            {
                _rootGameObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// Timing data for one attack kind. attackTriggerTime is the delay counted down before
        /// bullets spawn, and bulletAnimationTime is divided by the fire time to set each bullet's
        /// animator speed.
        /// </summary>
        [System.Serializable]
        public class AnimationPack
        {
            // Animation 전체 플레이 타임
            public float animationPlayTime;

            // Bullet 발사 시간
            // attack일 경우 Bullet 발사 까지 딜레이
            public float attackTriggerTime;

            // 타격시 Damaging 처리 시간
            public float damageTriggerTime;

            // 공격시 차례로 일정 딜레이 후에 damaging 효과 나타나게 처리.
            public List<float> multiAttackTriggerTimeList;

            // 공격 이펙트 딜레이 타임
            // 미리 생성될 시간을 뜻함.
            // bullet의 커브값을 미리 갖고 있는 타임
            public float bulletAnimationTime = 2.5f;

            /// <summary>
            /// Each entry spawns one bullet per shot. An empty list makes OnAttack and
            /// OnSpecialAttack skip bullets altogether.
            /// </summary>
            public List<BulletPack> bulletOriginObjectList;
        }

        /// <summary>
        /// Describes one projectile: where it starts, what it looks like, the effect shown on
        /// arrival, and how it reaches the target.
        /// </summary>
        [System.Serializable]
        public class BulletPack
        {
            // 부모 트랜스폼
            public Transform parent;

            // 총알 이펙트 리소스
            public Object resource;

            // 총알 Finish 이펙트 리소스
            public Object finishEffectResource;

            /// <summary>
            /// Chooses the anchor on the target that the bullet aims at and that its finish effect
            /// is spawned under.
            /// </summary>
            public FxParentType hitPositionType;

            /// <summary>
            /// Seconds a Point or Laser bullet lives before Destroy removes it. Forward bullets are
            /// removed by the iTween completion call instead.
            /// </summary>
            public float destroyTime;

            // 생성하지 않을 간격 설정. 적과 바로 옆에 붙어있을 경우
            public float notCreatedInterval;

            // 총알 순간이동 여부
            public BulletMoveType bulletMoveType = BulletMoveType.Forward;
        }

        /// <summary>
        /// Child names looked up with Transform.Find. The Animator child hangs under this
        /// transform, while FX_Root and Transform_obj hang under the animator's transform.
        /// </summary>
        private const string TRANSFORM_NAME = "Transform_obj";
        private const string FX_ROOT_NAME = "FX_Root";
        private const string ANIMATOR_NAME = "Animator";

        /// <summary>
        /// SetFxParentTrans fills this with one entry per FxParentType. Anchors missing from the
        /// prefab map to the unit's own transform, so after Init no value is null.
        /// </summary>
        protected Dictionary<FxParentType, Transform> _fxParentList = new Dictionary<FxParentType, Transform>();

        /// <summary>
        /// Each list is turned into inactive instances once, in Init, and then replayed by
        /// PlayEffects for the matching state.
        /// </summary>
        public List<EffectPack> _attackEffect;
        public List<EffectPack> _preSummoningEffect;
        public List<EffectPack> _summoningEffect;
        public List<EffectPack> _moveEffect;
        public List<EffectPack> _deadEffect;
        public List<EffectPack> _specialIdleEffect;
        public List<EffectPack> _specialEffect;
        public List<EffectPack> _specialMoveEffect;
        /// <summary>
        /// Read from the attacker's controller, not this one: when this unit is damaged,
        /// ProcessingHitEffect spawns its last attacker's entries at this unit's hit anchor.
        /// </summary>
        public List<Object> _damageEffect = new List<Object>();

        public AnimationPack attackAnimationData;
        public AnimationPack specialAnimationData;

        protected InGameUIProgressBase _progressBar;
        protected Transform _childTransform;
        protected Animator _animator;
        private Transform _fxRoot;
        private Transform _anotherAnimatorTransform;
        private GameObject _attackPossibleMark;
        private Transform _attackPossibleMarkTrans;
        private Transform _hpProgressUiTrans;
        /// <summary>
        /// A null value stands for a state whose effect list was empty. Entries are added only when
        /// the key is missing, so a pooled object re-initialised later keeps and reuses its first
        /// instances.
        /// </summary>
        private Dictionary<UnitState, List<EffectPackContainObject>> _effectPackContainObjectListDictionary = new Dictionary<UnitState, List<EffectPackContainObject>>();
        protected Dictionary<UnitStatusEffectType, StatusEffectDirecting> _statusEffectDirectingList;
        protected Transform _uiRoot;
        protected bool _isRangeIn;
        /// <summary>
        /// Random normalized start point for the Move clip, drawn again on every Init, so units
        /// that start walking together do not share the same stride phase.
        /// </summary>
        [Range(0.0f, 1.0f)]
        float _animationStartTime;
        /// <summary>
        /// Created once on the animator's GameObject and kept across re-initialisations. It is
        /// enabled only while the move loop runs.
        /// </summary>
        protected AudioSource _moveSoundSrc;
        protected bool _isMoveSoundOn;
        /// <summary>
        /// Target for normal attack bullets, set through OnSetAttackTarget. The special attack does
        /// not use it and passes its own target instead.
        /// </summary>
        protected FennodexObjControllerBase _attackTargetController;
        /// <summary>
        /// Y rotation the animator had when first resolved. SetDirection turns the animator
        /// relative to this value.
        /// </summary>
        private float _animatorOriginRotationY;

        /// <summary>
        /// Animator state names for each UnitState. The handlers index this map directly, so a
        /// state missing from it throws KeyNotFoundException.
        /// </summary>
        protected Dictionary<UnitState, string> _aniList = new Dictionary<UnitState, string>()
        {
            { UnitState.PreIdle, "preidle" },
            { UnitState.Idle, "idle" },
            { UnitState.PreSummoning, "presummoning" },
            { UnitState.Summoning, "summoning" },
            { UnitState.Attack, "attack" },
            { UnitState.SpecialIdle, "idleSp"},
            { UnitState.SpecialAttack, "attackSp"},
            { UnitState.SpecialMove, "moveSp"},
            { UnitState.Move, "move" },
            { UnitState.Dead, "die" },
        };

        protected Vector3 _originAngle = Vector3.zero;

        /// <summary>
        /// Indexes without a check and throws for a missing key. Every FxParentType from None up to
        /// Max is present once SetFxParentTrans has run.
        /// </summary>
        public Transform GetFxParentTrans(FxParentType type)
        {
            return _fxParentList[type];
        }

        /// <summary>
        /// Returns the world origin instead of throwing when the anchor is not registered, for
        /// example on a target that has not been initialised yet.
        /// </summary>
        public Vector3 GetFxParentTransPos(FxParentType type)
        {
            if (_fxParentList.ContainsKey(type) == false)
            {
                return Vector3.zero;
            }

            return _fxParentList[type].position;
        }

        public InGameUIProgressBase progressBar
        {
            get { return _progressBar; }
        }

        public GameObject attackPossibleMark
        {
            get { return _attackPossibleMark; }
        }

        #region 프로퍼티

        /// <summary>
        /// Direct cast of the base summon data. A null _summonData stays null, while data of an
        /// unrelated type throws InvalidCastException.
        /// </summary>
        protected InGameObjDataBase _objData
        {
            get { return (InGameObjDataBase)_summonData; }
        }

        public InGameObjDataBase objData { get { return (InGameObjDataBase)_summonData; } }

        public Transform childTransform { get { return _childTransform; } }

        #endregion

        /// <summary>
        /// 초기화 처리.
        /// </summary>
        public override void Init(InGameSummonDataBase data)
        {
            base.Init(data);

            // Anchors are rebuilt first because the effect, bullet and status-effect code below
            // depends on _fxParentList.
            SetFxParentTrans();

            if (_objData != null)
            {
                // SetDirection returns at once when _curDirection already matches, so on a reused
                // object whose stored direction is unchanged this only records the value.
                _originDirection = data.originDirection;

                //방향 초기화.
                SetDirection(_originDirection);


                // Plain assignment replaces whatever handlers the data held before, so
                // re-initialising a pooled object does not stack duplicate callbacks.
                _objData.idleDelegate = OnIdle;
                _objData.attackDelegate = OnAttack;
                _objData.preSummoningDelegate = OnPreSummoning;
                _objData.summoningDelegate = OnSummoning;
                _objData.deadDelegate = OnDead;
                _objData.moveDelegate = OnMove;
                _objData.removeDelegate = OnRemove;
                _objData.damageDelegate = OnDamage;
                _objData.specialIdleDelegate = OnSpecialIdle;
                _objData.specialAttackDelegate = OnSpecialAttack;
                _objData.specialMoveDelegate = OnSpecialMove;
                _objData.setAttackTargetDelegate = OnSetAttackTarget;
                _objData.statusEffectDelegate = OnStatusEffect;

                // Only X comes from the data; the Y and Z already set on the object are kept.
                transform.localPosition = new Vector3(_objData.curResourcePositionX, transform.localPosition.y, transform.localPosition.z);

                // Multiplies the current scale rather than setting it. A unit at scale 1 with
                // resourceSizeControl 1.5 ends at 1.5.
                transform.localScale = transform.localScale * _objData.tableUnitData.resourceSizeControl;

                // The source is attached to the animator's object and its clip is loaded from
                // "Sound/Move/" plus the table's move sound name. Both happen only the first time.
                if (_moveSoundSrc == null)
                {
                    _moveSoundSrc = GetAnimator().gameObject.AddComponent<AudioSource>();
                    _moveSoundSrc.clip = QUADABEX.ResourceLoader.LoadResource<AudioClip>("Sound/Move/" + _objData.tableUnitData.moveSound, false);
                }

                // The source stays disabled until PlayMoveSound turns it on for the Move state.
                _isMoveSoundOn = false;
                _moveSoundSrc.enabled = _isMoveSoundOn;
            }

            // Recorded after the direction is set, from the Transform_obj child under the
            // animator.
            _originAngle = GetChildTransform().localEulerAngles;

            _directingController.AdjustRenderSorting();

            // Each guard builds a state's effect instances only once in the component's lifetime.
            // Attack and SpecialMove are always added here, which PlayEffects relies on when it
            // indexes those keys directly.
            if(_effectPackContainObjectListDictionary.ContainsKey(UnitState.Attack) == false)
            {
                _effectPackContainObjectListDictionary.Add(UnitState.Attack, CreateEffectPackContainObjectList(UnitState.Attack, _attackEffect));
            }

            if (_effectPackContainObjectListDictionary.ContainsKey(UnitState.SpecialIdle) == false)
            {
                _effectPackContainObjectListDictionary.Add(UnitState.SpecialIdle, CreateEffectPackContainObjectList(UnitState.SpecialIdle, _specialIdleEffect));
            }

            if (_effectPackContainObjectListDictionary.ContainsKey(UnitState.SpecialAttack) == false)
            {
                _effectPackContainObjectListDictionary.Add(UnitState.SpecialAttack, CreateEffectPackContainObjectList(UnitState.Attack, _specialEffect));
            }

            if (_effectPackContainObjectListDictionary.ContainsKey(UnitState.SpecialMove) == false)
            {
                _effectPackContainObjectListDictionary.Add(UnitState.SpecialMove, CreateEffectPackContainObjectList(UnitState.SpecialMove, _specialMoveEffect));
            }

            if (_effectPackContainObjectListDictionary.ContainsKey(UnitState.PreSummoning) == false)
            {
                _effectPackContainObjectListDictionary.Add(UnitState.PreSummoning, CreateEffectPackContainObjectList(UnitState.PreSummoning, _preSummoningEffect));
            }

            if (_effectPackContainObjectListDictionary.ContainsKey(UnitState.Summoning) == false)
            {
                _effectPackContainObjectListDictionary.Add(UnitState.Summoning, CreateEffectPackContainObjectList(UnitState.Summoning, _summoningEffect));
            }

            if (_effectPackContainObjectListDictionary.ContainsKey(UnitState.Move) == false)
            {
                _effectPackContainObjectListDictionary.Add(UnitState.Move, CreateEffectPackContainObjectList(UnitState.Move, _moveEffect));
            }

            if (_effectPackContainObjectListDictionary.ContainsKey(UnitState.Dead) == false)
            {
                _effectPackContainObjectListDictionary.Add(UnitState.Dead, CreateEffectPackContainObjectList(UnitState.Dead, _deadEffect));
            }

            // Status-effect visuals start empty on each Init; OnStatusEffect adds to this map and
            // EndStatusEffectDirection removes from it.
            _statusEffectDirectingList = new Dictionary<UnitStatusEffectType, StatusEffectDirecting>();

            if (_progressBar != null)
            {
                _progressBar.ActiveHpProgress();
            }

            _attackTargetController = null;
            // Random.Range with float bounds can return any value from 0 to 1 inclusive.
            _animationStartTime = Random.Range(0f, 1f);

            // Initialisation ends by entering the pre-summon presentation, which starts the fade
            // coroutine, the summon sound and the PreSummoning effects.
            OnPreSummoning();
        }

        /// <summary>
        /// Builds the anchor map from children named FX_Root/&lt;enum name&gt; under the animator,
        /// for example "FX_Root/FX_Hit". Any anchor the prefab lacks falls back to this transform,
        /// so lookups never return null.
        /// </summary>
        private void SetFxParentTrans()
        {
            _fxParentList.Clear();

            // Max is excluded, so it serves only as the loop bound and never gets an anchor.
            for (FxParentType fxParentType = FxParentType.None; fxParentType < FxParentType.Max; fxParentType++)
            {
                Transform fxParentTrans = GetAnimator().transform.Find(FX_ROOT_NAME + "/" + fxParentType);
                if (fxParentTrans == null)
                {
                    fxParentTrans = transform;
                }

                _fxParentList.Add(fxParentType, fxParentTrans);
            }
        }

        /// <summary>
        /// Searched for once and cached. Because a missing child falls back to this transform, the
        /// cached value is never null and the search is not repeated.
        /// </summary>
        public Transform GetAttackPossibleMarkTrans()
        {
            if (_attackPossibleMarkTrans == null)
            {
                _attackPossibleMarkTrans = GetAnimator().transform.Find("AttackPossibleMarkTrans");

                if (_attackPossibleMarkTrans == null)
                {
                    _attackPossibleMarkTrans = transform;
                }
            }

            return _attackPossibleMarkTrans;
        }

        /// <summary>
        /// Same lazy lookup and fallback as the attack mark anchor, for the HP bar's anchor child.
        /// </summary>
        public Transform GetHpProgressUiTrans()
        {
            if (_hpProgressUiTrans == null)
            {
                _hpProgressUiTrans = GetAnimator().transform.Find("HpProgressUiTrans");

                if (_hpProgressUiTrans == null)
                {
                    _hpProgressUiTrans = transform;
                }
            }

            return _hpProgressUiTrans;
        }

        /// <summary>
        /// 소환, 스킬 타겟 표시.
        /// </summary>
        /// <param name="isActive">사용중 여부.</param>
        public void SetActiveAttackPossibleMark(bool isActive)
        {
            if (_attackPossibleMark != null)
            {
                _attackPossibleMark.SetActive(isActive);
            }
        }

        /// <summary>
        /// 적 유닛 사거리 인식 여부.
        /// </summary>
        /// <param name="isRangeIn">인식 여부.</param>
        public void SetActiveSummonUnitAttackRangeIn(bool isRangeIn)
        {
            // Stores the flag so that ResetDamageDirecting can restore the same tint after a hit
            // flash: grey while inside an enemy's range, black otherwise.
            _isRangeIn = isRangeIn;

            // 적 유닛 사거리에 들어간 시점...회색
            if (_isRangeIn == true)
            {
                _directingController.SetAddColor(Color.gray);
            }
            // 패링 구간에서 벗어난 시점
            else if (_isRangeIn == false)
            {
                _directingController.SetAddColor(Color.black);
            }
        }

        public virtual void SetUIRoot(Transform root)
        {
            _uiRoot = root;
        }

        public void SetAttackPossibleMark(GameObject obj)
        {
            _attackPossibleMark = obj;
        }

        public virtual void SetProgressBar(InGameUIProgressBase progressBar)
        {
            _progressBar = progressBar;
        }

        public void SetAddColor(Color32 color)
        {
            _directingController.SetAddColor(color);
        }

        //특정 색으로 점멸
        public void SetColorBlink(bool isOn, BlinkColorType color)
        {
            _directingController.SetColorBlink(isOn, color);
        }

        /// <summary>
        /// Returns null when the pack or its resource is missing, and callers skip that bullet. The
        /// fallback parent is written back into the serialized pack, so it sticks for later shots.
        /// </summary>
        GameObject CreateBullet(BulletPack pack)
        {
            if (pack == null)
            {
                return null;
            }

            if (pack.resource == null)
            {
                return null;
            }

            if (pack.parent == null)
            {
                pack.parent = transform;
            }

            // 총알 파티클 생성
            GameObject bullet = QUADABEX.ResourceLoader.CreatePrefab(pack.resource, transform.parent, pack.parent.position);

            return bullet;
        }

        # region Special, Attack

        /// <summary>
        /// Fires one bullet per entry in attackAnimationData at _attackTargetController. It does
        /// nothing without data, without a target, or once this unit has reached SummoningCancel or
        /// a later state.
        /// </summary>
        void PlayAttackBulletObj()
        {
            if (_objData == null)
            {
                return;
            }

            // 대상체가 있는가?
            if (_attackTargetController == null)
            {
                return;
            }

            // Object 데이터가 제거중이거나, 제거된 경우
            if (_objData.state >= UnitState.SummoningCancel)
            {
                return;
            }

            if (_attackTargetController.objData == null)
            {
                return;
            }

            // 총알 객체 생성한다.
            for (int i = 0; i < attackAnimationData.bulletOriginObjectList.Count; i++)
            {
                BulletPack pack = attackAnimationData.bulletOriginObjectList[i];

                if (pack.parent == null)
                {
                    Debug.LogErrorWithAdditionalData("[FennodexObjControlllerBase] PlayAttackBulletObj, pack.parent is null. name= ", name);
                    pack.parent = transform;
                }

                // Gap along X in data coordinates between shooter and target; only Forward bullets
                // use it to decide whether to skip spawning.
                float distance = Mathf.Abs(_objData.curResourcePositionX - _attackTargetController.objData.curResourcePositionX);
                // Ticks are converted to seconds at ten million per second, so 5,000,000 ticks
                // gives a fire time of 0.5 s. This is both the flight time and the delay before
                // the finish effect appears.
                float fireTime = _objData.attackDamageTriggerTimeTicks / 10000000.0f;           // 실질 맞는 시간.

                // A Forward bullet is not spawned when the target is this close; with
                // notCreatedInterval 1.0 and a distance of 0.6, only the finish effect is
                // scheduled.
                if (pack.bulletMoveType == BulletMoveType.Forward
                    && distance <= pack.notCreatedInterval)
                {
                    if (pack.finishEffectResource != null)
                    {
                        StartCoroutine(CreateBulletFinishEffect(fireTime, _attackTargetController.GetFxParentTrans(pack.hitPositionType), pack.finishEffectResource));
                    }

                    continue;
                }

                //총알생성
                GameObject bullet = CreateBullet(pack);
                if (bullet == null)
                {
                    continue;
                }

                // Positive when the start anchor lies to the right of the target's hit point,
                // meaning the bullet travels toward negative X; Forward and Point bullets then
                // flip with a negative X scale.
                float temp = pack.parent.position.x - _attackTargetController.GetFxParentTransPos(pack.hitPositionType).x;

                switch (pack.bulletMoveType)
                {
                    case BulletMoveType.Forward:
                        {
                            float distance2 = distance / GSingleton<StageManager>.instance.GetBulletSpeedStandardDistance();
                            Animator animator = bullet.GetComponentInChildren<Animator>();
                            // Makes the bullet clip finish in time with its flight: with
                            // bulletAnimationTime 2.5 and a fire time of 0.5, the animator speed
                            // becomes 5.
                            float animationPlayTime = attackAnimationData.bulletAnimationTime / fireTime;

                            animator.speed = animationPlayTime;

                            // 이동 처리
                            iTween.MoveTo(bullet,
                            iTween.Hash
                            (
                                "position", _attackTargetController.GetFxParentTransPos(pack.hitPositionType),
                                "easeType", iTween.EaseType.linear,
                                "time", fireTime,
                                "islocal", false,
                                "oncomplete", "DestroyObject"
                            ));

                            // Z 축 이동에 대한 방향을 정한다.
                            if (temp > 0)
                            {
                                bullet.transform.localScale = new Vector3(-1, 1, 1);
                            }

                            break;
                        }

                    // A Point bullet appears directly on the hit point and is removed after
                    // destroyTime.
                    case BulletMoveType.Point:
                        {
                            bullet.transform.position = _attackTargetController.GetFxParentTransPos(pack.hitPositionType);
                            Destroy(bullet, pack.destroyTime);

                            if (temp > 0)
                            {
                                bullet.transform.localScale = new Vector3(-1, 1, 1);
                            }

                            break;
                        }

                    // A Laser bullet stays at its start anchor; only its BulletLaser Target is
                    // moved onto the hit point.
                    case BulletMoveType.Laser:
                        {
                            bullet.GetComponent<BulletLaser>().Target.position = _attackTargetController.GetFxParentTransPos(pack.hitPositionType);
                            Destroy(bullet, pack.destroyTime);
                            break;
                        }
                }

                // Scheduled for every bullet that was spawned, whatever its move type, and lands
                // on the target's chosen anchor after fireTime.
                if (pack.finishEffectResource != null)
                {
                    StartCoroutine(CreateBulletFinishEffect(fireTime, _attackTargetController.GetFxParentTrans(pack.hitPositionType), pack.finishEffectResource));
                }
            }
        }

        /// <summary>
        /// Same flow as PlayAttackBulletObj but driven by specialAnimationData and
        /// specialDamageTriggerTimeTicks, with the target passed in as captured when the special
        /// attack began.
        /// </summary>
        void PlaySpecialBulletObj(FennodexObjControllerBase targetController)
        {
            if (_objData == null)
            {
                return;
            }

            // 대상체가 있는가?
            if (targetController == null)
            {
                return;
            }

            // Object 데이터가 제거중이거나, 제거된 경우
            if (_objData.state >= UnitState.SummoningCancel)
            {
                return;
            }

            if (targetController.objData == null)
            {
                return;
            }

            // 총알 객체 생성한다.
            for (int i = 0; i < specialAnimationData.bulletOriginObjectList.Count; i++)
            {
                BulletPack pack = specialAnimationData.bulletOriginObjectList[i];

                if (pack.parent == null)
                {
                    Debug.LogErrorWithAdditionalData("[FennodexObjControlllerBase] PlaySpecialBulletObj, pack.parent is null. name= ", name);
                    pack.parent = transform;
                }

                float distance = Mathf.Abs(_objData.curResourcePositionX - targetController.objData.curResourcePositionX);
                // Ticks to seconds as in the normal attack, here using the special attack's damage
                // timing.
                float fireTime = _objData.specialDamageTriggerTimeTicks / 10000000.0f;           // 실질 맞는 시간.

                if (pack.bulletMoveType == BulletMoveType.Forward
                    && distance <= pack.notCreatedInterval)
                {
                    if (pack.finishEffectResource != null)
                    {
                        StartCoroutine(CreateBulletFinishEffect(fireTime, targetController.GetFxParentTrans(pack.hitPositionType), pack.finishEffectResource));
                    }

                    continue;
                }

                //총알생성
                GameObject bullet = CreateBullet(pack);
                if (bullet == null)
                {
                    continue;
                }

                float temp = pack.parent.position.x - targetController.GetFxParentTransPos(pack.hitPositionType).x;

                switch (pack.bulletMoveType)
                {
                    case BulletMoveType.Forward:
                        {
                            float distance2 = distance / GSingleton<StageManager>.instance.GetBulletSpeedStandardDistance();
                            Animator animator = bullet.GetComponentInChildren<Animator>();
                            float animationPlayTime = specialAnimationData.bulletAnimationTime / fireTime;

                            // Unlike the normal attack, the speed is also divided by the distance
                            // measured in standard bullet distances: 2.5 / 0.5 gives 5, and a
                            // distance of 6 against a standard of 3 gives 2, so the speed ends at
                            // 2.5.
                            animator.speed = animationPlayTime / distance2;

                            // 이동 처리
                            iTween.MoveTo(bullet,
                            iTween.Hash
                            (
                                "position", targetController.GetFxParentTransPos(pack.hitPositionType),
                                "easeType", iTween.EaseType.linear,
                                "time", fireTime,
                                "islocal", false,
                                "oncomplete", "DestroyObject"
                            ));

                            // Z 축 이동에 대한 방향을 정한다.
                            if (temp > 0)
                            {
                                bullet.transform.localScale = new Vector3(-1, 1, 1);
                            }

                            break;
                        }

                    case BulletMoveType.Point:
                        {
                            bullet.transform.position = targetController.GetFxParentTransPos(pack.hitPositionType);
                            Destroy(bullet, pack.destroyTime);

                            if (temp > 0)
                            {
                                bullet.transform.localScale = new Vector3(-1, 1, 1);
                            }

                            break;
                        }

                    case BulletMoveType.Laser:
                        {
                            bullet.GetComponent<BulletLaser>().Target.position = targetController.GetFxParentTransPos(pack.hitPositionType);
                            Destroy(bullet, pack.destroyTime);
                            break;
                        }
                }

                if (pack.finishEffectResource != null)
                {
                    StartCoroutine(CreateBulletFinishEffect(fireTime, targetController.GetFxParentTrans(pack.hitPositionType), pack.finishEffectResource));
                }
            }
        }

        /// <summary>
        /// 파괴 시간동안 유지하다가 소멸 이펙트 발견.
        /// </summary>
        private IEnumerator CreateBulletFinishEffect(float createTime, Transform createTrans, Object resource)
        {
            // Counts down in 0.1 s waits while runTime is still zero or more. A createTime of 0.25
            // runs through 0.15, 0.05 and -0.05, so three waits pass (0.3 s), and a createTime of
            // 0 still waits once.
            float tickTime = 0.1f;
            float runTime = createTime;
            while (runTime >= 0)
            {
                runTime -= tickTime;
                yield return new WaitForSeconds(tickTime);
            }

            // The effect is parented to the target's anchor, so it follows the target, and it is
            // turned 180 degrees on Y just like the hit effects.
            var effect = QUADABEX.ResourceLoader.CreatePrefab(resource, createTrans);
            effect.transform.localEulerAngles = new Vector3(0f, 180f, 0f);

            // Kept in _shouldBeGoneObjList together with the hit effects spawned in
            // ProcessingHitEffect.
            _shouldBeGoneObjList.Add(effect);
        }

        #endregion

        #region outline & effect

        /// <summary>
        /// 이펙트 파일 읽은 다음, 리스트 만들기.
        /// </summary>
        private List<EffectPackContainObject> CreateEffectPackContainObjectList(UnitState state, List<EffectPack> packs)
        {
            // An empty list yields null rather than an empty list; PlayEffects and ResetObjList
            // check for that null. The state argument is not read.
            if (packs.Count <= 0)
            {
                return null;
            }

            List<EffectPackContainObject> effectPackContainObjectList = new List<EffectPackContainObject>();

            for (int i = 0; i < packs.Count; ++i)
            {
                Transform parent = packs[i].parent;

                if (parent == null)
                {
                    parent = transform;
                }

                // Every instance is created once, under its pack's parent or this transform. Its
                // root must carry a DirectingController, because that result is used without a
                // null check.
                GameObject effect = QUADABEX.ResourceLoader.CreatePrefab(packs[i].resource, parent);

                // 비활성
                effect.SetActive(false);
                effect.GetComponent<DirectingController>().AdjustRenderSorting();

                EffectPackContainObject effectPackContainObject = new EffectPackContainObject(effect);

                effectPackContainObjectList.Add(effectPackContainObject);
            }

            return effectPackContainObjectList;
        }

        /// <summary>
        /// 이펙트 플레이.
        /// </summary>
        private void PlayEffects(UnitState state)
        {
            // An empty map means Init has not run yet. Once it has, the Attack and SpecialMove
            // keys always exist, so the direct lookups below cannot miss.
            if (_effectPackContainObjectListDictionary.Count <= 0)
            {
                return;
            }

            // 리스트에 속하지 않은 o 항목만 모두 끄기.
            if (state != UnitState.Attack && _effectPackContainObjectListDictionary[UnitState.Attack] != null)
            {
                for (int i = 0; i < _effectPackContainObjectListDictionary[UnitState.Attack].Count; ++i)
                {
                    _effectPackContainObjectListDictionary[UnitState.Attack][i].SetActive(false);
                }
            }

            if (state != UnitState.SpecialMove && _effectPackContainObjectListDictionary[UnitState.SpecialMove] != null)
            {
                for (int i = 0; i < _effectPackContainObjectListDictionary[UnitState.SpecialMove].Count; ++i)
                {
                    _effectPackContainObjectListDictionary[UnitState.SpecialMove][i].SetActive(false);
                }
            }

            // 원하는 상태의 리스트에 포함되어 있는 오브젝트는 모두 활성/비활성 처리.
            // 단, 이동중 상태의 경우 예외.
            if (_effectPackContainObjectListDictionary.ContainsKey(state) == false)
            {
                return;
            }

            if (_effectPackContainObjectListDictionary[state] == null)
            {
                return;
            }

            // Each instance is first turned to face the unit's current direction, then restarted,
            // then given the unit's current speed.
            for (int i = 0; i < _effectPackContainObjectListDictionary[state].Count; ++i)
            {
                EffectPackContainObject effectPackContainObject = _effectPackContainObjectListDictionary[state][i];
                var controller = effectPackContainObject.fennodexUnitController;

                if (controller != null)
                {
                    controller.SetDirection(_curDirection);
                }

                // Turning the object off and on again restarts any playback driven by activation.
                // SpecialMove is left out so that a special move effect already running keeps
                // going instead of starting over.
                if (state != UnitState.SpecialMove)
                {
                    _effectPackContainObjectListDictionary[state][i].SetActive(false);
                }

                _effectPackContainObjectListDictionary[state][i].SetActive(true);

                // 하드코딩 -> 파티클 배속 작업도 지금 해줌
                ParticleSystem[] particleSystem = effectPackContainObject.particleSystemArray;
                foreach (ParticleSystem p in particleSystem)
                {
                    ParticleSystem.MainModule main = p.main;
                    // Particle playback follows the data's speedRate; a rate of 1.5 runs every
                    // particle system in the effect 1.5 times as fast.
                    main.simulationSpeed = objData.speedRate;
                }
            }
        }

        /// <summary>
        /// Lets outside code replay a state's presentation. SpecialAttack always plays its
        /// animation here, and states without a case, such as PreSummoning and Summoning, are
        /// ignored.
        /// </summary>
        public void OnAnimation(UnitState state)
        {
            switch(state)
            {
                case UnitState.PreIdle:
                    OnPreIdle();
                    break;
                case UnitState.Idle:
                    OnIdle();
                    break;
                case UnitState.SpecialIdle:
                    OnSpecialIdle();
                    break;
                case UnitState.Move:
                    OnMove();
                    break;
                case UnitState.SpecialMove:
                    OnSpecialMove();
                    break;
                case UnitState.Attack:
                    OnAttack();
                    break;
                case UnitState.SpecialAttack:
                    OnSpecialAttack(true);
                    break;
                case UnitState.Dead:
                    OnDead();
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Called through Invoke 0.15 s after OnDamage to replace the hit flash with the tint that
        /// matches the current range flag.
        /// </summary>
        private void ResetDamageDirecting()
        {
            // 적유닛 사거리내 - gray
            if (_isRangeIn == true)
            {
                _directingController.SetAddColor(Color.gray);
            }
            // 사거리 아님
            else if (_isRangeIn == false)
            {
                _directingController.SetAddColor(Color.black);
            }
        }

        #region 이벤트 처리

        /// <summary>
        /// 대기중.
        /// </summary>
        protected virtual void OnPreIdle()
        {
            GetAnimator().Play(_aniList[UnitState.PreIdle]);
            StopMoveSound();
        }

        /// <summary>
        /// 대기중.
        /// </summary>
        protected virtual void OnIdle()
        {
            GetAnimator().Play(_aniList[UnitState.Idle]);
            StopMoveSound();
        }

        /// <summary>
        /// 소환 연출 전 대기중.
        /// </summary>
        protected virtual void OnPreSummoning()
        {
            // Stopping by name before starting means a repeated call restarts the presentation
            // coroutine rather than running two at once; a string-started coroutine can only be
            // stopped by its name.
            StopCoroutine("PreSummoningDirection");
            StartCoroutine("PreSummoningDirection");

            if (_summonData != null)
            {
                float delayTime = _summonData.summonSoundDelayTime;

                // sfx 음수 + 순차 달라짐.
                if (_summonData.isClone == false)
                {
                    delayTime++;
                }

                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Unit/", _summonData.summonSoundName, false, delayTime, 1000, 1f);
            }

            PlayEffects(UnitState.PreSummoning);

            GetAnimator().Play(_aniList[UnitState.PreSummoning]);
            StopMoveSound();
        }

        /// <summary>
        /// 소환 연출중.
        /// </summary>
        protected virtual void OnSummoning()
        {
            PlayEffects(UnitState.Summoning);

            GetAnimator().Play(_aniList[UnitState.Summoning]);
            StopMoveSound();
        }

        /// <summary>
        /// 이동 연출중.
        /// </summary>
        protected virtual void OnMove()
        {
            PlayEffects(UnitState.Move);
            // Starts the Move clip on layer 0 at this unit's random normalized offset instead of
            // at its beginning.
            GetAnimator().Play(_aniList[UnitState.Move], 0, _animationStartTime);
            PlayMoveSound();
        }

        /// <summary>
        /// Does nothing without a source, without a clip, or when the effect volume is zero.
        /// Otherwise it takes the current volume, enables the source and restarts the loop
        /// coroutine from its start delay.
        /// </summary>
        private void PlayMoveSound()
        {
            if (_moveSoundSrc == null)
            {
                return;
            }

            if (_moveSoundSrc.clip == null)
            {
                return;
            }

            if (MonoSingleton<EffectAudioController>.instance.effectAudioVolume <= 0f)
            {
                return;
            }

            StopCoroutine("MoveSoundPlayer");

            _isMoveSoundOn = true;
            _moveSoundSrc.volume = MonoSingleton<EffectAudioController>.instance.effectAudioVolume;
            _moveSoundSrc.enabled = _isMoveSoundOn;
            _moveSoundSrc.Stop();

            StartCoroutine("MoveSoundPlayer");
        }

        /// <summary>
        /// 이동 속도에 맞춰 이동 사운드를 반복 재생한다.
        /// </summary>
        private IEnumerator MoveSoundPlayer()
        {
            float playDelayTime = _objData.tableUnitData.moveStartSoundDelayTime;

            while (true)
            {
                yield return null;

                playDelayTime -= UnityEngine.Time.deltaTime * _objData.speedRate;

                if (playDelayTime <= 0f)
                {
                    _moveSoundSrc.Play();
                    playDelayTime = _objData.tableUnitData.moveLoopDelayTime;
                }
            }
        }

        /// <summary>
        /// Called by every state handler other than Move, so the footstep loop only runs while
        /// moving. Disabling the AudioSource also stops a clip that is already playing.
        /// </summary>
        private void StopMoveSound()
        {
            StopCoroutine("MoveSoundPlayer");

            _isMoveSoundOn = false;

            if (_moveSoundSrc != null)
            {
                _moveSoundSrc.enabled = _isMoveSoundOn;
            }
        }

        /// <summary>
        /// 데미지 처리 이벤트.
        /// hit 소리와 hit 피격 이펙트.
        /// </summary>
        void ProcessingHitEffect()
        {
            //마지막 때린놈.
            if (_objData.lastAttackerSeq == 0)
            {
                return;
            }

            // 데미지 이펙트 세팅.
            FennodexSummonControllerBase summonController = MonoSingleton<FieldSummonObjManager>.instance.GetSummonObj(_objData.lastAttackerSeq);

            if (summonController == null)
            {
                return;
            }

            // 스펠은 제외.
            if (summonController.summonData.summonType == UnitSummonType.Spell)
            {
                return;
            }

            FennodexObjControllerBase fennodexController = (FennodexObjControllerBase)summonController;

            if (fennodexController == null)
            {
                return;
            }

            if (fennodexController._damageEffect == null)
            {
                return;
            }

            for (int i = 0; i < fennodexController._damageEffect.Count; i++)
            {
                if (fennodexController._damageEffect[i] == null)
                {
                    continue;
                }

                // Created under this unit's hit anchor, turned 180 degrees on Y, and tracked in
                // _shouldBeGoneObjList.
                GameObject effect = QUADABEX.ResourceLoader.CreatePrefab(fennodexController._damageEffect[i], _fxParentList[FxParentType.FX_Hit]);
                effect.transform.localEulerAngles = new Vector3(0f, 180f, 0f);

                _shouldBeGoneObjList.Add(effect);
            }

            _objData.ResetLastAttacker();
        }

        /// <summary>
        /// The sequence number is unsigned, so the check only matches 0, which clears the target.
        /// Any other value is looked up in the field manager.
        /// </summary>
        protected void OnSetAttackTarget(ulong targetSeq)
        {
            if (targetSeq <= 0)
            {
                _attackTargetController = null;
                return;
            }

            _attackTargetController = (FennodexObjControllerBase)MonoSingleton<FieldSummonObjManager>.instance.GetSummonObj(targetSeq);
        }

        /// <summary>
        /// Walks every status effect the data currently holds. A known type only has its duration
        /// refreshed, while a new type gets a prefab under the hit anchor and a registered visual
        /// whose end calls EndStatusEffectDirection.
        /// </summary>
        protected void OnStatusEffect()
        {
            Dictionary<UnitStatusEffectType, StatusEffect>.Enumerator iter = _objData.statusEffectList.GetEnumerator();

            while (iter.MoveNext())
            {
                if (_statusEffectDirectingList.ContainsKey(iter.Current.Key) == true)
                {
                    _statusEffectDirectingList[iter.Current.Key].ReSettingStatusEffectDirecting(iter.Current.Value.durationTicks);
                }
                else
                {
                    TableUnitStatusEffectData tableUnitStatusEffectData = TableUnitStatusEffect.GetData(iter.Current.Value.dataNo);
                    GameObject effectContainerObj = QUADABEX.ResourceLoader.CreatePrefab(tableUnitStatusEffectData.prefabName, _fxParentList[FxParentType.FX_Hit], false);

                    if (effectContainerObj == null)
                    {
                        continue;
                    }

                    StatusEffectDirecting statusEffectDirecting = effectContainerObj.GetComponent<StatusEffectDirecting>();

                    UnitStatusEffectType key = iter.Current.Key;
                    StatusEffect value = iter.Current.Value;

                    // Only ever slows the animator: at speed 1, an effect with rate 0.5 gives 0.5,
                    // and a later effect with rate 0.8 leaves it at 0.5. The move sound's pitch
                    // follows the same value.
                    float changeAnimationSpeed = _animator.speed < value.moveSpeedRate ? _animator.speed : value.moveSpeedRate;

                    _animator.speed = changeAnimationSpeed;

                    if (_moveSoundSrc != null && _moveSoundSrc.clip != null)
                    {
                        _moveSoundSrc.pitch = changeAnimationSpeed;
                    }

                    statusEffectDirecting.Initialize(key, value.startTimeTicks, value.durationTicks, value.moveSpeedRate, EndStatusEffectDirection);
                    _statusEffectDirectingList.Add(key, statusEffectDirecting);
                }
            }
        }

        /// <summary>
        /// Plays the attacker's hit effects, flashes blue for an allied unit and red for an enemy,
        /// and plays the hit sound. The flash is undone 0.15 s later.
        /// </summary>
        protected virtual void OnDamage()
        {
            ProcessingHitEffect();

            if (_objData.isAlly)
            {
                _directingController.SetAddColor(Color.blue);
            }
            else
            {
                _directingController.SetAddColor(Color.red);
            }

            Invoke("ResetDamageDirecting", 0.15f);

            if (_summonData != null)
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Hit/", _summonData.tableUnitData.hitSound, false, _summonData.tableUnitData.hitSoundDelayTime, 0, 1f);
            }
        }

        protected virtual void OnSpecialIdle()
        {
            PlayEffects(UnitState.SpecialIdle);
            // Layer -1 with normalized time 0 restarts the clip from its beginning even when this
            // state is already playing.
            GetAnimator().Play(_aniList[UnitState.SpecialIdle], -1, 0f);
            StopMoveSound();

            if (_summonData != null)
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Skill/", _summonData.tableUnitData.idleSkillSound, false, _summonData.tableUnitData.idleSkillSoundDelayTime, 0, 1f);
            }
        }

        /// <summary>
        /// With isPlayAni false, only the move sound is stopped and the skill sound played, with no
        /// bullets, effects or animation. The target is resolved now and handed to the coroutine,
        /// so the bullets hit this unit even if the data's target changes in the meantime.
        /// </summary>
        protected virtual void OnSpecialAttack(bool isPlayAni)
        {
            if (isPlayAni == true)
            {
                if (_objData == null)
                {
                    Debug.LogWarning("Object Data is null");
                }
                else if (specialAnimationData.bulletOriginObjectList.Count > 0 && _objData.specialFirstTargetUnit != null)
                {
                    FennodexObjControllerBase targetController = (FennodexObjControllerBase)MonoSingleton<FieldSummonObjManager>.instance.GetSummonObj(_objData.specialFirstTargetUnit.objSeqNo);
                    StartCoroutine(PlaySpecialBulletCorotine(targetController));
                }

                PlayEffects(UnitState.SpecialAttack);
                GetAnimator().Play(_aniList[UnitState.SpecialAttack], -1, 0f);
            }

            StopMoveSound();

            if (_summonData != null)
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Skill/", _summonData.tableUnitData.attackSkillSound, false, _summonData.tableUnitData.attackSkillSoundDelayTime, 0, 1f);
            }
        }

        protected virtual void OnSpecialMove()
        {
            PlayEffects(UnitState.SpecialMove);
            GetAnimator().Play(_aniList[UnitState.SpecialMove]);
            StopMoveSound();

            if (_summonData != null)
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Skill/", _summonData.tableUnitData.moveSkillSound, false, _summonData.tableUnitData.moveSkillSoundDelayTime, 0, 1f);
            }
        }

        /// <summary>
        /// Removes the ended effect, then sets animator speed to the lowest rate among those still
        /// active, never above 1: remaining rates of 0.7 and 0.4 give 0.4, and none remaining gives
        /// 1. The move sound's pitch follows.
        /// </summary>
        protected void EndStatusEffectDirection(UnitStatusEffectType key)
        {
            _statusEffectDirectingList.Remove(key);

            float speedRate = 1f;

            Dictionary<UnitStatusEffectType, StatusEffectDirecting>.Enumerator iter =  _statusEffectDirectingList.GetEnumerator();

            while (iter.MoveNext())
            {
                if (iter.Current.Value.statusSpeedRate < speedRate)
                {
                    speedRate = iter.Current.Value.statusSpeedRate;
                }
            }

            _animator.speed = speedRate;

            if (_moveSoundSrc != null && _moveSoundSrc.clip != null)
            {
                _moveSoundSrc.pitch = speedRate;
            }
        }

        /// <summary>
        /// Whether bullets fire depends on attackFirstTargetUnit, but the bullets themselves aim at
        /// _attackTargetController, which PlayAttackBulletObj checks again when it runs. A trigger
        /// time of zero or less fires in the same frame; otherwise the coroutine waits.
        /// </summary>
        protected virtual void OnAttack()
        {
            if (_objData == null)
            {
                Debug.LogWarning("Object Data is null");
            }
            else if (attackAnimationData.bulletOriginObjectList.Count > 0 && _objData.attackFirstTargetUnit != null)
            {
                if(attackAnimationData.attackTriggerTime <= 0)
                {
                    PlayAttackBulletObj();
                }
                else
                {
                    StartCoroutine(PlayAttackBulletCoroutine());
                }
            }

            if (_summonData != null)
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Unit/", _summonData.tableUnitData.attackUnitSound, false, _summonData.tableUnitData.attackUnitDelayTime, 0, 1f);
            }

            PlayEffects(UnitState.Attack);
            GetAnimator().Play(_aniList[UnitState.Attack], -1, 0f);
            StopMoveSound();
        }

        /// <summary>
        /// 자체 쿨 타임으로 총알을 발사한다.
        /// </summary>
        IEnumerator PlayAttackBulletCoroutine()
        {
            float bulletFireTime = attackAnimationData.attackTriggerTime;

            while (true)
            {
                if (bulletFireTime <= 0)
                {
                    PlayAttackBulletObj();
                    break;
                }

                bulletFireTime -= UnityEngine.Time.deltaTime * _objData.attackSpeedRate;

                yield return null;
            }
        }

        /// <summary>
        /// 자체 쿨 타임으로 총알을 발사한다.
        /// </summary>
        IEnumerator PlaySpecialBulletCorotine(FennodexObjControllerBase targetController)
        {
            float bulletFireTime = specialAnimationData.attackTriggerTime;

            while (true)
            {
                if (bulletFireTime <= 0)
                {
                    PlaySpecialBulletObj(targetController);
                    break;
                }

                bulletFireTime -= UnityEngine.Time.deltaTime * _objData.attackSpeedRate;

                yield return null;
            }
        }

        /// <summary>
        /// 죽음 처리.
        /// </summary>
        protected virtual void OnDead()
        {
            if (_summonData != null)
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Unit/", _summonData.tableUnitData.deadSound, false, _summonData.tableUnitData.deadSoundDelayTime, 0, 1f);
            }

            PlayEffects(UnitState.Dead);
            GetAnimator().Play(_aniList[UnitState.Dead]);

            StopMoveSound();
        }

        /// <summary>
        /// 리스트에서 제거될 때.
        /// </summary>
        protected virtual void OnRemove()
        {
            StopMoveSound();

            SetColorBlink(false, BlinkColorType.Red);

            if(_attackPossibleMark != null)
            {
                _attackPossibleMark.SetActive(false);
            }

            if (_directingController != null)
            {
                _directingController.StartFadeOut(1.5f);
            }

            Dictionary<UnitStatusEffectType, StatusEffectDirecting>.Enumerator iter =  _statusEffectDirectingList.GetEnumerator();

            while(iter.MoveNext())
            {
                iter.Current.Value.DirectingEnd();
            }

            //일정시간 뒤 제거
            if (_progressBar != null)
            {
                _progressBar.DeactiveHpProgress();
            }

            Invoke("DestroyThisObject", 3.0f);
        }

        /// <summary>
        /// Besides the base cleanup, switches off every cached state effect while keeping the
        /// instances for reuse; states with a null list are skipped.
        /// </summary>
        protected override void ResetObjList()
        {
            base.ResetObjList();

            Dictionary<UnitState, List<EffectPackContainObject>>.Enumerator iter = _effectPackContainObjectListDictionary.GetEnumerator();

            while (iter.MoveNext())
            {
                if (iter.Current.Value != null)
                {
                    for (int i = 0; i < iter.Current.Value.Count; ++i)
                    {
                        iter.Current.Value[i].SetActive(false);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Stops per-frame updates once the state is SummoningCancel or any state after it in the
        /// enum order.
        /// </summary>
        void Update()
        {
            if (_objData == null)
            {
                return;
            }

            // Object 데이터가 제거중이거나, 제거된 경우
            if (_objData.state >= UnitState.SummoningCancel)
            {
                return;
            }

            UpdateController();
        }

        /// <summary>
        /// Looks for the "Animator" child once and caches it. On failure it logs and returns null,
        /// and callers that chain on the result would then throw. The original Y rotation is
        /// recorded only on the first success.
        /// </summary>
        public Animator GetAnimator()
        {
            if (_animator == null)
            {
                Transform animTrans = transform.Find(ANIMATOR_NAME);

                if (animTrans != null)
                {
                    _animator = animTrans.GetComponent<Animator>();
                }

                if (_animator == null)
                {
                    Debug.LogErrorWithAdditionalData("[FennodexObjControllerBase] GetAnimator, _animator is null. UnitTableNo= ", _objData.tableUnitData.no);
                    return null;
                }

                _animatorOriginRotationY = _animator.transform.localEulerAngles.y;
            }

            return _animator;
        }

        protected Transform GetFXRoot()
        {
            if (_fxRoot == null)
            {
                _fxRoot = GetAnimator().transform.Find(FX_ROOT_NAME);
            }

            return _fxRoot;
        }

        /// <summary>
        /// Length in seconds of the current state on layer 0.
        /// </summary>
        public float GetCurrentAnimationPlayTime()
        {
            Animator animator = GetAnimator();

            return animator.GetCurrentAnimatorStateInfo(0).length;
        }

        /// <summary>
        /// Lazily finds the Transform_obj child under the animator, resolving the animator first
        /// when it is not cached yet.
        /// </summary>
        protected Transform GetChildTransform()
        {
            if (_childTransform == null)
            {
                if (_animator == null)
                {
                    _childTransform = GetAnimator().transform.Find(TRANSFORM_NAME);
                }
                else
                {
                    _childTransform = _animator.transform.Find(TRANSFORM_NAME);
                }
            }

            return _childTransform;
        }

        /// <summary>
        /// 오브젝트 소환시 사용되는 연출 코루틴.
        /// </summary>
        protected IEnumerator PreSummoningDirection()
        {
            _directingController.SetAddColor(new Color(0, 0, 0, 0.5f));

            // 소환. summoning = state.PreSummoning -> state.Summoning
            while (_objData.state == UnitState.PreSummoning)
            {
                yield return null;
            }

            GetChildTransform().gameObject.SetActive(true);
            _directingController.StartFadeIn(0.3f, 0.4f, 1f);
        }

        /// <summary>
        /// 컨트롤러 객채 업데이트 처리(체력바, 방향).
        /// </summary>
        public virtual void UpdateController()
        {
            if (_objData != null)
            {
                SetDirection(_objData.curDirection);

                if (_progressBar != null)
                {
                    _progressBar.UpdateValue(_objData.curMaxShieldHP, _objData.curShieldHP, _objData.curHP, true);
                }
            }
        }

        /// <summary>
        /// 방향 설정.
        /// </summary>
        public void SetDirection(UnitDirection direction)
        {
            if (_curDirection == direction)
            {
                return;
            }

            _curDirection = direction;

            if (direction == UnitDirection.ORIGIN)
            {
                GetAnimator().transform.localEulerAngles = Vector3.up * _animatorOriginRotationY;

                if (_anotherAnimatorTransform != null)
                {
                    _anotherAnimatorTransform.localEulerAngles = Vector3.up * _animatorOriginRotationY;
                }
            }
            else
            {
                GetAnimator().transform.localEulerAngles = Vector3.up * Mathf.Abs(_animatorOriginRotationY - 180);

                if (_anotherAnimatorTransform != null)
                {
                    _anotherAnimatorTransform.localEulerAngles = Vector3.up * Mathf.Abs(_animatorOriginRotationY - 180);
                }
            }
        }

        /// <summary>
        /// 오브젝트풀 제거 되기 직전에 처리되는 이벤트.
        /// </summary>
        public override void RemoveObject()
        {
            // OnRemove schedules DestroyThisObject after 3 s, and cancelling it straight away
            // leaves removal to the base pool logic.
            OnRemove();
            CancelInvoke("DestroyThisObject");

            base.RemoveObject();
        }
    }
}
