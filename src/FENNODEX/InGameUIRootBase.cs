/*
 * Defers UI setup until the battle reports a play state above zero, polling every 0.1 seconds from
 * a coroutine started in Start. If the wait grows long, it shows a waiting prefab. If it grows
 * longer still, it disconnects and offers a restart popup instead of initializing. Once the state
 * advances, Initialize collects every child InGameUIBase into _inGameUIList by key and initializes
 * each one. Subclasses then use the keyed helpers to open the start views. Those helpers read
 * _inGameUIList, so they need Initialize to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public abstract class InGameUIRootBase : MonoBehaviour
    {
        /// <summary>
        /// Child UI components keyed by the number TREE.GetChildList assigns; stays null until
        /// Initialize runs.
        /// </summary>
        protected Dictionary<int, InGameUIBase> _inGameUIList;
        /// <summary>
        /// Accumulated wait, in seconds, after which the waiting prefab is created; about twenty
        /// 0.1-second checks.
        /// </summary>
        private readonly float WAIT_CHECKER_OPEN_TIME = 2f;
        /// <summary>
        /// Accumulated wait after which, with the waiting prefab open, the battle start is
        /// abandoned and a restart is offered; about a hundred checks.
        /// </summary>
        private readonly float WAITING_RETRY_TIME = 10.0f;

        public Dictionary<int, InGameUIBase> inGameUIList { get { return _inGameUIList; } }

        private void Start()
        {
            StartCoroutine(CheckInitialize());
        }

        /// <summary>
        /// waitTime adds the nominal checkTime per loop instead of measuring real time, so the
        /// thresholds count checks. Every exit path ends with yield break.
        /// </summary>
        private IEnumerator CheckInitialize()
        {
            var checkTime = 0.1f;
            var waitTime = 0f;
            var isOpenWaitingObject = false;
            var wait = YieldUtil.GetWaitForSeconds(checkTime);
            BattleStartWaitDirecting battleStartWaitDirecting = null;

            while (true)
            {
                QUADABEX.Debug.LogWarning("BattleManager.instance.playState: " + MonoSingleton<BattleController>.instance.battleManager.playState);

                if (MonoSingleton<BattleController>.instance.battleManager.playState > 0)
                {
                    // The waiting prefab exists only if the start took at least
                    // WAIT_CHECKER_OPEN_TIME, so it is hidden only in that case.
                    if (battleStartWaitDirecting != null)
                    {
                        battleStartWaitDirecting.SetDisappear();
                    }

                    Initialize();

                    yield break;
                }

                waitTime += checkTime;

                // The isOpenWaitingObject flag keeps the prefab from being created again on later
                // checks.
                if (isOpenWaitingObject == false && waitTime >= WAIT_CHECKER_OPEN_TIME)
                {
                    var waitingObject = ResourceLoader.CreatePrefab("InGameUI/BattleStartWaitDirecting", transform.parent);
                    battleStartWaitDirecting = waitingObject.GetComponent<BattleStartWaitDirecting>();
                    battleStartWaitDirecting.Initialize();
                    battleStartWaitDirecting.SetAppear();

                    isOpenWaitingObject = true;
                }

                //10초 이상 지연시 기다리지 말고 다시시작 윈도우 오픈
                if (isOpenWaitingObject)
                {
                    // This is checked only after the waiting prefab is open. Because that needs at
                    // least 2 seconds, this path triggers only once waitTime passes 10.
                    if (waitTime > WAITING_RETRY_TIME)
                    {
                        QUADABEX.Debug.LogError("[InGameUIRoot] CheckInitialize, BattleStart Check Wait Time Over...");
                        NetSingleton<PVPNetHandler_Clone>.instance.DisconnectServer();

                        GlobalMobileMessagePopup.OpenInGameExceptionPopup(() =>
                        {
                            NetSingleton<PVPNetHandler_Clone>.instance.RestartGame();
                        });

                        yield break;
                    }
                }

                yield return wait;
            }
        }

        protected virtual void Initialize()
        {
            QUADABEX.Debug.LogWarning("InGameUIRoot Initialize");

            // Every child InGameUIBase is initialized here, in dictionary order, before any view
            // is opened.
            _inGameUIList = TREE.GetChildList<InGameUIBase>(gameObject);
            var inGameUIEnumerator = _inGameUIList.GetEnumerator();
            while (inGameUIEnumerator.MoveNext())
            {
                var inGameUI = inGameUIEnumerator.Current.Value;
                inGameUI.Initialize();
            }
        }

        /// <summary>
        /// Opens the start views with keys 11, 2 and 1, in that order, skipping any key that is
        /// absent or whose cast result is null. It does nothing once the game has reached
        /// GAME_RESULT.
        /// </summary>
        protected void OpenBattleStartView()
        {
            if(MonoSingleton<BattleController>.instance.battleManager.playState == PlayState.GAME_RESULT)
            {
                return;
            }

            if (_inGameUIList.ContainsKey(11))
            {
                var battleStart = (InGameUIBattleStart)_inGameUIList[11];
                if (battleStart != null)
                {
                    battleStart.OpenView();
                }
            }

            if (_inGameUIList.ContainsKey(2))
            {
                var timerPanel = (InGameUIBattleTimer)_inGameUIList[2];
                if (timerPanel != null)
                {
                    timerPanel.OpenView();
                }
            }

            if (_inGameUIList.ContainsKey(1))
            {
                var tileScore = (InGameUITileScoreBase)_inGameUIList[1];
                if (tileScore != null)
                {
                    tileScore.OpenView();
                }
            }
        }

        /// <summary>
        /// Only key 11 is affected; the view is asked to skip its opening direction if present.
        /// </summary>
        protected void SkipBattleStartDirection()
        {
            if (_inGameUIList.ContainsKey(11))
            {
                var battleStart = (InGameUIBattleStart)_inGameUIList[11];
                if (battleStart != null)
                {
                    battleStart.SkipOpenDirection();
                }
            }
        }
    }
}
