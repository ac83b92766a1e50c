/*
 * Base for in-game UI roots. On initialization it opens the battle start view and skips its
 * direction when the tutorial progress includes the Section4 start number. It registers
 * OpenResultView as the battle manager's result callback. That callback starts the victory music
 * and a coroutine that polls until StorageBattle reports every direction finished, then opens the
 * battle result view with the first ally and first enemy. isResultOpen turns true as soon as the
 * callback fires, before the view appears.
 */
using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public abstract class NormalInGameUIRoot : InGameUIRootBase
    {
        private bool _isResultOpen = false;

        protected bool isResultOpen
        {
            get { return this._isResultOpen; }
        }

        protected NormalInGameUIRoot()
        {

        }

        protected override void Initialize()
        {
            base.Initialize();

            this.OpenBattleStartView();

            //セクション4の際はバトル開始の演出をスキップする
            var battle1SerialNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                        .GetTutorialStartTableNo(TutorialSkipType.Section1);

            var battle2SerialNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                        .GetTutorialStartTableNo(TutorialSkipType.Section4);

            if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(battle2SerialNo))
            {
                this.SkipBattleStartDirection();
            }

            // The result view starts hidden; OpenView activates it later.
            var resultView = (NormalInGameUIBattleResult)this._inGameUIList[(int)InGameUIIndex.kUIBattleResult];
            resultView.gameObject.SetActive(false);

            // From here on, a battle result arrives through OpenResultView.
            MonoSingleton<BattleController>.instance.battleManager.gameResultCallBack = this.OpenResultView;

            this._isResultOpen = false;
        }

        private void OpenResultView(GameResult result, double endTime, int gainLadderPoint, int gainShopItemNo, int gainTilePoint, int gainGold, QUADABEX.BattleModeType battleMode)
        {
            // The result view's own sequence replaces this music after its 2.5 s pause.
            MonoSingleton<BGMController>.instance.SetBGM(MonoSingleton<BGMController>.instance.VICTORY, true, 1f);

            this.StartCoroutine(this.DelayOpenInResultView(result, endTime, gainLadderPoint, gainShopItemNo, gainTilePoint, gainGold, battleMode));
            this._isResultOpen = true;
        }

        /// <summary>
        /// Checks every 0.1 s, first after one wait, so the view opens at least 0.1 s after the
        /// result even if the directions have already ended.
        /// </summary>
        private IEnumerator DelayOpenInResultView(GameResult result, double endTime, int gainLadderPoint, int gainShopItemNo, int gainTilePoint, int gainGold, QUADABEX.BattleModeType battleMode)
        {
            while (true)
            {
                yield return new WaitForSeconds(0.1f);

                //待機している演出が全て終わったら始める
                if (StorageBattle.instance.isEndDirection)
                {
                    break;
                }
            }

            var view = (NormalInGameUIBattleResult)this._inGameUIList[(int)InGameUIIndex.kUIBattleResult];

            view.OpenView();

            // Only index 0 of the ally and enemy lists is used, so both lists must be non-empty.
            view.SetResultView(result,
                               endTime,
                               gainLadderPoint,
                               gainShopItemNo,
                               gainTilePoint,
                               gainGold,
                               StorageBattle.instance.GetAlliesUserList()[0],
                               StorageBattle.instance.GetEnemiesList()[0],
                               battleMode);
        }
    }
}
