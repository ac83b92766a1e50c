/*
 * Shows a long data list through a fixed pool of row prefabs inside a scroll view. SetDataList
 * copies the data, and Refresh creates or reuses up to the pool size of rows, binds the first
 * items to them and lays them out. While the view is open, a coroutine reads the panel's clip
 * offset every frame. As whole lines scroll past, LoadRecycleItem rebinds pooled rows to later or
 * earlier data and moves them to match. All row clicks go to the single callback set by
 * SetSimpleInfoFunc. OnInitialize must run first, and SetSimpleInfoGap should be called before
 * Refresh, since pool size and positions depend on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class ListViewerBase : ContentsUIBase
    {
        /// <summary>
        /// Refresh uses the member name as the prefab name, e.g. KingdomSimpleInfo loads
        /// "SimpleInfo/KingdomSimpleInfo". Renaming a member changes which prefab is loaded.
        /// </summary>
        public enum ResponsePacketType
        {
            RankingSimpleInfo = 1,
            AchievementSimpleInfo = 2,
            KingdomSimpleInfo = 3,
            KingdomUserSimpleInfo = 4,
            KingdomUserDetailSimpleInfo = 5,
            KingdomHistorySimpleInfo = 6,
            RecordSimpleInfo = 7,
        }

        public enum LineUpType
        {
            Horizon = 0,
            Vertical = 1,
        }

        public float infoViewPosGap { get => _itemPosGap;}
        public bool isListAnimation { get => _isListAnimation; set => _isListAnimation = value; }
        protected UIScrollView scrollView { get => _scrollView;}
        protected SpringPanel springPanel { get => _springPanel; }
        // for extend class
        protected float _loadingOffset;
        protected GameObject _simpleViewParent;
        private EventDelegate.Callback _simpleInfoFunc;

        protected List<DataStructBase> _dataList = new List<DataStructBase>();
        protected List<SimpleInfoBase> _simpleInfoList = new List<SimpleInfoBase>();
        protected float _itemPosGap = 100f;
        protected ResponsePacketType _listViewType = ResponsePacketType.RankingSimpleInfo;
        private bool _isListAnimation = true;
        public LineUpType _lineUp = LineUpType.Vertical;

        private UIPanel _scrollPanel;
        private UIScrollView _scrollView;
        protected GameObject _noData;
        protected Vector3 _startScrollPosition = Vector3.zero;
        private Vector3 _startPanelOffset = Vector3.zero;

        private SpringPanel _springPanel;
        protected bool _isAdmin;
        /// <summary>
        /// When false, the data is stored reversed and rows stack up (vertical) or left
        /// (horizontal) instead of down or right.
        /// </summary>
        private bool _isListMoveForward = true;

        /// <summary>
        /// Holds the last scroll line the coroutine has processed. Each frame the current line is
        /// compared with it to decide which lines to recycle, and in which direction.
        /// </summary>
        private int _preOffsetLineCount;
        /// <summary>
        /// The number of lines the pool covers: visible lines plus 5 spare.
        /// </summary>
        private int _itemCachedLine;
        /// <summary>
        /// This offset is added to every row position. It is non-zero only for reversed lists, so
        /// they fill from the bottom of the view.
        /// </summary>
        private Vector3 _simpleInfoItemAdjustPosition = Vector3.zero;

        int _colCount = 1;

        /// <summary>
        /// Background is 0, and the other members are the part numbers looked up with GetPart.
        /// </summary>
        enum Parts
        {
            Background,

            NoMemberLabel = 80,
            NoData = 998,
            SimpleInfoParent = 999,
        }

        /// <summary>
        /// Given the new data list and the data a row currently shows, the delegate returns the
        /// data that row should show next. Returning null leaves that row unchanged.
        /// </summary>
        public delegate DataStructBase GetSimpleInfoNewData<T>(List<DataStructBase> dataList, DataStructBase simpleInfoData) where T : DataStructBase;

        protected override void OnInitialize ()
		{
            // The parent object, panel and scroll view are all taken from the same
            // SimpleInfoParent part.
            _simpleViewParent = this.GetPart<GameObject>(Parts.SimpleInfoParent);
            _scrollPanel = this.GetPart<UIPanel>(Parts.SimpleInfoParent);
            _scrollView = this.GetPart<UIScrollView>(Parts.SimpleInfoParent);
            _startScrollPosition = _scrollView.transform.localPosition;
            _startPanelOffset = _scrollPanel.clipOffset;

            // A SpringPanel is added when missing, because OpenView and SetScrollToStartPosition
            // disable it unconditionally.
            _springPanel = _scrollView.GetComponent<SpringPanel>();
            if(_springPanel == null)
            {
                _springPanel = _scrollView.gameObject.AddComponent<SpringPanel>();
            }

            Debug.LogWarning("_scrollView : " + _scrollView);
            Debug.LogWarning("Initialize View : " + _simpleViewParent);
        }

        public override void OpenView()
        {
            base.OpenView();

            // Any running spring and leftover drag momentum are stopped, so motion from an earlier
            // open cannot move the list after it is reset.
            _springPanel.enabled = false;
            _scrollView.currentMomentum = Vector3.zero;
            Refresh();
            // The coroutine loops every frame while the view is open and drives row recycling.
            StartCoroutine(UpdateListViewer(_scrollPanel, _scrollView));
        }

        public override void CloseView()
        {
            StopCoroutine("UpdateListViewer");
            SetScrollToStartPosition();
            base.CloseView();
        }

        public void SetScrollToStartPosition()
        {
            _springPanel.enabled = false;
            // Both the transform position and the clip offset are restored, because the scroll
            // view moves the transform and shifts the clip offset together.
            _scrollView.transform.localPosition = _startScrollPosition;
            _scrollPanel.clipOffset = _startPanelOffset;
        }

        public void SetDataListWithRefresh<T> (ResponsePacketType type, List<T> dataList, bool isListMoveForward = true) where T : DataStructBase
        {
            SetDataList(type, dataList, isListMoveForward);
            Refresh();
        }

        public void SetDataList<T>(ResponsePacketType type, List<T> dataList, bool isListMoveForward = true) where T : DataStructBase
        {
            // A null list leaves the previous data, direction and packet type unchanged.
            if(dataList == null)
            {
                return;
            }
            _dataList.Clear();

            DataStructBase dataTmp = null;
            for (int i = 0; i < dataList.Count; i++)
            {
                dataTmp = dataList[i];
                _dataList.Add(dataTmp);
            }

            _isListMoveForward = isListMoveForward;
            if(!_isListMoveForward)
            {
                _dataList.Reverse();

                // Example: view height 600, gap 100 and clip softness 0 give yOffset 500. The
                // first reversed item then sits at y -500, and later items step up by 100 each, so
                // the list fills from the bottom.
                float yOffset = _scrollPanel.GetViewSize().y - _itemPosGap - _scrollPanel.clipSoftness.y;
                _simpleInfoItemAdjustPosition = new Vector3(0, -yOffset, 0);
            }
            else
            {
                _simpleInfoItemAdjustPosition = Vector3.zero;
            }

            // The packet type only takes effect on the next Refresh, when rows are created from
            // the prefab named after it.
            _listViewType = type;
        }

        /// <summary>
        /// Replaces the data without rebuilding rows. Every pooled row, shown or hidden, asks the
        /// delegate for its new data. Row count, positions and direction are left as they are.
        /// </summary>
        public void UpdateDataList<T>(List<T> dataList, GetSimpleInfoNewData<T> getSimpleInfoNewData) where T : DataStructBase
        {
            if (dataList == null)
            {
                return;
            }
            _dataList.Clear();

            DataStructBase dataTmp = null;
            for (int i = 0; i < dataList.Count; i++)
            {
                dataTmp = dataList[i];
                _dataList.Add(dataTmp);
            }

            DataStructBase simpleInfoData = null;
            for (int i = 0; i < _simpleInfoList.Count; i++)
            {
                simpleInfoData = _simpleInfoList[i].infoData;
                var returnSimpleInfoData = getSimpleInfoNewData.Invoke(_dataList, simpleInfoData);
                if (returnSimpleInfoData == null)
                {
                    Debug.LogError("[ListViewerBase] UpdateDataList, returnData is null.");
                    continue;
                }
                _simpleInfoList[i].SetSimpleInfo(returnSimpleInfoData);
            }
        }

        /// <summary>
        /// The pool size and every row position depend on these values, so they must be set before
        /// Refresh.
        /// </summary>
        public virtual void SetSimpleInfoGap(int itemPosGap, LineUpType lineup = LineUpType.Vertical, int colCount = 1)
        {
            _lineUp = lineup;
            _itemPosGap = itemPosGap;
            _colCount = colCount;
        }

        public virtual void ClearAllDataList()
        {
            // This destroys the row objects, so the next Refresh creates fresh prefabs.
            TREE.RemoveAllChildObject(_simpleViewParent);
            _simpleInfoList.Clear();
            _dataList.Clear();
        }

        public virtual void Refresh()
        {
            int panelMoveLine = 0;
            if (_lineUp == LineUpType.Vertical)
            {
                // Example: view height 720 with gap 100 gives 7 lines, so _itemCachedLine is 12,
                // and with 2 columns 24 rows are pooled.
                panelMoveLine = (int)(_scrollPanel.GetViewSize().y / _itemPosGap);
            }
            else if(_lineUp == LineUpType.Horizon)
            {
                panelMoveLine = (int)(_scrollPanel.GetViewSize().x / _itemPosGap);
            }
            _itemCachedLine = panelMoveLine + 5;


            if(_dataList == null)
            {
                return;
            }

            // This label part is optional, and looking it up also checks whether it exists.
            if (null != this.GetPart<UILabel>(Parts.NoMemberLabel))
            {
                if (_dataList.Count <= 0)
                {
                    this.GetPart<UILabel>(Parts.NoMemberLabel).text = "Requested does not exist.";
                }
                else
                {
                    this.GetPart<UILabel>(Parts.NoMemberLabel).text = string.Empty;
                }
            }

            // Only min(data count, pool size) rows are bound. The rest of the data is reached by
            // recycling while scrolling.
            int loadPrefabCount = _itemCachedCount;
            if (_dataList.Count < _itemCachedCount)
            {
                loadPrefabCount = _dataList.Count;
            }

            for (int i = 0 ; i < loadPrefabCount; i++)
            {
                DataStructBase dataStruct = _dataList[i];

                SimpleInfoBase info = null;
                string responsePartName = _listViewType.ToString();

                GameObject copyClone = null;
                
                // New prefabs are created only when the pool has no row at index i yet. Rows that
                // already exist are reused as they are, whatever the current packet type.
                if (_simpleInfoList.Count <= i)
                {
                    string path = "SimpleInfo/" + responsePartName;
                    copyClone = ResourceLoader.CreatePrefab(path, _simpleViewParent.transform, false);

                    info = copyClone.GetComponent<SimpleInfoBase>();
                    _simpleInfoList.Add(info);
                }
                else
                {
                    info = _simpleInfoList[i];
                }
                info.SetSimpleInfo(dataStruct);
                // Every row reports its click to the same RunSimpleInfoFunc, so handlers are not
                // bound to individual rows.
                info.SetSimpleInfoFuncUnit(new EventDelegate.Callback(RunSimpleInfoFunc));
                SetInfoPosition(info, i);
                _simpleInfoList[i].gameObject.SetActive(true);
            }

            if (null != this.GetPart<GameObject>(Parts.NoData))
            {
                _noData = GetPart<GameObject>(Parts.NoData);
                if (_dataList.Count <= 0)
                {
                    _noData.SetActive(true);
                }
                else
                {
                    _noData.SetActive(false);
                }
            }

            // Rows beyond the bound count are hidden, not destroyed, so a later Refresh with more
            // data can reuse them.
            for (int i = loadPrefabCount; i < _simpleInfoList.Count; i++)
            {
                _simpleInfoList[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < loadPrefabCount; i++)
            {
                _simpleInfoList[i].ResetTweener();
            }

            // The scroll position is reset, so the first rows are shown from the top.
            SetScrollToStartPosition();
        }

        #region list control
        int _itemCachedCount { get { return _itemCachedLine * _colCount; } }
        /// <summary>
        /// The integer division happens before the value becomes a float. With 3 columns, 1280 / 3
        /// gives 426, not 426.67.
        /// </summary>
        float _itemWidth { get { return 1280 / _colCount; } }
        float _itemHight { get { return 720 / _colCount; } }
        
        void SetInfoPosition(SimpleInfoBase info, int order )
        {
            Vector3 resultMoveAmount = Vector3.one;
            Vector3 moveDirection = Vector3.zero;
            if (_lineUp == LineUpType.Vertical)
            {
                moveDirection = (_isListMoveForward == true) ? Vector3.down : Vector3.up;
            }
            else if (_lineUp == LineUpType.Horizon)
            {
                moveDirection = (_isListMoveForward == true) ? Vector3.right : Vector3.left;
            }

            if (_colCount > 1)
            {
                if (_lineUp == LineUpType.Vertical)
                {
                    float xOffset = -_itemWidth / 2f + _itemWidth * (order % _colCount);
                    resultMoveAmount = (Vector3.right * xOffset) + moveDirection * (_itemPosGap * (order / _colCount));
                }
                else if (_lineUp == LineUpType.Horizon)
                {
                    // Example: horizontal, 2 columns, gap 100, order 5 gives yOffset -180 + 360 ×
                    // 1 = 180, so the row lands at (200, -180, 0), and column 0 sits at y 180.
                    float yOffset = -_itemHight / 2f + _itemHight * (order % _colCount);
                    resultMoveAmount = (moveDirection * (_itemPosGap * (order / _colCount))) + (Vector3.down * yOffset);
                }
            }
            else
            {
                if (_lineUp == LineUpType.Vertical)
                {
                    resultMoveAmount = moveDirection * (_itemPosGap * order);
                }
                else if (_lineUp == LineUpType.Horizon)
                {
                    resultMoveAmount = moveDirection * (_itemPosGap * order);
                }
            }

            info.transform.localPosition = resultMoveAmount + _simpleInfoItemAdjustPosition;
        }

        public IEnumerator UpdateListViewer(UIPanel panel, UIScrollView scrollView)
        {
            while (true)
            {
                // Recycling is only worked out when the content bounds need a noticeable constrain
                // offset, that is, when the constrain offset's squared length is over 0.1.
                Vector3 constraint = panel.CalculateConstrainOffset(scrollView.bounds.min, scrollView.bounds.max);
                int direction = 0;
                if (_lineUp == LineUpType.Vertical)
                {
                    // The direction sign turns the clip offset, which goes negative as a forward
                    // vertical list scrolls, into a positive line count.
                    direction = (_isListMoveForward == true) ? -1 : 1;
                }
                else if (_lineUp == LineUpType.Horizon)
                {
                    direction = (_isListMoveForward == true) ? 1 : -1;
                }

                // Vertical movement is checked first, so the horizontal branch runs only for views
                // that do not scroll vertically.
                if (constraint.sqrMagnitude > 0.1f && scrollView.shouldMoveVertically)
                {
                    float offset = panel.clipOffset.y + (_itemPosGap * 0.7f * -direction);
                    int currentOffsetLine = direction * ((int)offset / (int)_itemPosGap);

                    // After a fast scroll, several lines are processed in order within one frame,
                    // so no line is skipped.
                    if (currentOffsetLine > _preOffsetLineCount)
                    {
                        for (int i = _preOffsetLineCount + 1; i <= currentOffsetLine; i++)
                        {
                            int offsetOrderCount = i * _colCount;
                            LoadRecycleItem(offsetOrderCount, true);
                        }
                        _preOffsetLineCount = currentOffsetLine;
                    }
                    else if (currentOffsetLine < _preOffsetLineCount)
                    {
                        for (int i = _preOffsetLineCount - 1; i >= currentOffsetLine; i--)
                        {
                            int offsetOrderCount = i * _colCount;
                            LoadRecycleItem(offsetOrderCount, false);
                        }
                        _preOffsetLineCount = currentOffsetLine;
                    }
                }
                // 가로로 스캔하는 경우
                else if (constraint.sqrMagnitude > 0.1f && scrollView.shouldMoveHorizontally)
                {
                    float offset = panel.clipOffset.x + (_itemPosGap * 0.7f * -direction);
                    int currentOffsetLine = direction * ((int)offset / (int)_itemPosGap);

                    if (currentOffsetLine > _preOffsetLineCount)
                    {
                        for (int i = _preOffsetLineCount + 1; i <= currentOffsetLine; i++)
                        {
                            int offsetOrderCount = i * _colCount;
                            LoadRecycleItem(offsetOrderCount, true);
                        }
                        _preOffsetLineCount = currentOffsetLine;
                    }
                    else if (currentOffsetLine < _preOffsetLineCount)
                    {
                        for (int i = _preOffsetLineCount - 1; i >= currentOffsetLine; i--)
                        {
                            int offsetOrderCount = i * _colCount;
                            LoadRecycleItem(offsetOrderCount, false);
                        }
                        _preOffsetLineCount = currentOffsetLine;
                    }
                }

                yield return null;
            }
        }

        void LoadRecycleItem(int offsetOrderCount, bool isLowerData)
        {
            int teamplateCount = (offsetOrderCount - _colCount) / _itemCachedCount + 1;
            int infoIndex = (offsetOrderCount - _colCount) % _itemCachedCount;
            int dataIndex = infoIndex + (_itemCachedCount * teamplateCount);

            if (!isLowerData)
            {
                infoIndex = (offsetOrderCount) % _itemCachedCount;
                dataIndex = offsetOrderCount;
            }

            // A negative index means the line lies before the start of the list, so nothing is
            // rebound.
            if (infoIndex < 0)
            {
                return;
            }

            if(dataIndex >= _dataList.Count)
            {
                return;
            }

            // Each column of the line is handled. Rows past the end of the data are hidden, but
            // are still moved to their slot.
            for (int i = 0; i < _colCount; i++ )
            {
                SimpleInfoBase info = _simpleInfoList[infoIndex + i];

                if ((dataIndex + i) >= _dataList.Count)
                {
                    info.gameObject.SetActive(false);
                }
                else
                {
                    info.gameObject.SetActive(true);
                    DataStructBase data = _dataList[dataIndex + i];
                    info.SetSimpleInfo(data);
                }

                // 위치변경
                SetInfoPosition(info, dataIndex + i);
            }
        }
        #endregion

        #region Button Event
        /// <summary>
        /// All rows share this handler, which takes no argument, so the clicked row has to be found
        /// by other means.
        /// </summary>
        public void RunSimpleInfoFunc()
        {
            if(_simpleInfoFunc != null)
            {
                Debug.LogWarning("Current SimpleInfo : " + _simpleInfoFunc.Method);
                _simpleInfoFunc();
            }
        }

        public void SetSimpleInfoFunc(EventDelegate.Callback func)
        {
            Debug.LogWarning("Setting SimpleInfo : " + func.Method);
            _simpleInfoFunc = func;
        }
        #endregion

        /// <summary>
        /// Looks up any part by its raw number, including parts not listed in Parts.
        /// </summary>
        public GameObject GetUIGameObject(int number)
        {
            return GetPart<GameObject>(number);
        }
    }
}
