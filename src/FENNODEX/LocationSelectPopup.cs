/*
 * Lists every entry of the country code table as a selectable row and reports the clicked row's
 * country table number through a callback. Rows are built once in OnInitialize. SetSelected marks
 * the matching row and ClosePopup clears all marks. Because OpenPopup clears the callback,
 * SetLocationSelectAction has to be called after OpenPopup, or a click reaches no one.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class LocationSelectPopup : PopupListViewerBase
    {
        private Action<int> _locationSelectAction;
        private List<LocationSimpleInfoData> _locationSimpleInfoDataList = new List<LocationSimpleInfoData>();

        protected override void OnInitialize()
        {
            base.OnInitialize();

            IDictionaryEnumerator enumerator = TableCounntyCodeString.GetSheet().GetEnumerator();
            TableCounntyCodeStringData iterTablenationCodeStringData = null;
            LocationSimpleInfoData iterLocationSimpleInfoData = null;

            while (enumerator.MoveNext())
            {
                // Each sheet value is wrapped in a LocationSimpleInfoData and added in the sheet's
                // enumeration order.
                iterTablenationCodeStringData = enumerator.Value as TableCounntyCodeStringData;
                iterLocationSimpleInfoData = new LocationSimpleInfoData(iterTablenationCodeStringData);
                _locationSimpleInfoDataList.Add(iterLocationSimpleInfoData);
            }
            // Rows are spaced 65 apart in a vertical lineup, and a click on any row goes to
            // LocationSimpleInfoClickAction.
            SetSimpleInfoGap(65, LineUpType.Vertical, 1);
            SetSimpleInfoFunc(LocationSimpleInfoClickAction);
            SetDataListWithRefresh(ResponsePacketType.LocationSimpleInfo, _locationSimpleInfoDataList);

        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            _locationSelectAction = null;

            Refresh();

        }

        public override void ClosePopup()
        {
            for (int i = 0; i < _locationSimpleInfoDataList.Count; i++)
            {
                _locationSimpleInfoDataList[i].isSelected = false;
            }
            base.ClosePopup();
        }

        public void SetSelected(int currentSelectedLocationIndex)
        {
            int iterCountryTableNo = 0;
            for (int i = 0; i < _locationSimpleInfoDataList.Count; i++)
            {
                iterCountryTableNo = _locationSimpleInfoDataList[i].tableNo;
                // Matches on each row's table number, so the argument must be a country table
                // number. Every row with that number is marked, all others are unmarked, and the
                // list is refreshed.
                _locationSimpleInfoDataList[i].isSelected = iterCountryTableNo == currentSelectedLocationIndex;
            }

            Refresh();
        }

        public void SetLocationSelectAction(Action<int> action)
        {
            _locationSelectAction = action;
        }

        void LocationSimpleInfoClickAction()
        {
            // Closing first clears every isSelected flag. The clicked row is then read from
            // LocationSimpleInfo.current, and its country table number is passed to the callback
            // if one is set.
            ClosePopup();

            LocationSimpleInfo locationSimpleInfo = LocationSimpleInfo.current;

            if (_locationSelectAction != null)
            {
                _locationSelectAction(locationSimpleInfo.countryTableNo);
            }
        }
    }
}
