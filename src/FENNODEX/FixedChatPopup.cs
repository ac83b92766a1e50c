/*
 * Builds a two-level picker of fixed chat phrases. Initialize reads every fixed-chat table entry
 * once, follows each entry's chain of detail rows into an array, and stores these arrays and the
 * tab titles in dictionaries sorted by button order. OpenFixedChatTabs shows one reused tab item
 * per title. Tapping a tab calls OpenSecondaryPopup, which fills reused text items with that tab's
 * phrases, and tapping a phrase calls SendChat, which passes the prefixed string to the registered
 * send callback and closes the popup. Initialize must run first, and the two setters supply the
 * callbacks; in cheat mode, tab taps are also matched against a fixed tap sequence that fires the
 * cheat callback.
 */
using QUADABEX;

using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
    public class FixedChatPopup : MonoBehaviour
    {
        /// <summary>
        /// Values are indices into the child list that TREE.GetChildList returns for this object,
        /// so the prefab's child layout has to match them.
        /// </summary>
        private enum Parts
        {
            kTabBG = 1,
            kTextBG = 2,
            kCloseButton = 99,
            kTabItemParent = 100,
            kTextItemParent = 200,
        }

        /// <summary>
        /// Padding added to a background's height on top of one grid cell per item.
        /// </summary>
        private readonly int DEFAULT_BG_SIZE = 16;

        private bool _isInitialize = false;

        private UISprite _tabBG;
        private UISprite _textBG;
        private UIButton _bgCloseButton;

        private UIGrid _tabItemGrid;
        private UIGrid _textItemGrid;

        /// <summary>
        /// Keyed by the table's button order, and each value holds one tab's detail rows in chain
        /// order; SortedDictionary enumerates tabs in ascending key order.
        /// </summary>
        private SortedDictionary<int, QUADABEX.TableFixedChattingDetailData[]> _sortedFixChatDetailDataDic = new SortedDictionary<int, TableFixedChattingDetailData[]>();
        private SortedDictionary<int, string> _sortedFixChatTabTitleList = new SortedDictionary<int, string>();

        /// <summary>
        /// Pooled item views: entries are created on demand, reused across openings and never
        /// removed.
        /// </summary>
        private List<FixedChatTabItem> _tabItemList = new List<FixedChatTabItem>();
        private List<FixedChatTextItem> _textItemList = new List<FixedChatTextItem>();

        private List<UITweener> _tabTween = new List<UITweener>();
        private List<UITweener> _textTween = new List<UITweener>();

        /// <summary>
        /// Tab orders that must be tapped in exactly this order in cheat mode;
        /// _cheatCommandListIndex counts how many have matched so far.
        /// </summary>
        private List<int> _cheatCommandList = new List<int>();
        private int _cheatCommandListIndex = 0;

        private Action _cheatActiveAction = null;
        private Action<string> _sendChatAction = null;

        public bool Initialize()
        {
            // A second call does nothing and returns false, so the lookups and the click handler
            // below are registered once.
            if (_isInitialize == true) return false;

            var parts = TREE.GetChildList<GameObject>(this.gameObject);

            _tabBG = parts[(int)Parts.kTabBG].GetComponent<UISprite>();
            _textBG = parts[(int)Parts.kTextBG].GetComponent<UISprite>();

            _bgCloseButton = parts[(int)Parts.kCloseButton].GetComponent<UIButton>();
            EventDelegate.Add(_bgCloseButton.onClick, CloseFixedChat);

            _tabItemGrid = parts[(int)Parts.kTabItemParent].GetComponent<UIGrid>();
            _textItemGrid = parts[(int)Parts.kTextItemParent].GetComponent<UIGrid>();

            var dic = TableFixedChatting.GetSheet();
            IDictionaryEnumerator enumerator = dic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var data = enumerator.Value as TableFixedChattingData;

                List<TableFixedChattingDetailData> chatData = new List<TableFixedChattingDetailData>();

                // An entry whose first detail index is negative has no phrases and gets no tab at
                // all.
                int nextIndex = data.fixedChattingDetailInfo;
                if (nextIndex < 0)
                    continue;

                // Follows nextContentLink from row to row until a negative link ends the chain;
                // for example, start 5 with 5→6 and 6→-1 gives rows 5 and 6.
                while (true)
                {
                    if (nextIndex < 0)
                        break;

                    var detailData = TableFixedChattingDetail.GetData(nextIndex);
                    chatData.Add(detailData);

                    // A row linking to itself would repeat forever, so it is logged and the chain
                    // ends after that row; only a direct self-link is caught here.
                    if (nextIndex == detailData.nextContentLink)
                    {
                        QUADABEX.Debug.LogError("FixedChattingDetail [NextContentsLink] Same Previous Index.");
                        break;
                    }
                    nextIndex = detailData.nextContentLink;
                }

                // Dictionary.Add throws ArgumentException if two table entries share a button
                // order.
                _sortedFixChatDetailDataDic.Add(data.buttonOrder, chatData.ToArray());

                _sortedFixChatTabTitleList.Add(data.buttonOrder, data.buttonString);
            }

            IDictionaryEnumerator tempEnumerator = _sortedFixChatTabTitleList.GetEnumerator();

            int tabOrder = 0;
            int dicCount = 0;
            tempEnumerator = _sortedFixChatTabTitleList.GetEnumerator();
            dicCount = 0;
            // This pass and the next three append keys of the sorted titles: the first key, then
            // the last key twice, then the key at index Count * 0.5 truncated. With keys 10, 20,
            // 30, 40, 50 the sequence becomes 10, 50, 50, 30. With no titles, none of the passes
            // adds anything.
            while (tempEnumerator.MoveNext())
            {
                tabOrder = (int)tempEnumerator.Key;

                if (dicCount == 0)
                {
                    _cheatCommandList.Add(tabOrder);
                    break;
                }
                ++dicCount;
            }

            tempEnumerator = _sortedFixChatTabTitleList.GetEnumerator();
            dicCount = 0;
            while (tempEnumerator.MoveNext())
            {
                tabOrder = (int)tempEnumerator.Key;

                if (dicCount == _sortedFixChatTabTitleList.Count - 1)
                {
                    _cheatCommandList.Add(tabOrder);
                    break;
                }
                ++dicCount;
            }

            tempEnumerator = _sortedFixChatTabTitleList.GetEnumerator();
            dicCount = 0;
            while (tempEnumerator.MoveNext())
            {
                tabOrder = (int)tempEnumerator.Key;

                if (dicCount == _sortedFixChatTabTitleList.Count - 1)
                {
                    _cheatCommandList.Add(tabOrder);
                    break;
                }
                ++dicCount;
            }

            tempEnumerator = _sortedFixChatTabTitleList.GetEnumerator();
            dicCount = 0;
            while (tempEnumerator.MoveNext())
            {
                tabOrder = (int)tempEnumerator.Key;

                if (dicCount == (int)(_sortedFixChatTabTitleList.Count * 0.5f))
                {
                    _cheatCommandList.Add(tabOrder);
                    break;
                }
                ++dicCount;
            }

            // Tweeners are gathered once here from whatever sits under these objects at this
            // point; tab and text items created later by CreatePrefab are not added to these
            // lists.
            _tabTween.AddRange(_tabBG.GetComponentsInChildren<UITweener>());
            _tabTween.AddRange(_tabItemGrid.GetComponentsInChildren<UITweener>());
            _textTween.AddRange(_textBG.GetComponentsInChildren<UITweener>());
            _textTween.AddRange(_textItemGrid.GetComponentsInChildren<UITweener>());

            // Leaves the popup hidden, with both panels off and no tab selected, until
            // OpenFixedChatTabs is called.
            CloseFixedChat();

            _isInitialize = true;
            return true;
        }

        public void SetCheatActiveAction(Action action) { _cheatActiveAction = action; }

        public void SetSendChatAction(Action<string> action) { _sendChatAction = action; }

        public void OpenFixedChatTabs()
        {
            // Only the tab panel is shown; the text panel stays off until a tab is tapped.
            this.gameObject.SetActive(true);

            RunFixedChatTabDirection(true);

            IDictionaryEnumerator tempEnumerator = _sortedFixChatTabTitleList.GetEnumerator();
            int dicCount = 0;
            while (tempEnumerator.MoveNext())
            {
                int tab = (int)tempEnumerator.Key;
                string title = (string)tempEnumerator.Value;

                // Grows the pool when there are more titles than items; existing items are
                // re-filled.
                if (_tabItemList.Count <= dicCount)
                {
                    var item = FixedChatTabItem.CreatePrefab(_tabItemGrid.transform);
                    _tabItemList.Add(item);
                }

                _tabItemList[dicCount].SetItem(tab, title, OpenSecondaryPopup);

                ++dicCount;
            }

            // Height grows by one cell per pooled tab item, e.g. 5 items with cellHeight -40 give
            // 16 + 40 * 5 = 216; Abs makes the sign of the cell height irrelevant.
            _tabBG.height = DEFAULT_BG_SIZE + ( Mathf.Abs( (int)_tabItemGrid.cellHeight) * _tabItemList.Count);

            _tabItemGrid.Reposition();
        }

        private void RunFixedChatTabDirection( bool isOpen )
        {
            _tabBG.gameObject.SetActive(isOpen);
            _tabItemGrid.gameObject.SetActive(isOpen);

            if (isOpen)
            {
                // Each tweener restarts from its first frame, so the open animation plays on every
                // opening, not only the first.
                for (int i = 0; i < _tabTween.Count; ++i)
                {
                    _tabTween[i].ResetToBeginning();
                    _tabTween[i].PlayForward();
                }
            }
        }

        private void RunFixedChatTextDirection(bool isOpen)
        {
            _textBG.gameObject.SetActive(isOpen);
            _textItemGrid.gameObject.SetActive(isOpen);

            if (isOpen)
            {
                for (int i = 0; i < _textTween.Count; ++i)
                {
                    _textTween[i].ResetToBeginning();
                    _textTween[i].PlayForward();
                }
            }
        }


        public void CloseFixedChat()
        {
            RunFixedChatTabDirection(false);
            RunFixedChatTextDirection(false);

            // Passing -1 selects only an item whose tabOrder is -1 and otherwise clears the
            // selection.
            RefreshSelectTab(-1);

            this.gameObject.SetActive(false);
        }

        private void RefreshSelectTab(int tabOrder)
        {
            for (int i = 0; i < _tabItemList.Count; ++i)
            {
                if (_tabItemList[i].tabOrder == tabOrder)
                {
                    _tabItemList[i].SelectTab(true);
                }
                else
                {
                    _tabItemList[i].SelectTab(false);
                }
            }
        }

        private void OpenSecondaryPopup(int order)
        {
            // Matching runs only while the cheat config is on and the sequence is not yet
            // complete. Once the index reaches the end it is never reset, so the cheat callback
            // fires at most once per popup instance.
            if (GSingleton<PJConfigHandler>.instance.IsCheatOn() == true
                && _cheatCommandListIndex < _cheatCommandList.Count)
            {
                // A matching tap advances one step; any other tap resets progress to zero without
                // counting itself as a first step. With the sequence 10, 50, 50, 30, the taps 10,
                // 50, 50, 30 fire the callback.
                if (_cheatCommandList[_cheatCommandListIndex] == order)
                {
                    _cheatCommandListIndex++;

                    if (_cheatCommandListIndex >= _cheatCommandList.Count)
                    {
                        if (_cheatActiveAction != null)
                            _cheatActiveAction();
                    }
                }
                else
                {
                    _cheatCommandListIndex = 0;
                }
                
            }


            RunFixedChatTextDirection(true);

            RefreshSelectTab(order);

            // The indexer throws KeyNotFoundException for an unknown order; orders come from tab
            // items filled from the title dictionary, which has the same keys.
            var fixedChatDetailDatas = _sortedFixChatDetailDataDic[order];
            for (int i = 0;i < fixedChatDetailDatas.Length; ++i)
            {
                if(_textItemList.Count <= i)
                {
                    var item = FixedChatTextItem.CreatePrefab(_textItemGrid.transform);
                    _textItemList.Add(item);
                }

                // Display text is the prefixed string run through ConvertPrefixToFixedChat, while
                // SendChat sends the prefixed form without that conversion.
                string chatStr = FENNODEXUtil.MakeFixedChatStringAddPrefix(fixedChatDetailDatas[i]);
                chatStr = FENNODEXUtil.ConvertPrefixToFixedChat(chatStr);
                _textItemList[i].SetItem(fixedChatDetailDatas[i].no, chatStr, SendChat);

                _textItemList[i].gameObject.SetActive(true);
            }

            // Pooled items beyond this tab's phrase count are hidden, so a shorter tab does not
            // show leftovers from a longer one.
            if(fixedChatDetailDatas.Length < _textItemList.Count)
            {
                for (int i = fixedChatDetailDatas.Length; i < _textItemList.Count; ++i)
                {
                    _textItemList[i].gameObject.SetActive(false);
                }
            }
            _textItemGrid.Reposition();

            // Unlike the tab background, this height follows the phrase count rather than the pool
            // size, e.g. 3 phrases with cellHeight 30 give 16 + 90 = 106.
            _textBG.height = DEFAULT_BG_SIZE + (Mathf.Abs((int)_textItemGrid.cellHeight) * fixedChatDetailDatas.Length);
        }


        private void SendChat(int chatNo)
        {
            // Looks the row up again by the number that the text item's callback passes back.
            var data = TableFixedChattingDetail.GetData(chatNo);
            string sendStr = FENNODEXUtil.MakeFixedChatStringAddPrefix(data);

            if (_sendChatAction != null)
                _sendChatAction(sendStr);

            // Closing after every send means each opening sends at most one phrase.
            CloseFixedChat();
        }
    }
}
