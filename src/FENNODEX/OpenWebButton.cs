/*
 * Opens a web page when the attached button is clicked. The page is taken from the
 * settings-language table for the current language and link type when localizing is enabled, or
 * otherwise from the serialized per-nation list. The click handler is wired in Awake, so the
 * object needs a UIButton component.
 */
namespace FENNODEX
{
    using QUADABEX;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class OpenWebButton : MonoBehaviour
    {
        [SerializeField]
        private bool _isUseLocalizing;
        [SerializeField]
        private TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE _pageLinkType;
        [SerializeField]
        private List<PageLinkData> _pageLinkDataList = new List<PageLinkData>();

        private void Awake()
        {
            UIButton tempButton = null;
            tempButton = base.GetComponent<UIButton>();
            EventDelegate.Add(tempButton.onClick, new EventDelegate.Callback(this.ButtonClick));
        }

        /// <summary>
        /// Returns the first entry's url for the given nation, or null when no entry matches.
        /// </summary>
        private string GetPageLink(LocalizingNations localizingNations)
        {
            foreach (PageLinkData data in this._pageLinkDataList)
            {
                if (data.localizingNations == localizingNations)
                {
                    return data.url;
                }
            }
            return null;
        }

        private void ButtonClick()
        {
            // Stays NONE when localizing is off, so the fallback lookup then uses the list entry
            // for NONE.
            LocalizingNations localizing = LocalizingNations.NONE;
            string url = string.Empty;
            if (this._isUseLocalizing)
            {
                localizing = TableSingleton<StringTableLoader>.instance.localizing;
                if (this._pageLinkType != TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kNone)
                {
                    TableCustomDataManager.SettingLanguageData settingLanguageData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
                    if (settingLanguageData == null)
                    {
                        // A missing settings table ends the click with no fallback to the
                        // serialized list.
                        return;
                    }
                    url = settingLanguageData.GetLocalizingPageLink(localizing, this._pageLinkType);
                }
            }
            // Also runs when the table gave no link for this language and type.
            if (string.IsNullOrEmpty(url))
            {
                url = this.GetPageLink(localizing);
            }
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            QUADABEX.Debug.Log("[OpenWebButton] ButtonClick, Open url= " + url);
            Application.OpenURL(url);
        }


        [Serializable]
        public struct PageLinkData
        {
            public LocalizingNations localizingNations;
            public string url;
        }
    }
}
