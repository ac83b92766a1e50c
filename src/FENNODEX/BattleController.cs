using UnityEngine;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// 전투 컨트롤러.
    /// 실제 전투 진행은 BattleManager에서 한다.
    /// </summary>
    public class BattleController : MonoSingleton<BattleController> {
        #region 멤버 변수, 프로퍼티
        /// <summary>
        /// Set only by SetBattleManager; null until a valid play mode is chosen, and Update skips
        /// the battle loop while it is null.
        /// </summary>
        private BattleManagerBase _battleManager = null;

        public BattleManagerBase battleManager {
            get { return _battleManager; }
        }
        #endregion

        #region 초기화
        /// <summary>
        /// Kept across scene loads: the manager set before a scene change (RecordRoomView's replay)
        /// is the one the next scene's field root finds.
        /// </summary>
        protected override void OnInitialize() {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// 배틀 매니저 생성, 초기화
        /// </summary>
        /// <param name="playMode"></param>
        public void SetBattleManager (PlayMode playMode) {
            _battleManager = null;
            switch (playMode) {
                case PlayMode.MULTI:    _battleManager = new MultiBattleManager();      break;
                case PlayMode.SINGLE:   _battleManager = new SingleBattleManager();     break;
                case PlayMode.REPLAY:   _battleManager = new ReplayBattleManager();     break;
            }

            if (_battleManager == null) {
                Debug.LogError("[BattleController] SetBattleManager, _battleManager is null. playMode= "+ playMode);
                return;
            }

            // The play mode is stored before InitializeBattleManager runs, so initialization code
            // that reads the storage sees the new mode.
            GSingleton<StorageBattle>.instance.SetPlayMode(playMode);
            _battleManager.InitializeBattleManager();
        }
        #endregion

        /// <summary>
        /// Drives the whole battle each frame through the current manager; nothing runs until
        /// SetBattleManager succeeds.
        /// </summary>
        void Update() {
            if (_battleManager == null) return;

            _battleManager.UpdateBattle();
        }

        protected override void OnDestroy() {
            base.OnDestroy();
        }

        void OnApplicationQuit () {
        }
    }
}
