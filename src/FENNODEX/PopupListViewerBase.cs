/*
 * Shows a pooled, scrollable list of data records inside a popup, using NGUI's UIPanel and
 * UIScrollView. Callers set the records with SetDataList or UpdateDataList and the layout with
 * SetSimpleInfoGap. Refresh then creates or reuses only enough item prefabs to cover the visible
 * lines plus five, and places each one by its index. While the popup is open, the UpdateListViewer
 * coroutine watches the panel's clip offset every frame. As whole lines scroll past, it moves the
 * row that left one end to the other end and gives it the matching records. OnInitialize must run
 * first, because every later step reads the panel and scroll view it stores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public class PopupListViewerBase : QUADABEX.PopupBase
	{
		/// <summary>
		/// Given the new record list and the record an item currently shows, returns the record
		/// that item should show instead. UpdateDataList keeps the old record when this returns
		/// null.
		/// </summary>
		public delegate QUADABEX.DataStructBase GetSimpleInfoNewData<T>(List<QUADABEX.DataStructBase> dataList, QUADABEX.DataStructBase simpleInfoData);

		public enum LineUpType { Horizon, Vertical }
		/// <summary>
		/// Values are the part numbers passed to GetPart. SimpleInfoParent carries the panel, the
		/// scroll view and the parent of every item.
		/// </summary>
		private enum Parts
		{
			Background,
			NoMemberLabel = 80,
			NoData = 998,
			SimpleInfoParent = 999,
		}
		/// <summary>
		/// The member name, not its number, selects the prefab: Refresh loads "SimpleInfo/"
		/// followed by ToString() of the chosen value.
		/// </summary>
		public enum ResponsePacketType
		{
			KingdomSimpleInfo = 1,
			KingdomUserSimpleInfo = 2,
			LocationSimpleInfo = 3,
			LanguageSimpleInfo = 4,
			FriendSimpleInfo = 5,
			SoundSimpleInfo = 6,
			ApproveSignSimpleInfo = 7,
			EventSimpleInfo = 8,
			PlayerRankingSimpleInfo = 9,
			WinGameBattleSimpleInfo = 10,
			LeagueRankingSimpleInfo = 11,
			KingdomRankingSimpleInfo = 12,
			KingdomHallOfFameSimpleInfo = 13,
			KingdomHallOfFameDetailSimpleInfo = 14,
		}
	
		protected float _loadingOffset;
		protected GameObject _simpleViewParent = null;
		/// <summary>
		/// Records in display order; SetDataList reverses them for a backward list. Index i here is
		/// the record shown at layout position i.
		/// </summary>
		protected List<QUADABEX.DataStructBase> _dataList = new List<QUADABEX.DataStructBase>();
		/// <summary>
		/// Pool of item instances. After Refresh, slot k shows record k; LoadRecycleItem later
		/// moves it to k plus a multiple of the pool size.
		/// </summary>
		protected List<QUADABEX.SimpleInfoBase> _simpleInfoList = new List<QUADABEX.SimpleInfoBase>();

		protected float _itemPosGap = 100f;
		private EventDelegate.Callback _simpleInfoFunc = null;
		protected ResponsePacketType _listViewType = ResponsePacketType.KingdomSimpleInfo;

		private UIPanel _scrollPanel;
		private UIScrollView _scrollView;
		protected GameObject _noData;
		private bool _isListAnimation = true;
		private SpringPanel _springPanel;

		public LineUpType _lineUp = LineUpType.Vertical;

		protected Vector3 _startScrollPosition = Vector3.zero;
		private Vector3 _startPanelOffset = Vector3.zero;
		private bool _isListMoveForward = true;
		protected bool _isAdmin;

		/// <summary>
		/// Extra shift added to every item position. It is non-zero only for backward lists, so
		/// that they stack up from the bottom of the view.
		/// </summary>
		private Vector3 _simpleInfoItemAdjustPosition = Vector3.zero;

		/// <summary>
		/// Last line count seen by UpdateListViewer. Recycling acts only on the difference from
		/// this value.
		/// </summary>
		private int _preOffsetLineCount = 0;
		private int _itemCachedLine = 0;
		private int _colCount = 1;

		#region ### Getter, Setter ###
		public float infoViewPosGap
		{
			get { return _itemPosGap; }
		}

		public bool isListAnimation
		{
			get { return _isListAnimation; }
			set { _isListAnimation = value; }
		}

		protected UIScrollView scrollView
		{
			get { return _scrollView; }
		}
		protected SpringPanel springPanel
		{
			get { return _springPanel; }
		}

		#endregion ### Getter, Setter ###
		/// <summary>
		/// The panel, the scroll view and the item parent all come from the SimpleInfoParent part.
		/// The start position and clip offset are stored so SetScrollToStartPosition can restore
		/// them. A SpringPanel is added when missing, so later code can disable it without a null
		/// check.
		/// </summary>
		protected override void OnInitialize()
		{
			_simpleViewParent = GetPart<GameObject>(Parts.SimpleInfoParent);
			_scrollPanel = GetPart<UIPanel>(Parts.SimpleInfoParent);
			_scrollView = GetPart<UIScrollView>(Parts.SimpleInfoParent);
			_startScrollPosition = _scrollView.transform.localPosition;
			_startPanelOffset = _scrollPanel.clipOffset;
			_springPanel = _scrollView.GetComponent<SpringPanel>();

			if(_springPanel == null)
			{
				_springPanel = _scrollView.gameObject.AddComponent<SpringPanel>();
			}
			Debug.LogWarning("_scrollView : " + _scrollView);
			Debug.LogWarning("Initialize View : " + _simpleViewParent);
		}

		/// <summary>
		/// Stops spring motion and leftover momentum before Refresh resets the scroll, so the list
		/// opens at its start. The recycling coroutine then runs while the popup is open.
		/// </summary>
		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng  = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng );

			_springPanel.enabled = false;
			_scrollView.currentMomentum = Vector3.zero;

			Refresh();
			StartCoroutine(UpdateListViewer(_scrollPanel, _scrollView));
		}

		public override void ClosePopup()
		{
			StopCoroutine("UpdateListViewer");
			SetScrollToStartPosition();
			base.ClosePopup();
		}

		/// <summary>
		/// The spring is disabled first; otherwise it could keep pulling the view away from the
		/// restored position.
		/// </summary>
		public void SetScrollToStartPosition()
		{
			_springPanel.enabled = false;
			_scrollView.transform.localPosition = _startScrollPosition;
			_scrollPanel.clipOffset = _startPanelOffset;
		}
		public void SetDataListWithRefresh<T>(ResponsePacketType type, List<T> dataList, bool isListMoveForward = true) where T: QUADABEX.DataStructBase
		{
			SetDataList(type, dataList, isListMoveForward);
			Refresh();
		}
		/// <summary>
		/// A null list leaves the current data and settings unchanged. Items are not rebuilt here,
		/// so Refresh is still needed; SetDataListWithRefresh does both steps.
		/// </summary>
		public void SetDataList<T>(ResponsePacketType type, List<T> dataList, bool isListMoveForward = true) where T: QUADABEX.DataStructBase
		{
			if(dataList == null)
				return;

			_dataList.Clear();
			QUADABEX.DataStructBase base_data = null;
			for(int i = 0; i < dataList.Count; i++)
			{
				base_data = dataList[i] as QUADABEX.DataStructBase;
				_dataList.Add(base_data);
			}

			_isListMoveForward = isListMoveForward;
			// A backward list is reversed and shifted down by the view height less one gap and the
			// soft clip. Example: height 600, gap 100, softness 10 gives a shift of -490, so the
			// first item sits near the bottom and later items climb upward.
			if(!_isListMoveForward)
			{
				_dataList.Reverse();
				float infoItemSize = _scrollPanel.GetViewSize().y - _itemPosGap - _scrollPanel.clipSoftness.y;
				_simpleInfoItemAdjustPosition = new Vector3(0f, -infoItemSize);
			}
			else
			{
				_simpleInfoItemAdjustPosition = Vector3.zero;
			}
			_listViewType = type;
		}

		/// <summary>
		/// Keeps the existing items and their positions. Each item asks the delegate which new
		/// record matches the one it shows, and is updated in place.
		/// </summary>
		public void UpdateDataList<T>(List<T> dataList, GetSimpleInfoNewData<T> getSimpleInfoNewData) where T: QUADABEX.DataStructBase
		{
			if(dataList == null)
				return;

			_dataList.Clear();
			QUADABEX.DataStructBase base_data = null;
			for(int i = 0; i < dataList.Count; i++)
			{
				base_data = dataList[i] as QUADABEX.DataStructBase;
				_dataList.Add(base_data);
			}

			QUADABEX.DataStructBase simple_info_data = null;
			for(int i = 0; i < _simpleInfoList.Count; i++)
			{
				simple_info_data = _simpleInfoList[i].infoData;
				QUADABEX.DataStructBase returnData = getSimpleInfoNewData.Invoke(_dataList as List<QUADABEX.DataStructBase>, simple_info_data);
				if(returnData == null)
				{
					Debug.LogError("[PopupListViewerBase] UpdateDataList, returnData is null.");
					continue;
				}
				_simpleInfoList[i].SetSimpleInfo(returnData);
			}
		}
		/// <summary>
		/// Takes effect on the next Refresh, which uses the gap to count visible lines.
		/// </summary>
		public virtual void SetSimpleInfoGap(int itemPosGap, LineUpType lineup = LineUpType.Vertical, int colCount = 1)
		{
			_lineUp = lineup;
			_itemPosGap = itemPosGap;
			_colCount = colCount;
		}

		/// <summary>
		/// Both lists are emptied, so the next Refresh instantiates new items instead of reusing
		/// old ones.
		/// </summary>
		public virtual void ClearAllDataList()
		{
			TREE.RemoveAllChildObject(_simpleViewParent);
			_simpleInfoList.Clear();
			_dataList.Clear();
		}

		/// <summary>
		/// Visible lines are the view length along the scroll axis divided by the gap, truncated.
		/// Example: height 550 and gap 100 give 5 lines, so 10 lines are pooled, or 20 items with 2
		/// columns. Only the first min(pool size, record count) records get items now; the rest
		/// appear through recycling.
		/// </summary>
		public virtual void Refresh()
		{
			int itemLine = 0;
			if(_lineUp == LineUpType.Vertical)
			{
				itemLine = (int)(_scrollPanel.GetViewSize().y / _itemPosGap);
			}
			else if(_lineUp == LineUpType.Horizon)
			{
				itemLine = (int)(_scrollPanel.GetViewSize().x / _itemPosGap);
			}

			_itemCachedLine = itemLine + 5;

			if(_dataList == null)
				return;

			if(null != GetPart<UILabel>(Parts.NoMemberLabel))
			{
				if(0 >= _dataList.Count)
				{
					GetPart<UILabel>(Parts.NoMemberLabel).text = "Requested does not exist.";
				}
				else
				{
					GetPart<UILabel>(Parts.NoMemberLabel).text = string.Empty;
				}
			}

			int dataCount = _itemCachedCount;
			if(_dataList.Count < _itemCachedCount) dataCount = _dataList.Count;
			for(int i = 0; i < dataCount; i++)
			{
				QUADABEX.DataStructBase data = _dataList[i];
				QUADABEX.SimpleInfoBase simpleInfo = null;

				string type = _listViewType.ToString();
				GameObject infoObject = null;
				if(_simpleInfoList.Count <= i)
				{
					string path = "SimpleInfo/" + type;
					infoObject = QUADABEX.ResourceLoader.CreatePrefab(path, _simpleViewParent.transform, false);
					simpleInfo = infoObject.GetComponent<QUADABEX.SimpleInfoBase>();
					_simpleInfoList.Add(simpleInfo);
				}
				else
				{
					simpleInfo = _simpleInfoList[i];
				}
				simpleInfo.SetSimpleInfo(data);
				// Every item's click goes through RunSimpleInfoFunc, so a later SetSimpleInfoFunc
				// also changes what existing items do.
				simpleInfo.SetSimpleInfoFuncUnit(RunSimpleInfoFunc);
				SetInfoPosition(simpleInfo, i);

				_simpleInfoList[i].gameObject.SetActive(true);
			}

			if(null != GetPart<GameObject>(Parts.NoData))
			{
				_noData = GetPart<GameObject>(Parts.NoData);
				if(0 >= _dataList.Count)
				{
					_noData.SetActive(true);
				}
				else
				{
					_noData.SetActive(false);
				}
			}

			// Pool items beyond the record count are hidden rather than removed, so a later
			// Refresh with more records can reuse them.
			for(int i = dataCount; i < _simpleInfoList.Count; i++)
			{
				_simpleInfoList[i].gameObject.SetActive(false);
			}
			for(int i = 0; i < dataCount; i++)
			{
				_simpleInfoList[i].ResetTweener();
			}

			SetScrollToStartPosition();
		}
		private int _itemCachedCount { get{ return _itemCachedLine * _colCount; } }
		/// <summary>
		/// 1280 / _colCount is integer division before it becomes a float: 3 columns give 426.
		/// </summary>
		private float _itemWidth { get{ return (1280 / _colCount); } }
		private float _itemHight { get{ return (720 / _colCount); } }
		private void SetInfoPosition(QUADABEX.SimpleInfoBase info, int order)
		{
			Vector3 localPosition = Vector3.one;
			Vector3 direction = Vector3.zero;

			if(_lineUp == LineUpType.Vertical)
			{
				direction = _isListMoveForward ? Vector3.down : Vector3.up;
			}
			else if(_lineUp == LineUpType.Horizon)
			{
				direction = _isListMoveForward ? Vector3.right : Vector3.left;
			}

			if(_colCount > 1)
			{
				if(_lineUp == LineUpType.Vertical)
				{
					float wOffset= -_itemWidth / 2 + _itemWidth * (order % _colCount);
					localPosition = Vector3.right * wOffset + direction * (_itemPosGap * (order / _colCount));
				}
				else if(_lineUp == LineUpType.Horizon)
				{
					// With 2 columns the height is 360, so column 0 sits at y = +180 and column 1
					// at y = -180.
					float hOffset= -_itemHight / 2 + _itemHight * (order % _colCount);
					localPosition = direction * (_itemPosGap * (order / _colCount)) + Vector3.down * hOffset;
				}

			}
			else
			{
				if(_lineUp == LineUpType.Vertical)
				{
					localPosition = direction * (_itemPosGap * order);
				}
				else if(_lineUp == LineUpType.Horizon)
				{
					localPosition = direction * (_itemPosGap * order);
				}
			}

			info.transform.localPosition = localPosition + _simpleInfoItemAdjustPosition;
		}
		public IEnumerator UpdateListViewer(UIPanel panel, UIScrollView scrollView)
		{
			const float criteriaScale = 0.7f;
			while(true)
			{
				Vector3 constraint = panel.CalculateConstrainOffset(scrollView.bounds.min, scrollView.bounds.max);
				int direction = 0;
				if(_lineUp == LineUpType.Vertical)
				{
					direction = _isListMoveForward ? -1 : 1;
				}
				else if(_lineUp == LineUpType.Horizon)
				{
					direction = _isListMoveForward ? 1 : -1;
				}
				if(constraint.sqrMagnitude > 0.1f && scrollView.shouldMoveVertically)
				{
					float offset = ((panel.clipOffset.y) + (_itemPosGap * criteriaScale) * -direction);

					int offsetLineCount = direction * ((int)offset / (int)_itemPosGap);
					if(offsetLineCount > _preOffsetLineCount)
					{
						for(int i = _preOffsetLineCount + 1; i <= offsetLineCount;i++)
						{
							int offsetOrderCount = i * _colCount;
							LoadRecycleItem(offsetOrderCount, true);
						}
						_preOffsetLineCount = offsetLineCount;
					}
					else if(offsetLineCount < _preOffsetLineCount)
					{
						for(int i = _preOffsetLineCount - 1; i >= offsetLineCount;i--)
						{
							int offsetOrderCount = i * _colCount;
							LoadRecycleItem(offsetOrderCount, false);
						}
						_preOffsetLineCount = offsetLineCount;
					}
				}
				else if(constraint.sqrMagnitude > 0.1f && scrollView.shouldMoveHorizontally)
				{
					float offset = ((panel.clipOffset.x) + (_itemPosGap * criteriaScale) * -direction);

					int offsetLineCount = direction * ((int)offset / (int)_itemPosGap);
					if(offsetLineCount > _preOffsetLineCount)
					{
						for(int i = _preOffsetLineCount + 1; i <= offsetLineCount;i++)
						{
							int offsetOrderCount = i * _colCount;
							LoadRecycleItem(offsetOrderCount, true);
						}
						_preOffsetLineCount = offsetLineCount;
					}
					else if(offsetLineCount < _preOffsetLineCount)
					{
						for(int i = _preOffsetLineCount - 1; i >= offsetLineCount;i--)
						{
							int offsetOrderCount = i * _colCount;
							LoadRecycleItem(offsetOrderCount, false);
						}
						_preOffsetLineCount = offsetLineCount;
					}
				}
				yield return null;
			}
		}

		/// <summary>
		/// Going forward, the row that held line n-1 receives the records one pool size further on.
		/// Example: 1 column, pool 10, n = 1 moves slot 0 to record 10, and n = 2 moves slot 1 to
		/// record 11. Going back, slot n % pool returns to record n. Nothing moves when the slot is
		/// negative or the target record is past the end.
		/// </summary>
		private void LoadRecycleItem(int offsetOrderCount, bool isLowerData)
		{
			int cachedLine = (offsetOrderCount - _colCount) / _itemCachedCount + 1;
			int cachedOffset = (offsetOrderCount - _colCount) % _itemCachedCount;
			int dataOffset = cachedOffset + _itemCachedCount * cachedLine;
			if(isLowerData == false)
			{
				cachedOffset = offsetOrderCount % _itemCachedCount;
				dataOffset = offsetOrderCount;
			}

			if(cachedOffset < 0) return;
			if(dataOffset >= _dataList.Count) return;

			// Columns past the last record are hidden but still positioned.
			for(int i = 0; i < _colCount; i++)
			{
				QUADABEX.SimpleInfoBase info = _simpleInfoList[cachedOffset + i];
				if(dataOffset + i >= _dataList.Count)
				{
					info.gameObject.SetActive(false);
				}
				else
				{
					info.gameObject.SetActive(true);
					QUADABEX.DataStructBase data = _dataList[dataOffset + i];
					info.SetSimpleInfo(data);
				}
				SetInfoPosition(info, dataOffset + i);
			}
		}

		/// <summary>
		/// Single click handler shared by every item; it does nothing while no callback is set.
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
			Debug.LogWarning("Setting SimpleInfo : " + func);
			_simpleInfoFunc = func;
		}

		public GameObject GetUIGameObject(int number)
		{
			return GetPart<GameObject>(number);
		}
	}
}
