/*
 * Shows two scrollable text panels, a notice and a patch note, each with a button that opens a
 * localized web page. The first OpenPopup does not show anything; it sends a notice_patchnote HTTP
 * request with the user key, user number and localization number. ResponseNoticeData stores the
 * returned titles and contents in the StorageNotice singleton, writes the current notice and patch
 * numbers to player prefs and marks the data as cached. It then opens the popup and fills both
 * panels through RefreshNotice. Once _hasData is true, OpenPopup shows the cached panels directly.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class LobbyNoticePopup : PopupBase
    {
        public enum Parts
        {
            kNoticePopup = 1,
            kPatchNotePopup,
        }

        /// <summary>
        /// Wraps one panel, taking its read-more button, title label and scroll view from the
        /// parent's child list by key, and keeps the URL that the button opens.
        /// </summary>
        public class ChildPartsObject
        {
            public enum Parts
            {
                kReadMore = 2,
                kTitle,
                kContents,
            }

            public UIButton readMore;
            public UILabel noticeTitle;
            public UIScrollView noticeContentsScrollView;
            public UILabel noticeContents;

            /// <summary>
            /// Set by SetPopup; the read-more button opens whatever value is held here at click
            /// time.
            /// </summary>
            public string url = string.Empty;

            public ChildPartsObject(GameObject parentObj)
            {
                // Children are looked up by keys 2, 3 and 4 from the nested Parts enum, and a
                // missing key makes the Dictionary indexer throw.
                Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(parentObj);
                readMore = childList[(int)ChildPartsObject.Parts.kReadMore].GetComponent<UIButton>();
                EventDelegate.Add(readMore.onClick, OpenURL);
                noticeTitle = childList[(int)ChildPartsObject.Parts.kTitle].GetComponent<UILabel>();
                noticeContentsScrollView = childList[(int)ChildPartsObject.Parts.kContents].GetComponent<UIScrollView>();
                // The contents label is found inside the scroll view rather than in the child
                // list.
                noticeContents = noticeContentsScrollView.GetComponentInChildren<UILabel>();
            }

            public void SetPopup(string url_, string noticeTitle_, string noticeContents_)
            {
                url = url_;
                noticeTitle.text = noticeTitle_;
                noticeContents.text = noticeContents_;
                // Resets the scroll view after the new text is set, so an earlier scroll offset
                // does not carry over to the new contents.
                noticeContentsScrollView.ResetPosition();
            }

            public void OpenURL()
            {
                Application.OpenURL(url);
            }
        }

        public Dictionary<LobbyNoticePopup.Parts, ChildPartsObject> _noteList = new Dictionary<Parts, ChildPartsObject>();
        bool _hasData = false;


        protected override void OnInitialize()
        {
            // Runs for parts 1 and 2 with both ends included, because the upper bound is
            // kPatchNotePopup + 1, so exactly one panel object is built per enum value.
            for (Parts i = Parts.kNoticePopup; i < Parts.kPatchNotePopup + 1; i++)
            {
                ChildPartsObject child = new ChildPartsObject( GetPart<GameObject>((int)i));
                _noteList.Add(i, child);
            }

            QUADABEX.Debug.LogWarning("_noteList Count : " + _noteList.Count);

        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {

            // Without cached data nothing opens here. The popup opens later from
            // ResponseNoticeData, which passes true for all three flags, so the caller's arguments
            // only apply to cached opens.
            if (!_hasData)
            {
                //먼저 데이터 요청을 하고
                RequestNotice();
            }
            else
            {
                //캐싱된 값이 있으면 그대로 출력
                base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
            }

        }


        public override void ClosePopup()
        {
            base.ClosePopup();

        }

        void RefreshNotice()
        {
            TableCustomDataManager.SettingLanguageData settingLanguageData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);

            // Without the settings table, neither panel is updated and both keep their earlier
            // text and URL.
            if (settingLanguageData == null)
                return;

            // Each page link is chosen from the settings table by the current localization and the
            // link type.
            string noticePageUrl = settingLanguageData.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kNotice);
            _noteList[Parts.kNoticePopup].SetPopup(noticePageUrl, GSingleton<StorageNotice>.instance.noticeTitle, GSingleton<StorageNotice>.instance.noticeContents);

            string patchNotePath = settingLanguageData.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kPatchNote);
            _noteList[Parts.kPatchNotePopup].SetPopup(patchNotePath, GSingleton<StorageNotice>.instance.patchTitle, GSingleton<StorageNotice>.instance.patchContents);
        }

        public void RequestNotice()
        {
            HTTPRequest req = new HTTPRequest("notice_patchnote");
            req.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            req.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            req.EncodeUInt64("localizeNo", (ulong)TableSingleton<StringTableLoader>.instance.localizing);
            NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(req, ResponseNoticeData);
        }

        void ResponseNoticeData(HTTPResponse res, params object[] param)
        {
            // A section missing from the reply leaves the previous StorageNotice values for that
            // panel in place.
            Dictionary<string, HTTPResponse> resDic = res.DecodeDic();
            if (resDic.ContainsKey("notice"))
            {
                GSingleton<StorageNotice>.instance.noticeTitle = resDic["notice"].DecodeStr("title");
                GSingleton<StorageNotice>.instance.noticeContents = resDic["notice"].DecodeStr("contents");
            }

            if (resDic.ContainsKey("patchNote"))
            {
                GSingleton<StorageNotice>.instance.patchTitle = resDic["patchNote"].DecodeStr("title");
                GSingleton<StorageNotice>.instance.patchContents = resDic["patchNote"].DecodeStr("contents");
            }
            // currNoticeNo and currPatchNoteNo are not changed here; the values already held in
            // StorageNotice are written to the prefs.
            PJPlayerPrefs.SetInt(PJConst.NOTICE_NO, GSingleton<StorageNotice>.instance.currNoticeNo);
            PJPlayerPrefs.SetInt(PJConst.PATCH_NO, GSingleton<StorageNotice>.instance.currPatchNoteNo);

            _hasData = true;
            // The popup is opened before RefreshNotice fills the panels from StorageNotice.
            base.OpenPopup(true, true, true);
            RefreshNotice();
        }
    }
}
