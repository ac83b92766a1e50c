/*
 * Lists the selectable languages and reports the one the user picks. OnInitialize builds one entry
 * per nation key in the setting-language table, then hands the list to the base list viewer with a
 * 65-unit vertical gap and a click callback. Each OpenPopup clears the selection action and
 * refreshes the list, so SetLanguageSelectAction has to be called after opening. A click closes
 * the popup and then passes the clicked item's language number to the action.
 */
using FENNODEX;
using QUADABEX;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class LanguageSelectPopup : PopupListViewerBase
    {
        private Action<int> _languageSelectAction;

        /// <summary>
        /// Filled once in OnInitialize; each entry pairs the nation's int value with its display
        /// name.
        /// </summary>
        private List<LanguageSimpleInfoData> _languageSimpleInfoDataList = new List<LanguageSimpleInfoData>();


        public LanguageSelectPopup()
        {
        }


        protected override void OnInitialize()
        {
            base.OnInitialize();


            TableCustomDataManager.SettingLanguageData tempSettingLanguageData
                = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            System.Collections.IDictionaryEnumerator tempIterator = tempSettingLanguageData.GetSettingAbleLocalizingNationsEnumerator();
            LocalizingNations tempLocalizingNation = LocalizingNations.NONE;
            LanguageSimpleInfoData tempLanguageSimpleInfoData = null;
            while (tempIterator.MoveNext())
            {
                tempLocalizingNation =(LocalizingNations)tempIterator.Key;
                tempLanguageSimpleInfoData = new LanguageSimpleInfoData((int)tempLocalizingNation,  FENNODEXUtil.GetLocalizeNationName(tempLocalizingNation));
                this._languageSimpleInfoDataList.Add(tempLanguageSimpleInfoData);
            }

            base.SetSimpleInfoGap(65, LineUpType.Vertical, 1);
            base.SetSimpleInfoFunc(new EventDelegate.Callback(LanguageSimpleInfoClickAction));
            base.SetDataListWithRefresh<LanguageSimpleInfoData>(ResponsePacketType.LanguageSimpleInfo, this._languageSimpleInfoDataList);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            // An action set before OpenPopup is discarded here.
            this._languageSelectAction = null;

            this.Refresh();
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }


        public void SetLanguageSelectAction(Action<int> action)
        {
            this._languageSelectAction = action;
        }

        private void LanguageSimpleInfoClickAction()
        {
            // The popup closes before LanguageSimpleInfo.current is read and before the action
            // runs.
            this.ClosePopup();


            LanguageSimpleInfo currentLanguageSimpleInfo = LanguageSimpleInfo.current;

            if(null != this._languageSelectAction)
            {
                this._languageSelectAction(currentLanguageSimpleInfo.language);
            }
        }
    }
}
