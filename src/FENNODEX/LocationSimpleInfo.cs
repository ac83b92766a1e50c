/*
 * Turns rows of the country code table into list entries and draws them. LocationSimpleInfoData
 * copies the row's number and location string when it is built; isSelected is its only value that
 * can change afterwards. LocationSimpleInfo finds the name label and the selected mark on
 * initialize. On each OnSetSimpleInfo it writes the name and shows the mark only for a selected
 * row. countryTableNo hands the row number back, or 0 when there is no data.
 */
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One row of the country code table for LocationSelectPopup's list; isSelected marks the
    /// user's current location.
    /// </summary>
    public class LocationSimpleInfoData : DataStructBase
    {
        private int _tableNo = 0;
        public int tableNo { get { return _tableNo; } }

        private string _locationName = string.Empty;
        public string locationName { get { return _locationName; } }

        private bool _isSelected = false;
        /// <summary>
        /// Writable after construction, but the entry reads it only in OnSetSimpleInfo. A change
        /// therefore shows only once the data is set on the entry again.
        /// </summary>
        public bool isSelected { get { return _isSelected; } set { _isSelected = value; } }

        public LocationSimpleInfoData(TableCounntyCodeStringData countryCodeStringTableData)
        {
            _tableNo = countryCodeStringTableData.no;
            _locationName = countryCodeStringTableData.locationString;
        }
    }

    /// <summary>
    /// A location's entry: its name and the selected mark.
    /// </summary>
    public class LocationSimpleInfo : SimpleInfoBase
    {
        private enum Parts
        {
            kNameLabel = 1,
            kSelectedObject = 2,
        }

        private UILabel _nameLabel = null;
        private UnityEngine.GameObject _selectedObject = null;

        private LocationSimpleInfoData _locationSimpleInfoData = null;

        public static new LocationSimpleInfo current
        {
            get { return _current as LocationSimpleInfo; }
        }

        public int countryTableNo
        {
            get { return _locationSimpleInfoData == null ? 0 : _locationSimpleInfoData.tableNo; }
        }

        protected override void OnInitialize()
        {
            _nameLabel = GetPart<UILabel>(Parts.kNameLabel);
            _selectedObject = GetPart<UnityEngine.GameObject>(Parts.kSelectedObject);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            _locationSimpleInfoData = data as LocationSimpleInfoData;
            // For data of another type, the method returns early, so the previous name and mark
            // stay as they were.
            if (_locationSimpleInfoData == null)
            {
                return;
            }

            _nameLabel.text = _locationSimpleInfoData.locationName;
            _selectedObject.SetActive(_locationSimpleInfoData.isSelected);
        }
    }
}
