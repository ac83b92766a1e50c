/*
 * Turns one sound table row into a data record and shows it as one entry of a list, with a title,
 * a lock mark and a selected mark. OnSetSimpleInfo keeps the record only when it is a
 * SoundSimpleInfoData. Any other data leaves the title and lock mark as they were, and sound and
 * unlockTier then fall back to 0 and NONE. The selected mark is only changed from outside through
 * SetSelected.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One background music track of the sound table for SoundSelectPopup's list.
    /// </summary>
    public class SoundSimpleInfoData : DataStructBase
    {
        private int _soundNo = 0;
        public int soundNo { get { return _soundNo; } }

        private string _title = string.Empty;
        public string title { get { return _title; } }

        private LadderTier _unlockTier = LadderTier.NONE;
        public LadderTier unlockTier { get { return _unlockTier; } }

        public SoundSimpleInfoData(TableSoundData soundTableData)
        {
            _soundNo = soundTableData.no;
            _title = soundTableData.bGMTitle;
            _unlockTier = soundTableData.bGMActivateTier;
        }
    }

    /// <summary>
    /// A track's entry: its title, a lock while the user's highest tier is below the track's
    /// unlock tier, and the mark of the track chosen.
    /// </summary>
    public class SoundSimpleInfo : SimpleInfoBase
    {
        private enum Parts
        {
            kTitleLabel = 1,
            kLockObject = 2,
            kSelectedObject = 3,
        }

        private UILabel _titleLabel = null;
        private UnityEngine.GameObject _lockObject = null;
        private UnityEngine.GameObject _selectedObject = null;

        private SoundSimpleInfoData _soundSimpleInfoData = null;

        /// <summary>
        /// Hides the base's current. The as cast gives null when the current entry is not a
        /// SoundSimpleInfo.
        /// </summary>
        public static new SoundSimpleInfo current
        {
            get { return _current as SoundSimpleInfo; }
        }

        public int sound
        {
            get { return _soundSimpleInfoData == null ? 0 : _soundSimpleInfoData.soundNo; }
        }

        public LadderTier unlockTier
        {
            get { return _soundSimpleInfoData == null ? LadderTier.NONE : _soundSimpleInfoData.unlockTier; }
        }

        public bool isLock
        {
            // Compares the two enums by their underlying values. It is computed from the user's
            // tier on every read, but the lock mark only follows it when data is set again.
            get { return GSingleton<StorageUser>.instance.userData.maxTier < unlockTier; }
        }

        protected override void OnInitialize()
        {
            _titleLabel = GetPart<UILabel>(Parts.kTitleLabel);
            _lockObject = GetPart<UnityEngine.GameObject>(Parts.kLockObject);
            _selectedObject = GetPart<UnityEngine.GameObject>(Parts.kSelectedObject);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            _soundSimpleInfoData = data as SoundSimpleInfoData;
            if (_soundSimpleInfoData == null)
            {
                return;
            }

            _titleLabel.text = _soundSimpleInfoData.title;
            // The lock mark is set here only once per data, so a tier gained while the list is
            // open does not clear it until the entry is set again.
            _lockObject.SetActive(isLock);
        }

        public void SetSelected(bool isSelected)
        {
            _selectedObject.SetActive(isSelected);
        }
    }
}
