/*
 * Lists the current user's locally stored battle records and starts playback of one when its watch
 * button is pressed. OpenView loads the records from StorageReplay, RefreshView wraps each one in
 * a RecordSimpleData and hands the list to the base lister, and the resulting items get their
 * watch handler attached. Watching loads the battle data from local storage on first use, caches
 * it on the record and then asks GameInfoNetManager to switch to the replay scene.
 */
using QUADABEX;
using System.Collections.Generic;

namespace FENNODEX
{
    public class RecordRoomView : ListViewerBase
    {
        private enum Parts
        {
            kHomeButtonParent = 99
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            SetSimpleInfoGap(210, LineUpType.Vertical, 1);

            // Ending a scroll drag hides the enemy menu on every listed item.
            scrollView.onDragFinished = AllCloseEnemyMenu;

            UIButton homeButton = parts[(int)Parts.kHomeButtonParent].GetComponentInChildren<UIButton>();
            EventDelegate.Add(homeButton.onClick, HomeButtonClick);
        }

        public override void OpenView()
        {
            base.OpenView();

            // The local list must be loaded before RefreshView, which reads recordDataList.
            GSingleton<StorageReplay>.instance.LoadLocalDataList(GSingleton<StorageUser>.instance.userNo);

            RefreshView();

            // The variable names do not match the values: section22 holds the Section21 start
            // table number and section26 holds the Section22 one.
            int section22 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section21);
            int section26 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section22);

            // When IsInclusiveValue reports true for these two numbers, the tutorial restarts at
            // its current table number.
            if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(section26, section22) == true)
            {
                MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo);
            }
        }

        public override void CloseView()
        {            
            base.CloseView();
        }

        public void RefreshView()
        {
            SetSimpleInfoList();
        }

        private void SetSimpleInfoList()
        {
            List<RecordSimpleData> recordSimpleData = new List<RecordSimpleData>();
            List<ReplayData> playBackDataList = GSingleton<StorageReplay>.instance.recordDataList;
            int count = playBackDataList.Count;
            for (int index = 0; index < count; ++index)
            {
                recordSimpleData.Add(new RecordSimpleData(playBackDataList[index]));
            }

            SetDataListWithRefresh<RecordSimpleData>(ResponsePacketType.RecordSimpleInfo, recordSimpleData);

            RecordSimpleInfo recordSimpleInfo = null;


            // Read after SetDataListWithRefresh so the watch handler is attached to the items that
            // call leaves in _simpleInfoList.
            count = _simpleInfoList.Count;
            for (int index = 0; index < count; ++index)
            {
                recordSimpleInfo = _simpleInfoList[index] as RecordSimpleInfo;
                recordSimpleInfo.SetWatchButtonClickAction(RecordSimpleInfoWatchButtonClick);
            }
        }

        public void AllCloseEnemyMenu()
        {
            RecordSimpleInfo recordSimpleInfo = null;
            int count = _simpleInfoList.Count;
            for (int index = 0; index < count; ++index)
            {
                recordSimpleInfo = _simpleInfoList[index] as RecordSimpleInfo;

                recordSimpleInfo.DeactiveEnemyMenu();
            }
        }

        private void RecordSimpleInfoWatchButtonClick(RecordSimpleData recordSimpleData)
        {
            // Records flagged as having no battle data stop here with UI string 63 as a toast for
            // 0.75 seconds.
            if (recordSimpleData.replayData.hasBattleData == false)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(63), 0.75f);
                return;
            }

            // Battle data is loaded from the owner's local file on first watch and stored on the
            // record, so later clicks skip the load.
            if (recordSimpleData.replayData.battleData == null)
            {
                ReplayBattleData replayBattleData = GSingleton<StorageReplay>.instance.LoadReplayBattleDataLocal(recordSimpleData.replayData.recordData.owner, recordSimpleData.replayData.recordData.dataFileName);
                recordSimpleData.replayData.SetBattleData(replayBattleData);
            }

            // A failed load is logged and playback does not start.
            if (recordSimpleData.replayData.battleData == null)
            {
                Debug.LogError("[RecordRoomView] RecordSimpleInfoWatchButtonClick, recordSimpleData.replayData.battleData is null.");
                return;
            }

            // The callback sets the replay data and REPLAY mode before changing scene, so the
            // replay scene finds them in place.
            GSingleton<GameInfoNetManager>.instance.RequestReplayView(() =>
                {
                    GSingleton<StorageReplay>.instance.SetPlayBattleReplayData(recordSimpleData.replayData);

                    MonoSingleton<BattleController>.instance.SetBattleManager(PlayMode.REPLAY);
                    SceneChanger.ChangeScene(SceneList.ReplayInGame, true);
                });
        }

        private void HomeButtonClick()
        {
            // Home uses the shared back-button behaviour instead of opening a view itself.
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}
