/*
 * Lists the background-music tracks as selectable items ordered by the tier that unlocks them, and
 * lets the player preview and pick one. The caller opens the popup and then calls SetSoundPopup
 * with the current track and a callback. Tapping an unlocked item plays it at once. Confirm
 * reports the chosen track and keeps it playing. Closing any other way restores the track that was
 * playing when the popup was set up.
 */
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
    public class SoundSelectPopup : PopupListViewerBase
    {
        private enum Parts
        {
            kConfirm = 1,
        }

        /// <summary>
        /// _oldBgm is the track to restore on cancel; _curBgm is the one being previewed and
        /// reported on confirm.
        /// </summary>
        private int _oldBgm = 1;
        private int _curBgm = 1;
        private System.Action<int> _soundSelectAction;

        private UIButton _confirm;
        private Dictionary<QUADABEX.LadderTier, List<int>> _unlockListByTier = new Dictionary<QUADABEX.LadderTier, List<int>>();


        private Dictionary<int, QUADABEX.TableSoundData> _soundSheet;

        List<SoundSimpleInfoData> _soundSimpleInfoDataList = new List<SoundSimpleInfoData>();

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _confirm = GetPart<UIButton>((int)Parts.kConfirm);
            EventDelegate.Add(_confirm.onClick, ConfirmAction);

            // The sound sheet is loaded once and reused across later initialisations.
            if (_soundSheet == null)
            {
                _soundSheet = QUADABEX.TableSound.GetSheet();
            }
            List<QUADABEX.TableSoundData> list = new List<QUADABEX.TableSoundData>();

            System.Collections.IDictionaryEnumerator ie = _soundSheet.GetEnumerator();
            QUADABEX.TableSoundData soundTableData = null;

            while (ie.MoveNext())
            {
                int soundTableDataKey = (int)ie.Key;
                soundTableData = ie.Value as QUADABEX.TableSoundData;

                list.Add(soundTableData);
            }

            // Sorted before filtering, so the list shows tracks from the lowest unlock tier up.
            list.Sort(SortSoundTableDataByTier);


            for (int i = 0; i < list.Count; i++)
            {
                soundTableData = list[i];

                // Rows with soundUseType 0 are left out of the list.
                if (soundTableData.soundUseType == 0)
                    continue;

                SoundSimpleInfoData soundSimpleInfoData = new SoundSimpleInfoData(soundTableData);
                _soundSimpleInfoDataList.Add(soundSimpleInfoData);
            }
            SetSimpleInfoGap(65, LineUpType.Vertical, 1);
            SetSimpleInfoFunc(SimpleInfoSelectAction);

            SetDataListWithRefresh(PopupListViewerBase.ResponsePacketType.SoundSimpleInfo, _soundSimpleInfoDataList);

        }

        /// <summary>
        /// Orders by bGMActivateTier ascending, then by table no ascending. Example: a tier-1 track
        /// sorts before a tier-2 one; two tier-1 tracks with no 5 and 3 come out as 3, 5.
        /// </summary>
        public int SortSoundTableDataByTier(QUADABEX.TableSoundData soundTableDataA, QUADABEX.TableSoundData soundTableDataB)
        {
            int value = 0;
            int x = 0, y = 0;
            bool isOrderBy = false;

            x = (int)soundTableDataA.bGMActivateTier;
            y = (int)soundTableDataB.bGMActivateTier;
            value = Sort(x, y, isOrderBy);

            if (value == 0)
            {
                x = soundTableDataA.no;
                y = soundTableDataB.no;
                value = Sort(x, y, false);
            }

            return value;
        }

        private int Sort(int x, int y, bool isOrderBy = false)
        {
            if (x < y)
                return isOrderBy ? 1 : -1;
            else if (x > y)
                return isOrderBy ? -1 : 1;
            else return 0;
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            // OpenPopup clears the callback, so SetSoundPopup must be called after OpenPopup or
            // the confirm result is lost.
            _soundSelectAction = null;
            Refresh();
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
            // The cancel and close path puts back the music that was playing before any preview.
            string resName = QUADABEX.TableSound.GetBGMResourceName(_oldBgm);
            QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(resName);
        }

        public void SetSoundPopup(int curBgm, System.Action<int> action)
        {
            _soundSelectAction = action;
            _oldBgm = curBgm;
            _curBgm = curBgm;
            // Marks the item that matches curBgm as selected, based on the list's current items.
            RefreshSimpleInfoState();
        }

        private void RefreshSimpleInfoState()
        {
            for (int i = 0; i < _soundSimpleInfoDataList.Count; i++)
            {
                int soundNo = _soundSimpleInfoDataList[i].soundNo;
                bool isSelected = _curBgm == soundNo;

                // Assumes _simpleInfoList holds one item per data entry in the same order as
                // _soundSimpleInfoDataList.
                SoundSimpleInfo itemComponent = _simpleInfoList[i] as SoundSimpleInfo;
                itemComponent.SetSelected(isSelected);
            }
        }

        private void SimpleInfoSelectAction()
        {
            SoundSimpleInfo currentObject = SoundSimpleInfo.current;
            // A locked item shows a toast naming its unlock tier and leaves the current preview
            // unchanged.
            if (currentObject.isLock)
            {
                QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(QUADABEX.TableUIString.GetUIString(807), FENNODEXUtil.GetTierName(currentObject.unlockTier))
                                                                   , 0.75f);
                return;
            }

            
            // The chosen track starts playing at once as a preview; it is committed only by
            // ConfirmAction.
            _curBgm = currentObject.sound;
            string resName = QUADABEX.TableSound.GetBGMResourceName(_curBgm);
            QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(resName);

            RefreshSimpleInfoState();
        }

        private void ConfirmAction()
        {
            if (_soundSelectAction != null)
            {
                _soundSelectAction(_curBgm);
            }

            // base.ClosePopup is called directly to skip this class's override, which would
            // restore _oldBgm and undo the confirmed choice.
            base.ClosePopup();
        }
    }
}
